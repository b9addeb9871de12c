/*
 * Stores on/off user settings as PlayerPrefs ints, where 1 means on and any other stored value
 * reads as off. Sound effects, ambient sound and vibration default to on when unset; Facebook
 * auto-connect, notifications and gamepad buttons default to off. Each setter writes the value
 * and, when a GoogleAnalyticsV3 instance exists, logs a UserConfig event with the new state as
 * text.
 */
using UnityEngine;

/// <summary>
/// User config.
/// </summary>
public class UserConfig : MonoBehaviour {

	private const string Key_SoundFX = "UserConfig_SoundFX";
	private const string Key_AmbiantSound = "UserConfig_AmbiantSound";
	private const string Key_AutoConnectFacebook = "UserConfig_AutoConnectFacebook";
	private const string Key_Vibration = "UserConfig_Vibration";
	private const string Key_Notifications = "UserConfig_Notifications";
	private const string Key_GamepadButtons = "UserConfig_GamepadButtons";


	/// <summary>
	/// Only the gamepad setting is cached; the other getters read PlayerPrefs on every call.
	/// </summary>
	private static bool cacheGamepadButtons;
	/// <summary>
	/// Starts true so the first read loads from PlayerPrefs. SetGamepadButtons sets it again so the
	/// next read reloads.
	/// </summary>
	private static bool modifiedGamepadSetting = true;

	public static bool GamepadButtons {
		get {
			if(modifiedGamepadSetting) {
				// Missing key reads as 0, so gamepad buttons are off until set.
				cacheGamepadButtons = PlayerPrefs.GetInt(Key_GamepadButtons, 0) == 1 ? true : false;
				modifiedGamepadSetting = false;
			}
			return cacheGamepadButtons;
		}
	}
	public static bool SoundFX {
		get {
			if (PlayerPrefs.GetInt(Key_SoundFX, 1) == 1) {
				return true;
			} else {
				return false;
			}
		}
	}
	public static bool AmbiantSound {
		get {
			if (PlayerPrefs.GetInt(Key_AmbiantSound, 1) == 1) {
				return true;
			} else {
				return false;
			}
		}
	}
	public static bool AutoConnectFacebook {
		get {
			if (PlayerPrefs.GetInt(Key_AutoConnectFacebook, 0) == 1) {
				return true;
			} else {
				return false;
			}
		}
	}
	public static bool Vibration {
		get {
			if (PlayerPrefs.GetInt(Key_Vibration, 1) == 1) {
				return true;
			} else {
				return false;
			}
		}
	}
	public static bool Notifications {
		get {
			if (PlayerPrefs.GetInt(Key_Notifications, 0) == 1) {
				return true;
			} else {
				return false;
			}
		}
	}


	public static void SetGamepadButtons(bool isON) {
		// Marks the cache stale before writing, so the next GamepadButtons read returns the new
		// value.
		modifiedGamepadSetting = true;
		if (isON) {
			PlayerPrefs.SetInt (Key_GamepadButtons, 1);
		} else {
			PlayerPrefs.SetInt (Key_GamepadButtons, 0);
		}
		
		// Without an analytics instance the value is still saved; only the event is skipped.
		if (GoogleAnalyticsV3.instance != null) {
			GoogleAnalyticsV3.instance.LogEvent("UserConfig", "Gamepad Mode", "" + isON, 1);
		}
	}
	public static void SetSoundFX(bool isON) {
		if (isON) {
			PlayerPrefs.SetInt (Key_SoundFX, 1);
		} else {
			PlayerPrefs.SetInt (Key_SoundFX, 0);
		}
		if (GoogleAnalyticsV3.instance != null) {
			GoogleAnalyticsV3.instance.LogEvent("UserConfig", "Sound FX", "" + isON, 1);
		}
	}
	public static void SetAmbiantSound(bool isON) {
		if (isON) {
			PlayerPrefs.SetInt (Key_AmbiantSound, 1);
		} else {
			PlayerPrefs.SetInt (Key_AmbiantSound, 0);
		}
		if (GoogleAnalyticsV3.instance != null) {
			GoogleAnalyticsV3.instance.LogEvent("UserConfig", "Ambient Sound", "" + isON, 1);
		}
	}
	public static void SetFacebookAutoLogin(bool isON) {
		if (isON) {
			PlayerPrefs.SetInt (Key_AutoConnectFacebook, 1);
		} else {
			PlayerPrefs.SetInt (Key_AutoConnectFacebook, 0);
		}
		if (GoogleAnalyticsV3.instance != null) {
			GoogleAnalyticsV3.instance.LogEvent("UserConfig", "Facebook Login", "" + isON, 1);
		}
	}
	public static void SetVibration(bool isON) {
		if (isON) {
			PlayerPrefs.SetInt (Key_Vibration, 1);
		} else {
			PlayerPrefs.SetInt (Key_Vibration, 0);
		}
		if (GoogleAnalyticsV3.instance != null) {
			GoogleAnalyticsV3.instance.LogEvent("UserConfig", "Vibration", "" + isON, 1);
		}
	}
	public static void SetNotification(bool isON) {
		if (isON) {
			PlayerPrefs.SetInt (Key_Notifications, 1);
		} else {
			PlayerPrefs.SetInt (Key_Notifications, 0);
		}
		if (GoogleAnalyticsV3.instance != null) {
			GoogleAnalyticsV3.instance.LogEvent("UserConfig", "Local Notification", "" + isON, 1);
		}
	}
}
