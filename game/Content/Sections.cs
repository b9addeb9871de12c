using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameContent
{
	/// <summary>
	/// The map sections, the collection that names them, the mission pack and its missions, and the
	/// tutorial: each section is a GroundLayout with just what the jobs need on it, its ground built
	/// as the editor would (BuildGroundFromGroundLayout).
	/// </summary>
	public static class Sections
	{
		public const int Length = 10;
		/// <summary>Layout row (lateral case x = row - 4) that rivers follow.</summary>
		const int RiverRow = 7;

		static readonly SectionType[] Difficulties = { SectionType.EASY, SectionType.MEDIUM, SectionType.HARD, SectionType.EXTREME };
		/// <summary>Each difficulty's theme, in the order of ThemeManager's lists (theme i at index i).</summary>
		static readonly MapThemes[] Themes = { MapThemes.NORMAL, MapThemes.NIGHT, MapThemes.SNOW, MapThemes.MYSTIC };

		public static void Register()
		{
			foreach (SectionType type in Difficulties)
			{
				for (int start = 0; start <= 1; start++)
					for (int end = 0; end <= 1; end++)
					{
						SectionType t = type; int s = start, e = end;
						Host.RegisterResource("SECTIONS/" + RegularName(t, s, e), () => Section(RegularName(t, s, e), t, s, e, RunContent.Populate(t)).gameObject);
					}
				SectionType d = type;
				Host.RegisterResource("SECTIONS/SPECIAL SECTIONS/Shop " + d, () => Section("Shop " + d, d, 0, 0, Shops.Populate).gameObject);
				Host.RegisterResource("SECTIONS/SPECIAL SECTIONS/Orb " + d, () => Section("Orb " + d, d, 0, 0, Shops.Populate).gameObject);
				if (d != SectionType.EASY)
					Host.RegisterResource("SECTIONS/SPECIAL SECTIONS/Transition to " + d, () => Section("Transition to " + d, d, 0, 0, t =>
					{
						Shops.Populate(t);
						int theme = Array.IndexOf(Difficulties, d);
						Build.Add<ThemeTransition>("Theme Transition", t, x => { x.ThemeStart = theme - 1; x.ThemeEnd = theme; });
					}).gameObject);
			}
			Host.RegisterResource("SECTIONS/Collection", Collection);
			Host.RegisterResource("MISSIONS/Pack", Pack);
			Host.RegisterResource("MISSIONS/Mission 1", () => Mission("Mission 1", SectionType.EASY, Missions.Mission1));
			Host.RegisterResource("MISSIONS/Tutorial", () => Mission("Tutorial", SectionType.EASY, Missions.Tutorial));
		}

		static string RegularName(SectionType type, int riverStart, int riverEnd)
		{
			return type + " " + riverStart + "-" + riverEnd;
		}

		static MapSection Load(string path)
		{
			return Resources.Load<MapSection>(path);
		}

		/// <summary>
		/// A section of Length cases along z; a river runs along RiverRow where riverStart/riverEnd
		/// say one enters or leaves. populate places what stands on it.
		/// </summary>
		public static MapSection Section(string name, SectionType type, int riverStart, int riverEnd, Action<Transform> populate)
		{
			GameObject go = Build.Node(name, null);
			MapSection section = go.AddComponent<MapSection>();
			section.m_SectionType = type;
			section.m_SectionTheme = Themes[Array.IndexOf(Difficulties, type)];
			section.RiverCountOnStart = riverStart;
			section.RiverCountOnEnd = riverEnd;
			section.SectionLength = Length;
			section.m_GroundLayoutToBuild = new GroundLayout(MapSection.AmplitudeX, Length);
			for (int z = 0; z < Length; z++)
			{
				bool river = z < Length / 2 ? riverStart == 1 : riverEnd == 1;
				if (river) section.m_GroundLayoutToBuild.rows[RiverRow].cells[z] = GroundType.W;
			}
			section.GROUND = Build.Node("GROUND", go.transform).transform;
			if (populate != null) populate(go.transform);
			Host.FillBlanks(section);
			section.BuildGroundFromGroundLayout();
			return section;
		}

		static UnityEngine.Object Collection()
		{
			MapSectionCollection c = ScriptableObject.CreateInstance<MapSectionCollection>();
			c.name = "Collection";
			c.Sections = new List<MapSection>();
			foreach (SectionType type in Difficulties)
				for (int start = 0; start <= 1; start++)
					for (int end = 0; end <= 1; end++)
						c.Sections.Add(Load("SECTIONS/" + RegularName(type, start, end)));
			c.TransitionEASYtoMEDIUM = Load("SECTIONS/SPECIAL SECTIONS/Transition to MEDIUM");
			c.TransitionMEDIUMtoHARD = Load("SECTIONS/SPECIAL SECTIONS/Transition to HARD");
			c.TransitionHARDtoEXTREME = Load("SECTIONS/SPECIAL SECTIONS/Transition to EXTREME");
			c.ShopEASY = Load("SECTIONS/SPECIAL SECTIONS/Shop EASY");
			c.ShopMEDIUM = Load("SECTIONS/SPECIAL SECTIONS/Shop MEDIUM");
			c.ShopHARD = Load("SECTIONS/SPECIAL SECTIONS/Shop HARD");
			c.ShopEXTREME = Load("SECTIONS/SPECIAL SECTIONS/Shop EXTREME");
			c.OrbEASY = Load("SECTIONS/SPECIAL SECTIONS/Orb EASY");
			c.OrbMEDIUM = Load("SECTIONS/SPECIAL SECTIONS/Orb MEDIUM");
			c.OrbHARD = Load("SECTIONS/SPECIAL SECTIONS/Orb HARD");
			c.OrbEXTREME = Load("SECTIONS/SPECIAL SECTIONS/Orb EXTREME");
			c.MissionPacks = new List<MissionPack> { Resources.Load<MissionPack>("MISSIONS/Pack") };
			return c;
		}

		static UnityEngine.Object Pack()
		{
			MissionPack pack = ScriptableObject.CreateInstance<MissionPack>();
			pack.name = "Pack";
			pack.PackUniqueId = "forest";
			pack.PackName = "Forest";
			pack.MissionPaths = new List<string> { "Mission 1" };
			pack.MissionPerfectTimes = new List<float> { 30f };
			pack.AttributeIds();
			return pack;
		}

		/// <summary>A mission: its sections, one after the other, as children of the mission.</summary>
		static UnityEngine.Object Mission(string name, SectionType type, Action<Transform> populate)
		{
			GameObject go = Build.Node(name, null);
			Mission mission = go.AddComponent<Mission>();
			mission.TimeForPerfect = 30f;
			MapSection section = Section(name + " Section", type, 0, 0, populate);
			section.transform.SetParent(go.transform, false);
			mission.SectionsInMission = new List<MapSection> { section };
			return go;
		}

		/// <summary>The sections the scene starts with, before the spawned ones.</summary>
		public static MapSection StartSection(Transform parent)
		{
			MapSection section = Section("Start Section", SectionType.EASY, 0, 0, null);
			section.transform.SetParent(parent, false);
			return section;
		}
	}
}
