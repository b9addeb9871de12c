using UnityEngine;

public class DataManager : MonoBehaviour {

	// Use this for initialization
	void Awake () 
	{
        // Initialises the user collection before any Start method runs.
        UserCollection.Init();
	}
	
	void Start () 
	{

	}

	void Update ()
	{

	}

}
