/*
 * Drives the pause-screen toggles and the language toggle on the live scene, found with
 * FindObjectOfType, and checks the PlayerPrefs keys they write and their effect on audio sources,
 * widgets, texts and notification logs. Pause shows the pause screen and runs half a second so its
 * toggles exist before a test clicks them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 18: the settings of the pause screen and the languages.</summary>
public class SettingsTest : GameTest, IDisposable
{
	/// <summary>
	/// The class lists IDisposable itself, so the interface call maps to this public method even
	/// though it hides the base one with new. The gamepad reset runs first, then the shared
	/// teardown.
	/// </summary>
	public new void Dispose()
	{
		// The gamepad setting is cached in a static: the next game reads its own.
		UserConfig.SetGamepadButtons(false);
		base.Dispose();
	}

	static T Live<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	static void Pause()
	{
		GameManager.Instance.Pause();
		Host.Run(0.5f);
	}

	[Fact]
	public void TogglesOnThePauseScreenSaveTheirSettingAndTakeEffect()
	{
		Boot(true);
		Pause();
		AudioSource effects = SoundManager.Instance.GetComponent<AudioSource>();
		Assert.True(AmbiantSound.Instance.AmbientSource.isPlaying);
		Assert.True(BackgroundMusicManager.Instance.MusicSource.isPlaying);
		Assert.False(Live<ToggleGamepadMode>().widgets[0].activeSelf);

		// Each toggle flips its setting from the booted state: sound effects and ambient sound go
		// from on to off, notifications and gamepad buttons from off to on.
		Live<ToggleSoundEffects>().OnClick();
		Live<ToggleAmbiantSound>().OnClick();
		Live<ToggleNotification>().OnClick();
		Live<ToggleGamepadMode>().OnClick();

		Assert.Equal(0, PlayerPrefs.GetInt("UserConfig_SoundFX"));
		Assert.Equal(0, PlayerPrefs.GetInt("UserConfig_AmbiantSound"));
		Assert.Equal(1, PlayerPrefs.GetInt("UserConfig_Notifications"));
		Assert.Equal(1, PlayerPrefs.GetInt("UserConfig_GamepadButtons"));
		// A looped clip is started after muting to show that new effects stay silent too, not only
		// sounds already playing.
		SoundManager.Instance.PlayInLoop(AudioClip.Create("Loop", 1f));
		Assert.False(effects.isPlaying);
		Assert.False(AmbiantSound.Instance.AmbientSource.isPlaying);
		Assert.False(BackgroundMusicManager.Instance.MusicSource.isPlaying);
		Assert.True(Live<ToggleGamepadMode>().widgets[0].activeSelf);
		Assert.True(UserConfig.GamepadButtons);

		Live<ToggleSoundEffects>().OnClick();
		Live<ToggleAmbiantSound>().OnClick();
		Live<ToggleGamepadMode>().OnClick();
		SoundManager.Instance.PlayInLoop(AudioClip.Create("Loop", 1f));
		Assert.True(effects.isPlaying);
		Assert.True(AmbiantSound.Instance.AmbientSource.isPlaying);
		Assert.True(BackgroundMusicManager.Instance.MusicSource.isPlaying);
		Assert.False(UserConfig.GamepadButtons);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void DailyChestRemindsOnlyWithNotificationsOn()
	{
		Boot(true);
		// A bare chest component on a new object is enough to plan a reward. With notifications
		// off, planning logs no reminder.
		Pickable_DailyReward chest = new GameObject("Chest").AddComponent<Pickable_DailyReward>();
		chest.PlanNextReward();
		Assert.DoesNotContain("[Notification]", Output);

		UserConfig.SetNotification(true);
		chest.PlanNextReward();
		// The reminder delay is the cooldown in minutes times 60; a 5-minute cooldown would log
		// "In 300 s".
		Assert.Contains("[Notification] In " + GameConstants.MagicChestMinutesCooldown * 60 + " s", Output);
	}

	[Fact]
	public void LanguageCyclesTheFiveLanguagesAndTheTextsFollow()
	{
		Boot(true);
		Pause();
		Text resume = GameObject.Find("Resume").GetComponent<Text>();
		Text challenge = PanelPauseMenu.Instance.ChallengeDisplayers[0].DescriptionText;
		LongRunBonus bonus = LongRunManager.Instance.ExistingBonuses[0];
		string english = challenge.text;
		Assert.Equal("RESUME", resume.text);

		// One press moves from English, index 0, to French, index 1. The button label, the shown
		// challenge, the long-run bonus text and the sign-in label all switch at once.
		Live<ToggleLanguage>().Action();

		Assert.Equal(1, PlayerPrefs.GetInt("SelectedLanguage"));
		Assert.Equal("REPRENDRE", resume.text);
		Assert.Equal(ChallengesManager.Instance.Daily1.Description, challenge.text);
		Assert.NotEqual(english, challenge.text);
		Assert.Equal(bonus.Description_FR, bonus.DescriptionLocalized);
		Assert.NotEqual(bonus.Description_EN, bonus.DescriptionLocalized);
		Assert.Equal("Deconnexion", Live<Button_SignInOutGoogle>().m_Text.text);

		// A restart keeps the language.
		Host.LoadScene(GameContent.Scenes.Seamless);
		// Half a second after the reload the new scene reads the saved index and shows French
		// without a press.
		Host.Run(0.5f);
		Assert.Equal((int)LanguageCode.FRENCH, LanguageManager.CurrentLanguage);
		Assert.Equal("JOUER", GameObject.Find("Play").GetComponent<Text>().text);

		// Past German the toggle comes back to English.
		Pause();
		// From French the next four presses go to Spanish, Italian, German and back to English, so
		// five languages cycle and the index ends at 0.
		foreach (string expected in new[] { "CONTINUAR", "RIPRENDI", "FORTSETZEN", "RESUME" })
		{
			Live<ToggleLanguage>().Action();
			Assert.Equal(expected, GameObject.Find("Resume").GetComponent<Text>().text);
			// Each challenge's text shows its target, in German too.
			foreach (ChallengeType type in new[] { ChallengeType.KnockOutXEnemies, ChallengeType.FrightenXBirds, ChallengeType.KillXEnemiesFromHidingSpot })
				Assert.Matches(" [0-9]+ ", ChallengeFactory.CreateNewChallenge(type).Description);
		}
		Assert.Equal(0, PlayerPrefs.GetInt("SelectedLanguage"));
		Assert.Equal(0, Host.ExceptionCount);
	}
}
