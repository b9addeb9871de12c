/*
 * On Awake, activates the Android object and deactivates the iOS one, with no platform check.
 */
using UnityEngine;

public class PlatformExclusiveSwitch : MonoBehaviour {

    public GameObject AndroidGO;
    public GameObject iOSGO;

    // Use this for initialization
    void Awake () {


        AndroidGO.SetActive(true);
        iOSGO.SetActive(false);

    }
	
}
