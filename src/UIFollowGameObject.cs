/*
 * Keeps this UI element over a world object: SetPosition projects the target to the screen with
 * the override camera or Camera.main, then converts that point into PanelRect's local space.
 * Update repeats this each frame only while FollowGameObject is set.
 */
using UnityEngine;

public class UIFollowGameObject : MonoBehaviour
{
    public static UIFollowGameObject Instance;
    public RectTransform PanelRect;
    public Transform TransformToFollow;

    public bool FollowGameObject = false;

    private Vector3 screenPos;
    private Vector2 res;

    private void Awake(){
        UIFollowGameObject.Instance = this;
    }

    public Camera OverrideMainCamera;

    void Update()
    {
        if(FollowGameObject)
        {
            SetPosition();
        }
    }
    public void SetPosition()
    {
        
        if(OverrideMainCamera != null){
            screenPos = OverrideMainCamera.WorldToScreenPoint(TransformToFollow.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(PanelRect, screenPos, OverrideMainCamera, out res);

        }else{
            screenPos = Camera.main.WorldToScreenPoint(TransformToFollow.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(PanelRect, screenPos, Camera.main, out res);
        }

        // res is in PanelRect's space, so it lines up when this element is a direct child of
        // PanelRect; z becomes 0.
        transform.localPosition = res;
    }
}
