/*
 * Scrolls the texture offset of AnimatedMaterial from 0 to MaxTextureOffset over AnimDuration, on
 * the axes flagged by X and Y. LeanTween repeats the tween without end.
 */
using UnityEngine;

public class MaterialAnimation : MonoBehaviour {

	public UnityEngine.Material AnimatedMaterial;
	public float MaxTextureOffset = 1.0f;
	public float AnimDuration = 5.0f;
	public LeanTweenType EaseType = LeanTweenType.notUsed;

	public bool X = false;
	public bool Y = false;

	Vector2 offset;

	// Use this for initialization
	void Start () {
		// Starting from the material's current offset keeps any unflagged axis at its value.
		offset = AnimatedMaterial.mainTextureOffset;
		LeanTween.value(gameObject, UpdateMaterialOffset, 0, MaxTextureOffset, AnimDuration).setRepeat(-1);
	}

	public void UpdateMaterialOffset(float t)
	{
		if(X)
			offset.x = t;
		if(Y)
			offset.y = t;
		AnimatedMaterial.mainTextureOffset = offset;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
