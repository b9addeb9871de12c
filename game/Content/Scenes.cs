/*
 * Registers the boot and gameplay scene builders, then builds a scene's objects on request.
 * BuildGameplay serves both the endless run and missions: it adds the managers in a fixed order,
 * builds the player with its costumes and ability, then the map with its start sections, a camera
 * that follows the player, effects, UI, timer and tools. The mission flag picks mission mode, may
 * load the tutorial, and decides whether the teleport section and magic chest are added. The
 * player and costume list are built early because the collection, lottery, camera and UI read
 * them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GameContent
{
	/// <summary>
	/// The scene builders: the boot scene, Gameplay_Seamless (the endless run) and Gameplay_Mission
	/// (a mission of the pack, or the tutorial). Each creates the objects the scene holds with the
	/// game's own components and the fields the scripts read.
	/// </summary>
	public static class Scenes
	{
		public const string Boot = "Boot";
		public const string Seamless = "Gameplay_Seamless";
		public const string Mission = "Gameplay_Mission";

		/// <summary>Registers the scenes and the assets with the stand-in engine.</summary>
		public static void Register()
		{
			Host.RegisterScene(Boot, BuildBoot);
			// Both gameplay scenes share one builder; only the mission flag differs.
			Host.RegisterScene(Seamless, () => BuildGameplay(false));
			Host.RegisterScene(Mission, () => BuildGameplay(true));
			Prefabs.Register();
			Sections.Register();
			Guards.Register();
		}

		/// <summary>The boot scene: the loader and the managers kept across scenes.</summary>
		static void BuildBoot()
		{
			Build.Add<GoogleAnalyticsV3>("GoogleAnalytics", null);
			Build.Add<UserIntel>("UserIntel", null);
			Build.Add<SocialManager>("SocialManager", null);
			Build.Add<BackgroundSceneLoader>("BackgroundSceneLoader", null);
		}

		static void BuildGameplay(bool missionMode)
		{
			// Managers first: their Awake runs in this order, the collection before its readers.
			Build.Add<GoogleAnalyticsV3>("GoogleAnalytics", null);
			Build.Add<EventManager>("EventManager", null);
			GameObject data = Build.Node("DataManager", null);
			Build.Add<DataManager>(data);
			// Build.Case turns the grid case into a world position: three cases ahead of the
			// origin on the player's line x 0.
			PlayerControl player = Player.Build(Build.Case(0, 0, 3));
			// Read back from the body, inactive costumes included, so index 0 is the default
			// costume Player.Build added first.
			List<CharacterCostume> costumes = Player.Costumes(player);
			// Ability objects are parented under the player, so the player must exist first.
			Abilities.Equip(player);
			// The loader shares the DataManager object, and the default costume starts unlocked.
			Build.Add<CollectionLoader>(data, c => c.addToUnlocked = new List<Unlockable> { costumes[0] });
			Build.Add<LanguageManager>("LanguageManager", null);
			GameObject sound = Build.Node("SoundManager", null);
			sound.AddComponent<AudioSource>();
			Build.Add<SoundManager>(sound, s => s.MissionStartSounds = new List<AudioClip> { AudioClip.Create("Mission Start", 2f) });
			Build.Add<BackgroundMusicManager>("BackgroundMusicManager", null);
			Build.Add<AmbiantSound>("AmbiantSound", null);
			Build.Add<TimeManager>("TimeManager", null, Guards.SlowMo);
			Build.Add<ThemeManager>("ThemeManager", null, Themes);
			Build.Add<LongRunManager>("LongRunManager", null, l => l.ExistingBonuses = LongRunBonuses());
			Build.Add<ChallengesManager>("ChallengesManager", null);
			Build.Add<MedalsManager>("MedalsManager", null);
			// The lottery draws from every costume, the default one included.
			Build.Add<LotteryManager>("LotteryManager", null, l => l.unlockables = new List<Unlockable>(costumes));
			Build.Add<StoreManager>("StoreManager", null);
			Build.Add<SEC_AdManager>("AdManager", null);
			Build.Add<AWSManager>("AWSManager", null);
			Build.Add<ConfigManager>("ConfigManager", null);
			Build.Add<CharacterScoreManager>("CharacterScoreManager", null);
			Build.Add<PerformanceManager>("PerformanceManager", null);
			Build.Add<PowerUpManager>("PowerUpManager", null);
			Build.Add<GameManager>("GameManager", null);
			Build.Add<TEST>("TEST", null);

			MapManager map = Build.Add<MapManager>("MapManager", null, m =>
			{
				m.MISSION_MODE = missionMode;
				m.m_CollectionOfSections = Resources.Load<MapSectionCollection>("SECTIONS/Collection");
				m.AllMissionsPack = Resources.Load<MissionPack>("MISSIONS/Pack");
				// A MissionToLaunch of -1 means the tutorial; any other value leaves
				// CurrentMission unset here.
				if (missionMode && GameConstants.MissionToLaunch == -1)
					m.CurrentMission = Resources.Load<global::Mission>("MISSIONS/Tutorial");
			});
			Build.Node("SECTIONS", map.transform);
			// The start section must stay at index 0: the magic chest below is placed on
			// FirstSections[0].
			map.FirstSections = new List<MapSection> { Sections.StartSection(map.transform) };
			// Only the endless run gets the teleport section after the start and the daily magic
			// chest.
			if (!missionMode)
			{
				map.FirstSections.Add(Shops.TeleportSection(map.transform));
				Pickups.MagicChest(map.FirstSections[0].transform);
			}

			// The camera sits 60 up and 40 behind the origin and follows the player along z.
			Build.Add<FollowGameObject>(Build.Node("Main Camera", null, new Vector3(0, 60, -40)), f =>
			{
				f.gameObject.tag = "MainCamera";
				f.gameObject.AddComponent<Camera>();
				f.transform.rotation = Quaternion.Euler(40, 0, 0); // looking down at the player, who shows just below the middle
				f.FollowZ = true;
				f.CurrentlyFollowedMovable = player;
			});
			Build.Add<FXManager>("FXManager", null, f => { Guards.Cage(f); f.alarmPanel = Build.UiNode("Alarm Panel", f.transform); });
			Build.Add<EventSystem>("EventSystem", null);
			// The UI needs the costume list, and the timer is built against the UI root and the
			// player.
			Timer.Build(Ui.Build(costumes).transform, player.transform);
			Tools.Build();
		}

		static void Themes(ThemeManager t)
		{
			// Four entries per list, so theme index i finds its sun, material, particles and
			// background at i.
			for (int i = 0; i < 4; i++)
			{
				t.m_Suns.Add(Build.Node("Sun " + i, t.transform).AddComponent<Light>());
				t.m_SunsLightIntensity.Add(1f);
				t.m_BackgroundMaterials.Add(new Material());
				t.m_ParticleSystems.Add(Build.Node("Particles " + i, t.transform).AddComponent<ParticleSystem>());
				t.m_BackgroundGO.Add(Build.Node("Background " + i, t.transform));
			}
		}

		/// <summary>The four long-run bonuses: orbs invested by level, and the reward each level gives.</summary>
		static List<LongRunBonus> LongRunBonuses()
		{
			List<LongRunBonus> list = new List<LongRunBonus>();
			// The same four types, in the same order, as the bonus shop's tiles in Progress.
			foreach (LongRunBonusType type in new[] { LongRunBonusType.CRITICAL_HIT, LongRunBonusType.MAGIC_CHEST_BOOST, LongRunBonusType.SECOND_CHANCE, LongRunBonusType.SPEED_BOOST })
			{
				list.Add(Build.Add<LongRunBonus>(type.ToString(), null, b =>
				{
					b.Type = type;
					Settings.Describe(b);
					// Levels and Rewards pair by index: with 250 orbs invested, the bonus gives
					// 20.
					b.Levels = new List<int> { 0, 100, 250, 500 };
					b.Rewards = new List<float> { 0f, 10f, 20f, 30f };
				}));
			}
			return list;
		}
	}
}
