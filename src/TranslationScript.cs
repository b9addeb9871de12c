using UnityEngine;

public class TranslationScript : MonoBehaviour {

	public Vector3 MovementSpeed; 

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Moves by a fixed amount each frame, so the speed depends on the frame rate and ignores
        // Time.timeScale.
        transform.Translate(MovementSpeed);
	}

}
