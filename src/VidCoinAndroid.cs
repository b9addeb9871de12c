/*
 * Static helpers that pass calls from Unity C# to a VidCoin Android SDK through JNI. Each method
 * gets the Java singleton from `getInstance`, makes one call on it, and disposes its Java handles
 * when its `using` scopes end. `StartWithGameId` passes the game id to `init` and registers a
 * Unity bridge object as the SDK callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class VidCoinAndroid : MonoBehaviour {

	public static void StartWithGameId(string GameId){
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			// A null activity is only logged. Execution goes on, and `init` still receives the
			// null reference.
			if(activity == null)
				Debug.LogError("[VidCoin][ERROR] ACTIVITY INSTANCE IS NULL");
			using (AndroidJavaClass vidcoinSDK = new AndroidJavaClass("com.vidcoin.sdkandroid.extensions.VidCoin")){
				using AndroidJavaObject vidcoin = vidcoinSDK.CallStatic<AndroidJavaObject>("getInstance");
				using(AndroidJavaClass vcUnityBridgeClass = new AndroidJavaClass("com.vidcoin.unitybridge.VCUnityBridge")){
					// `InitializeInstance` runs before the static `INSTANCE` field is read, so the
					// bridge object is fetched after that call.
					vcUnityBridgeClass.CallStatic("InitializeInstance");
					using AndroidJavaObject vcUnityBridge = vcUnityBridgeClass.GetStatic<AndroidJavaObject>("INSTANCE");
					vidcoin.Call("init", activity, GameId);
					// The bridge object is registered as the callback right after `init` on the
					// same singleton.
					vidcoin.Call("setVidCoinCallBack", vcUnityBridge);
				}
			}
		}
	}
	
	public static bool VideoIsAvailableForPlacement(string placementCode){
		using (AndroidJavaClass vidcoinSDK = new AndroidJavaClass("com.vidcoin.sdkandroid.extensions.VidCoin")){
			using AndroidJavaObject vidcoin = vidcoinSDK.CallStatic<AndroidJavaObject>("getInstance");
			return vidcoin.Call<bool>("videoIsAvailableForPlacement", placementCode);
		}
	}
	
	public static void PlayAdForPlacementCode(string placementCode, int animation){
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			using (AndroidJavaClass vidcoinSDK = new AndroidJavaClass("com.vidcoin.sdkandroid.extensions.VidCoin")){
				using AndroidJavaObject vidcoin = vidcoinSDK.CallStatic<AndroidJavaObject>("getInstance");
				// `animation` is passed through unchanged as a Java int, together with the current
				// activity.
				vidcoin.Call("playAdForPlacement", activity, placementCode, animation);
			}
		}
	}
	
	public static void SetVerboseTag(bool verbose){
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaClass vidcoinSDK = new AndroidJavaClass("com.vidcoin.sdkandroid.extensions.VidCoin")){
				using AndroidJavaObject vidcoin = vidcoinSDK.CallStatic<AndroidJavaObject>("getInstance");
				vidcoin.Call("setVerboseTag", verbose);
			}
		}
	}
	
	public static void UpdateUserDictionary(Dictionary<string,string> userDictionary){
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaClass vcUnityBridgeClass = new AndroidJavaClass("com.vidcoin.unitybridge.VCUnityBridge")){
				// Missing keys are sent as empty strings. For example, {"userGameId":"42"} sends
				// ("42","",""). A null dictionary throws at the first `ContainsKey`.
				string tmpId = "";
				string tmpGender = "";
				string tmpBirthYear = "";
				if(userDictionary.ContainsKey("userGameId"))
					tmpId = userDictionary["userGameId"];
				if(userDictionary.ContainsKey("birthYear"))
					tmpBirthYear = userDictionary["birthYear"];
				if(userDictionary.ContainsKey("gender"))
					tmpGender = userDictionary["gender"];
				// The arguments are sent in the order id, birth year, gender, which differs from
				// the order the locals are declared in.
				vcUnityBridgeClass.CallStatic("UpdateUserInfos", tmpId, tmpBirthYear, tmpGender);
			}
		}
	}
}
