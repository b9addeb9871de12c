using UnityEngine;

public class DEBUG_MainCamLookAt : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Keeps this camera pointed at the player each frame; it needs PlayerControl.Instance to
        // be set.
        transform.LookAt(PlayerControl.Instance.transform.position);
	}
}
