using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameContent
{
	/// <summary>
	/// The settings on the pause screen (sound effects, ambient sound, notifications, gamepad mode,
	/// language and the Google sign-in button), the gamepad overlay of the run screen, the ambient
	/// loop, and the localized texts: a text on the main and pause screens, with the JSON of each
	/// language, and the long-run bonus descriptions.
	/// </summary>
	public static class Settings
	{
		static readonly string[] Languages = { "EN", "FR", "ES", "IT", "DE" };

		public static void Build(List<Panel> screens)
		{
			Transform pause = screens[(int)PanelName.PauseMenu].transform;
			Toggle<ToggleSoundEffects>("Sound Effects", pause, null);
			Toggle<ToggleAmbiantSound>("Ambient Sound", pause, null);
			Toggle<ToggleNotification>("Notifications", pause, null);
			GameObject gamepad = GameContent.Build.UiAdd<DEBUG_GamepadWidget>("Gamepad Buttons", screens[(int)PanelName.InGame].transform).gameObject;
			Toggle<ToggleGamepadMode>("Gamepad Mode", pause, t => t.widgets = new List<GameObject> { gamepad });
			Button_SignInOutGoogle google = GameContent.Build.UiAdd<Button_SignInOutGoogle>("Google", pause);
			GameContent.Build.UiAdd<ToggleLanguage>("Language", pause, l =>
			{
				l.buttonGoogle = google;
				foreach (string language in Languages) l.Flags.Add(new Sprite { name = language });
			});
			Object.FindObjectOfType<AmbiantSound>().AmbientSource.clip = AudioClip.Create("Ambient", 60f);

			LanguageManager manager = Object.FindObjectOfType<LanguageManager>();
			manager.LocalizableTexts.Add(Text("Play", screens[(int)PanelName.Main].transform, "play"));
			manager.LocalizableTexts.Add(Text("Resume", pause, "resume"));
			manager.JSON_EN = @"{""LocalizedItems"":[{""UniqueId"":""play"",""Value"":""PLAY""},{""UniqueId"":""resume"",""Value"":""RESUME""}]}";
			manager.JSON_FR = @"{""LocalizedItems"":[{""UniqueId"":""play"",""Value"":""JOUER""},{""UniqueId"":""resume"",""Value"":""REPRENDRE""}]}";
			manager.JSON_ES = @"{""LocalizedItems"":[{""UniqueId"":""play"",""Value"":""JUGAR""},{""UniqueId"":""resume"",""Value"":""CONTINUAR""}]}";
			manager.JSON_IT = @"{""LocalizedItems"":[{""UniqueId"":""play"",""Value"":""GIOCA""},{""UniqueId"":""resume"",""Value"":""RIPRENDI""}]}";
			manager.JSON_DE = @"{""LocalizedItems"":[{""UniqueId"":""play"",""Value"":""SPIELEN""},{""UniqueId"":""resume"",""Value"":""FORTSETZEN""}]}";
		}

		/// <summary>A bonus's description in each language; X stands for its next reward.</summary>
		public static void Describe(LongRunBonus b)
		{
			string[] d;
			switch (b.Type)
			{
				case LongRunBonusType.CRITICAL_HIT: d = new[] { "Critical hit X%", "Coup critique X%", "Golpe crítico X%", "Colpo critico X%", "Kritischer Treffer X%" }; break;
				case LongRunBonusType.MAGIC_CHEST_BOOST: d = new[] { "Magic chest +X", "Coffre magique +X", "Cofre mágico +X", "Forziere magico +X", "Magische Truhe +X" }; break;
				case LongRunBonusType.SECOND_CHANCE: d = new[] { "Second chance X%", "Seconde chance X%", "Segunda oportunidad X%", "Seconda possibilità X%", "Zweite Chance X%" }; break;
				default: d = new[] { "Speed +X%", "Vitesse +X%", "Velocidad +X%", "Velocità +X%", "Tempo +X%" }; break;
			}
			b.Description_EN = d[0]; b.Description_FR = d[1]; b.Description_ES = d[2]; b.Description_IT = d[3]; b.Description_DE = d[4];
		}

		/// <summary>A toggle with its icon (an Image, which ToggleButton colours by state).</summary>
		static void Toggle<T>(string name, Transform parent, System.Action<T> set) where T : ToggleButton
		{
			GameObject go = GameContent.Build.UiNode(name, parent);
			go.AddComponent<Image>();
			GameContent.Build.Add(go, set);
		}

		static LocalizedText Text(string name, Transform parent, string id)
		{
			GameObject go = GameContent.Build.UiNode(name, parent);
			go.AddComponent<Text>();
			return GameContent.Build.Add<LocalizedText>(go, t => t.UniqueId = id);
		}
	}
}
