// Stand-in for the Unity engine: the small host API (not Unity's). The host program, or a test,
// registers the scenes and the Resources assets, loads a scene, feeds input and steps frames.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 1f / 30f;

		/// <summary>Exceptions thrown by the scripts (logged, as Unity does) since the last Reset.</summary>
		public static int ExceptionCount { get { return Debug.ExceptionCount; } }

		public static void RegisterScene(string name, Action build)
		{
			Runtime.Scenes[name] = build;
			if (!SceneManagement.SceneManager.BuildOrder.Contains(name)) SceneManagement.SceneManager.BuildOrder.Add(name);
		}

		/// <summary>The asset is built on its first Resources.Load, as an asset: its scripts never run.</summary>
		public static void RegisterResource(string path, Func<Object> build) { Resources.Builders[path] = build; }

		/// <summary>Builds an object as an asset (a prefab that scene objects refer to).</summary>
		public static T BuildAsset<T>(Func<T> build) where T : Object
		{
			bool saved = Runtime.BuildingAsset;
			Runtime.BuildingAsset = true;
			try { T o = build(); o.m_IsAsset = true; return o; }
			finally { Runtime.BuildingAsset = saved; }
		}

		public static void LoadScene(string name) { Runtime.PendingScene = name; Runtime.LoadSceneNow(); }

		/// <summary>Runs one frame of dt seconds (unscaled; Time.timeScale applies to game time).</summary>
		public static void Step(float dt = FrameTime) { Runtime.Step(dt); }

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - 1e-4f; t += FrameTime) Step();
		}

		public static void PressKey(KeyCode key) { Input.Press(key); }
		public static void Touch(float x, float y) { Input.TouchDown(new Vector2(x, y)); }
		public static void Drag(float x, float y) { Input.TouchMove(new Vector2(x, y)); }
		public static void Release() { Input.TouchUp(); }

		/// <summary>The application loses focus and quits: OnApplicationFocus(false), then OnApplicationQuit.</summary>
		public static void Quit()
		{
			Runtime.Broadcast("OnApplicationFocus", false);
			Runtime.Broadcast("OnApplicationQuit");
		}

		/// <summary>Sends OnApplicationFocus to every live script, as the device does.</summary>
		public static void Focus(bool focus) { Runtime.Broadcast("OnApplicationFocus", focus); }

		/// <summary>Drops every object and all engine state, for a fresh start (tests).</summary>
		public static void Reset()
		{
			Runtime.Reset();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Forget();
			Resources.Forget();
			Debug.ExceptionCount = 0;
		}

		/// <summary>
		/// Gives each unset engine-typed field of a game component a blank placeholder: a child object for a
		/// GameObject or engine component, blank art for an asset, empty lists and strings.
		/// </summary>
		public static T FillBlanks<T>(T component) where T : Component
		{
			if (component.GetType().Assembly == typeof(Object).Assembly) return component;
			foreach (FieldInfo f in Runtime.SerializedFields(component.GetType()))
			{
				if (f.GetValue(component) != null) continue;
				object blank = Blank(f.FieldType, f.Name, component);
				if (blank != null) f.SetValue(component, blank);
			}
			return component;
		}

		static object Blank(Type type, string name, Component owner)
		{
			if (type == typeof(string)) return "";
			if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)) return Activator.CreateInstance(type);
			if (!typeof(Object).IsAssignableFrom(type) || type.Assembly != typeof(Object).Assembly) return null;
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = new GameObject(name, true, type == typeof(RectTransform) || typeof(UI.Graphic).IsAssignableFrom(type));
				go.transform.SetParent(owner.transform, false);
				if (type == typeof(GameObject)) return go;
				if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
				Type concrete = type == typeof(Collider) ? typeof(BoxCollider) : type == typeof(Renderer) ? typeof(MeshRenderer) : type;
				return go.AddComponent(concrete);
			}
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(1, 1);
			if (type == typeof(RenderTexture)) return new RenderTexture(Screen.width, Screen.height, 24);
			if (type.IsAbstract) return null;
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}
	}
}
