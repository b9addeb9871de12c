using UnityEngine;

/// <summary>
/// Empty MonoBehaviour that can still be attached to objects.
/// </summary>
public class PassiveAbility : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
