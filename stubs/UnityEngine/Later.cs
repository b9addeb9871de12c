// Stand-in for the Unity engine: the main-thread queue on which the stand-in services (store, ads,
// AWS) hand back their answers on a later frame, as their SDKs do. Internal, not Unity's.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	internal static class Later
	{
		static readonly List<KeyValuePair<int, Action>> s_Queue = new List<KeyValuePair<int, Action>>();
		static readonly Action s_Hook = RunDue;

		/// <summary>Runs the action in the frame loop, in a frame after this one.</summary>
		internal static void Run(Action action)
		{
			// The hook is gone after a Host.Reset: what was queued before it belongs to the old game.
			if (!Runtime.FrameHooks.Contains(s_Hook)) { s_Queue.Clear(); Runtime.FrameHooks.Add(s_Hook); }
			s_Queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
		}

		static void RunDue()
		{
			foreach (KeyValuePair<int, Action> item in s_Queue.Where(i => i.Key < Time.frameCount).ToList())
			{
				s_Queue.Remove(item);
				try { item.Value(); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}
	}
}
