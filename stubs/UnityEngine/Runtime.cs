// Stand-in for the Unity engine (UnityEngine): the player loop behind the object model — script
// messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), Invoke, Destroy at the
// end of the frame, Instantiate's copy of a hierarchy, scene loading and trigger contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Runtime
	{
		class PendingInvoke { public MonoBehaviour target; public string method; public float due; public float repeat; }
		class PendingDestroy { public Object target; public float due; }

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
		static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		static List<MonoBehaviour> s_Deferred;
		internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		internal static readonly List<Action> FrameHooks = new List<Action>();
		internal static string PendingScene;
		internal static string CurrentScene = "";
		internal static bool BuildingAsset;
		internal static bool InFrame;

		internal static void Reset()
		{
			foreach (GameObject go in s_Objects.ToList()) go.m_Destroyed = true;
			foreach (MonoBehaviour mb in s_Behaviours) mb.m_Destroyed = true;
			s_Objects.Clear(); s_Behaviours.Clear(); s_Invokes.Clear(); s_Destroys.Clear();
			FrameHooks.Clear(); Physics.Contacts.Clear();
			PendingScene = null; CurrentScene = ""; s_Deferred = null; BuildingAsset = false;
		}

		// ---- registry ----
		internal static void Register(GameObject go) { if (!go.m_IsAsset) s_Objects.Add(go); }
		internal static IEnumerable<GameObject> LiveObjects() { return s_Objects.Where(g => !g.m_Destroyed).ToList(); }
		internal static IEnumerable<Object> FindObjects(Type type)
		{
			if (type == typeof(GameObject)) return LiveObjects().Where(g => g.activeInHierarchy).Cast<Object>();
			return LiveObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.m_Components).Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)).Cast<Object>();
		}

		// ---- messages ----
		static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			string key = type.FullName + ":" + name + ":" + argCount;
			MethodInfo m;
			if (s_Methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == argCount);
				if (m != null) break;
			}
			s_Methods[key] = m;
			return m;
		}

		internal static bool HasMessage(MonoBehaviour mb, string name) { return FindMethod(mb.GetType(), name, 0) != null; }

		/// <summary>Calls a message on a script; an exception is logged and play goes on, as in Unity.</summary>
		internal static bool CallMessage(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
			if (m == null && args.Length == 1) m = FindMethod(mb.GetType(), name, 0);
			if (m == null) return false;
			try
			{
				m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			return true;
		}

		// ---- life cycle ----
		internal static void ComponentAdded(Component c)
		{
			if (c is Collider) Physics.Colliders.Add((Collider)c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.m_IsAsset) return;
			s_Behaviours.Add(mb);
			if (c.gameObject.activeInHierarchy) Activate(mb);
		}

		static void Activate(MonoBehaviour mb)
		{
			if (s_Deferred != null) { if (!s_Deferred.Contains(mb)) s_Deferred.Add(mb); return; }
			if (mb.m_Destroyed || !mb.gameObject.activeInHierarchy) return;
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				CallMessage(mb, "Awake");
				if (mb.m_Destroyed || !mb.gameObject.activeInHierarchy) return;
			}
			if (mb.enabled && !mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = true;
				CallMessage(mb, "OnEnable");
			}
		}

		static void Deactivate(MonoBehaviour mb)
		{
			if (s_Deferred != null) s_Deferred.Remove(mb);
			if (!mb.m_OnEnableCalled) return;
			mb.m_OnEnableCalled = false;
			CallMessage(mb, "OnDisable");
		}

		static IEnumerable<GameObject> Hierarchy(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.Children)
				foreach (GameObject g in Hierarchy(child.gameObject)) yield return g;
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool isActive = go.activeInHierarchy;
			if (isActive == wasActive) return;
			foreach (GameObject g in Hierarchy(go).ToList())
			{
				if (isActive && !g.activeInHierarchy) continue;
				foreach (MonoBehaviour mb in g.m_Components.OfType<MonoBehaviour>().ToList())
				{
					if (isActive) Activate(mb); else Deactivate(mb);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.gameObject == null || !mb.gameObject.activeInHierarchy || mb.m_IsAsset) return;
			if (mb.enabled) Activate(mb); else Deactivate(mb);
		}

		/// <summary>Builds objects whose scripts wake only once the whole build is done (a scene, a clone).</summary>
		internal static void Deferred(Action build)
		{
			bool outer = s_Deferred == null;
			if (outer) s_Deferred = new List<MonoBehaviour>();
			try { build(); }
			finally
			{
				if (outer)
				{
					List<MonoBehaviour> list = s_Deferred;
					s_Deferred = null;
					foreach (MonoBehaviour mb in list) Activate(mb);
				}
			}
		}

		// ---- destroy ----
		internal static void ScheduleDestroy(Object obj, float t)
		{
			s_Destroys.Add(new PendingDestroy { target = obj, due = Time.time + t });
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> all = Hierarchy(go).ToList();
				foreach (GameObject g in all)
					foreach (MonoBehaviour mb in g.m_Components.OfType<MonoBehaviour>().ToList()) Deactivate(mb);
				foreach (GameObject g in all)
					foreach (Component c in g.m_Components.ToList()) DestroyComponent(c);
				foreach (GameObject g in all) g.m_Destroyed = true;
				if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
				s_Objects.RemoveAll(g => g.m_Destroyed);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				if (comp is MonoBehaviour) Deactivate((MonoBehaviour)comp);
				DestroyComponent(comp);
				comp.gameObject.m_Components.Remove(comp);
				return;
			}
			obj.m_Destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.m_Awoken) CallMessage(mb, "OnDestroy");
			c.m_Destroyed = true;
			if (mb != null) { s_Behaviours.Remove(mb); s_Invokes.RemoveAll(i => i.target == mb); }
			if (c is Collider) Physics.Colliders.Remove((Collider)c);
		}

		// ---- invoke ----
		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
		{
			if (FindMethod(mb.GetType(), method, 0) == null)
			{
				Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + method + " couldn't be called.");
				return;
			}
			s_Invokes.Add(new PendingInvoke { target = mb, method = method, due = Time.time + Math.Max(0f, time), repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string method) { s_Invokes.RemoveAll(i => i.target == mb && (method == null || i.method == method)); }
		internal static bool IsInvoking(MonoBehaviour mb, string method) { return s_Invokes.Any(i => i.target == mb && (method == null || i.method == method)); }

		static void RunInvokes()
		{
			foreach (PendingInvoke inv in s_Invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList())
			{
				if (!s_Invokes.Contains(inv)) continue;
				if (inv.repeat > 0) inv.due += inv.repeat; else s_Invokes.Remove(inv);
				if (!inv.target.m_Destroyed) CallMessage(inv.target, inv.method);
			}
		}

		// ---- the frame ----
		static bool Live(MonoBehaviour mb) { return !mb.m_Destroyed && mb.enabled && mb.gameObject.activeInHierarchy && mb.m_Awoken; }

		internal static void Step(float dt)
		{
			InFrame = true;
			try
			{
				Time.Advance(dt);
				Physics.UpdateContacts();
				List<MonoBehaviour> list = s_Behaviours.ToList();
				foreach (MonoBehaviour mb in list)
				{
					if (!Live(mb) || mb.m_Started) continue;
					mb.m_Started = true;
					CallMessage(mb, "Start");
				}
				foreach (MonoBehaviour mb in list) if (Live(mb) && mb.m_Started) CallMessage(mb, "Update");
				RunInvokes();
				foreach (Action hook in FrameHooks.ToList())
				{
					try { hook(); } catch (Exception e) { Debug.LogException(e); }
				}
				foreach (MonoBehaviour mb in list) if (Live(mb) && mb.m_Started) CallMessage(mb, "LateUpdate");
				foreach (MonoBehaviour mb in list) if (Live(mb) && mb.m_Started) CallMessage(mb, "OnGUI");
				EndOfFrame();
			}
			finally
			{
				InFrame = false;
				Input.EndFrame();
			}
		}

		static void EndOfFrame()
		{
			foreach (PendingDestroy d in s_Destroys.Where(x => x.due <= Time.time).ToList())
			{
				s_Destroys.Remove(d);
				DestroyNow(d.target);
			}
			if (PendingScene != null) LoadSceneNow();
		}

		internal static void LoadSceneNow()
		{
			string scene = PendingScene;
			PendingScene = null;
			Action build;
			if (!Scenes.TryGetValue(scene, out build))
			{
				Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in LiveObjects().Where(g => g.transform.parent == null && !g.m_DontDestroyOnLoad).ToList())
				DestroyNow(go);
			s_Destroys.RemoveAll(d => d.target.m_Destroyed);
			CurrentScene = scene;
			Deferred(build);
		}

		internal static void Broadcast(string message, params object[] args)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToList())
				if (!mb.m_Destroyed && mb.m_Awoken && mb.gameObject.activeInHierarchy) CallMessage(mb, message, args);
		}

		// ---- Instantiate ----
		internal static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] fields;
			if (s_Fields.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					list.Add(f);
				}
			}
			fields = list.ToArray();
			s_Fields[type] = fields;
			return fields;
		}

		internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (go == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<Object, Object>(), 0);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject result = null;
			Deferred(() =>
			{
				bool asset = BuildingAsset;
				result = CopyHierarchy(go, map);
				foreach (KeyValuePair<Object, Object> pair in map.ToList())
					if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
				result.name = go.name + "(Clone)";
				Transform t = result.transform;
				if (parent != null) t.SetParent(parent, worldPositionStays && !position.HasValue);
				if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
				bool wasActive = false;
				foreach (GameObject g in Hierarchy(result)) { g.m_IsAsset = asset; if (!asset) { Register(g); s_Behaviours.AddRange(g.m_Components.OfType<MonoBehaviour>()); } }
				ActiveChanged(result, wasActive);
				foreach (GameObject g in Hierarchy(result))
					foreach (Component c in g.m_Components) if (c is Collider && !asset) Physics.Colliders.Add((Collider)c);
			});
			return original is Component ? map[original] : result;
		}

		static GameObject CopyHierarchy(GameObject src, Dictionary<Object, Object> map)
		{
			bool saved = BuildingAsset;
			BuildingAsset = true; // built detached: no script wakes until the copy is complete
			GameObject dst;
			try
			{
				dst = new GameObject(src.name, true, src.transform is RectTransform);
				dst.m_ActiveSelf = src.m_ActiveSelf;
				dst.tag = src.tag; dst.layer = src.layer; dst.isStatic = src.isStatic;
				map[src] = dst;
				map[src.transform] = dst.transform;
				foreach (Component c in src.m_Components)
				{
					if (c is Transform || c.m_Destroyed) continue;
					Component n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.m_GameObject = dst;
					dst.m_Components.Add(n);
					map[c] = n;
				}
				foreach (Transform child in src.transform.Children)
				{
					GameObject cc = CopyHierarchy(child.gameObject, map);
					cc.transform.m_Parent = dst.transform;
					dst.transform.m_Children.Add(cc.transform);
				}
			}
			finally { BuildingAsset = saved; }
			return dst;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType()))
			{
				object v = f.GetValue(src);
				bool copied;
				object c = CopyValue(v, f.FieldType, map, depth, out copied);
				if (copied) f.SetValue(dst, c);
			}
		}

		static object CopyValue(object v, Type type, Dictionary<Object, Object> map, int depth, out bool copied)
		{
			copied = true;
			if (v == null) return null;
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Type vt = v.GetType();
			if (vt.IsPrimitive || vt.IsEnum || v is string || vt.IsValueType) return v;
			if (vt.IsArray)
			{
				Array a = (Array)v;
				Array n = Array.CreateInstance(vt.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { bool ok; n.SetValue(CopyValue(a.GetValue(i), vt.GetElementType(), map, depth, out ok), i); }
				return n;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(vt);
				foreach (object item in (IList)v) { bool ok; list.Add(CopyValue(item, vt.GetGenericArguments()[0], map, depth, out ok)); }
				return list;
			}
			if (vt.IsSerializable && !vt.IsGenericType && !typeof(Delegate).IsAssignableFrom(vt) && !(vt.Namespace ?? "").StartsWith("System") && depth < 10 && vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object n = Activator.CreateInstance(vt, true);
				CopyFields(v, n, map, depth + 1);
				return n;
			}
			copied = false;
			return null;
		}
	}
}
