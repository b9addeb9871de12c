using System;
using UnityEngine;

namespace GameContent
{
	/// <summary>
	/// What a scene file would hold, written as code: objects with the game's components, their
	/// fields set, and blank placeholders in the engine-typed fields left unset.
	/// </summary>
	public static class Build
	{
		public static GameObject Node(string name, Transform parent)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			return go;
		}

		public static GameObject Node(string name, Transform parent, Vector3 localPosition)
		{
			GameObject go = Node(name, parent);
			go.transform.localPosition = localPosition;
			return go;
		}

		/// <summary>A UI object: it has a RectTransform.</summary>
		public static GameObject UiNode(string name, Transform parent)
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			if (parent != null) go.transform.SetParent(parent, false);
			return go;
		}

		/// <summary>Adds a component; set is applied before the blanks are filled.</summary>
		public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
		{
			T c = go.AddComponent<T>();
			if (set != null) set(c);
			return Host.FillBlanks(c);
		}

		public static T Add<T>(string name, Transform parent, Action<T> set = null) where T : Component
		{
			return Add(Node(name, parent), set);
		}

		public static T UiAdd<T>(string name, Transform parent, Action<T> set = null) where T : Component
		{
			return Add(UiNode(name, parent), set);
		}

		/// <summary>A trigger box of one grid case on the object.</summary>
		public static BoxCollider Trigger(GameObject go, Vector3 size)
		{
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = size;
			return box;
		}

		/// <summary>World position of a grid case (x, height, z).</summary>
		public static Vector3 Case(int x, float y, int z)
		{
			return new Vector3(x * GridElement.CaseScale.x, y, z * GridElement.CaseScale.z);
		}
	}
}
