using UnityEngine;

/// <summary>
/// Shows screen n on the first frame, then removes itself so the call runs only once.
/// </summary>
public class UIHACK : MonoBehaviour
{

    public int n;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        UIGameplayController.Instance.ShowScreen(n);
        Destroy(this);
    }
}
