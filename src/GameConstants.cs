/* 
 * Description: Class serving as structure
 * handling the dynamic constants of the game, 
 * including monetization values, sprite/texture
 * indices calculation for the shop, 
 * network controls and debugs.
 */


using UnityEngine;

/// <summary>
/// Game-wide tuning values are static, so they are shared across scenes and reset only on app
/// restart.
/// </summary>
public class GameConstants : MonoBehaviour 
{
	/** UnAlocated. */
	public static bool MULTIPLAYER_DEBUG = false;
	
	//Tutorial
	/** Internal In-Tutorial Bool for Tutorial. */
	public static bool InTutorial = false;		
	/** Store Current mission to launch. (For retry). */						public static int MissionToLaunch = -1;
	/** Section count relative to difficulty. - EASY. */						public static int SectionCountEASY = 10;									//////TWEAKABLE
	/** Section count relative to difficulty. - MEDIUM. */						public static int SectionCountMEDIUM = 15;									//////TWEAKABLE
	/** Section count relative to difficulty. - HARD. */						public static int SectionCountHARD = 15;									//////TWEAKABLE
	/** Section count relative to difficulty. - EXTREME. */						public static int SectionCountEXTREME = 10000;								//////TWEAKABLE
	/** The default DailyReward_Amounts. */									    public static int DailyReward_Amounts = 200;							    //////TWEAKABLE
	/** The default MagicChestMinutesCooldown. */								public static int MagicChestMinutesCooldown = 360;							//////TWEAKABLE
	/** Default powerups duration. **/											public static int PowerUpDuration = 12;										//////TWEAKABLE
	/** Default Ad Reward Amount. */											public static int FreeMoneyForAd = 100;										//////TWEAKABLE
	/** Default Parchment Price. */												public static int ParchmentPrice = 500;										//////TWEAKABLE
	/** Default chest apparition chance. */										public static int ChestApparitionPercentage = 20;							//////TWEAKABLE
	/** Default powerup apparition chance. */									public static int PowerUpApparitionPercentage = 25;							//////TWEAKABLE
	/** Default shop chance. */													public static int ShopPercentage = 15;										//////TWEAKABLE
	/** Default orb shop chance. */												public static int OrbShopPercentage = 10;									//////TWEAKABLE
	/** Default orb drop chance. */												public static int OrbOnKillPercentage = 30;									//////TWEAKABLE
	/** Default Powerup free with ad. */										public static int PowerUpFreeWithAdPercentage = 75;    					 	//////TWEAKABLE
	/** Default Teleport free with ad. */										public static int TeleportFreeWithAdPercentage = 75;    					//////TWEAKABLE
	/** Default Orb bonus percentage. */										public static int FreeOrbBonusPercentage = 20;    							//////TWEAKABLE
	/** Default Orb bonus amount. */											public static int FreeOrbBonusAmount = 100;    								//////TWEAKABLE
	/** Android ID for leaderboards. */											public static string LeaderboardIdAndroid = "YOUR_ANDROID_LEADERBOARD_ID";
	/** iOS ID for leaderboards. */												public static string LeaderboardIdIOS = "YOUR_IOS_LEADERBOARD_ID";
	/** Placement code for continue VidCoin box. */								public static string VidCoinPlacementCodeContinue = "YOUR_VIDCOIN_PLACEMENT_CONTINUE";
	/** Placement code for bonus VidCoin box. */								public static string VidCoinPlacementCodeBonus = "YOUR_VIDCOIN_PLACEMENT_BONUS";
	
	//Utils
	/** Stores current character set. */										public static int CurrentCharacterSet = 4;
	/** Stores current misson set. */											public static int CurrentMissionSet = 4;
	
	/** Stores IAP non consumable ids. */                                       public static string[] IAP_NonConsumableIds = {"8_bit_ninja", "hood", "blinded", "kunoichi", "samfi", "spartan", "skeleton", "suit", "wolf", "banana",
                                                                                                                                "daft", "hipster", "karateka", "plumber", "puncher", "santa", "shaolin", "yeti", "zombie", "badrobot",
                                                                                                                                "guest_one", "diver", "guest_two", "frankenstein", "geisha", "rabbit", "demon", "glitch", "hydrant", "monkey",
                                                                                                                                "nurse", "policeman", "princess", "soldier", "squirrel", "angel", "trinity", "dealabs", "guest_three", "guest_four", 
                                                                                                                                "phonecats", "rick", "potato", "trollface", "guest_five", "ranger", "imperial", "caribbean", "ghost", "frost", "ramen",
                                                                                                                                "exclusive", "amazon", "airbender", "captain", "inmate", "rider", "joker", "boss", "novice", "wizard", "pirate", "sailor", "king", "censored"};
	
    /** Stores IAP consumable ids. */                                           public static string[] IAP_ConsumableIds  = {"orb_smallpack", "orb_mediumpack", "orb_bigpack", "orb_giantpack"};
	/** Get orb count in packs. */												public static int[] IAP_OrbPackContent = { 1000, 6000, 12500, 20000};
	public static bool RewardCodeIsUnlockable (string code)
	{
		for (int i = 0; i < IAP_NonConsumableIds.Length; i++)
		{
			// Input is lowercased, so every id in IAP_NonConsumableIds must be lowercase to match.
			// A null code throws.
			if (string.Equals(code.ToLower(), IAP_NonConsumableIds[i]))
				return true;
		}
		return false;
	}
	
	public static string DailyOffer_GetRealCode(string code)
	{
		// Every "daily_" is removed, then the first 9 remaining characters are dropped. For
		// example, "daily_123456789orb_500" gives "orb_500".
		if (code.Contains("daily_"))
		{
			Debug.Log ("Logging code : " + code);
			string tmpstr = code.Replace("daily_", "");
            // A remainder of 9 characters or fewer yields an empty code.
            if (tmpstr.Length > 9)
            {
                tmpstr = tmpstr.Substring(9);
            }
            else
            {
                return "";
            }
            Debug.Log("Real code : " + tmpstr);
			return tmpstr;
		}
		return "";
	}
	
	public static int GetRewardOrbAmount(string code)
	{
		// IAP_ConsumableIds and IAP_OrbPackContent are paired by index and must keep the same
		// length and order.
		for (int i = 0; i < IAP_ConsumableIds.Length; i++)
		{
			if (string.Equals(code.ToLower(), IAP_ConsumableIds[i]))
				return IAP_OrbPackContent[i];
		}
		// The "orb_" check is case-sensitive, unlike the pack lookup above. "orb_250" gives 250.
		// Any text left besides digits, such as "x_orb_5", fails the parse and gives 0.
		if (code.Contains("orb_"))
		{
			int amount = 0;
			string tmpstr = code.Replace("orb_", "");
			bool success = int.TryParse(tmpstr, out amount);
			if (success)
			{
				return amount;
			}
		}
		else if (code.Contains("orbs_"))
		{
			int amount = 0;
			string tmpstr = code.Replace("orbs_", "");
			bool success = int.TryParse(tmpstr, out amount);
			if (success)
			{
				return amount;
			}
		}
		// Zero means the code grants no orbs.
		return 0;
	}
}
