// Stand-in for Unity Analytics (UnityEngine.Analytics): each event is printed to standard output,
// one line with its name and data.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public enum Gender { Unknown }

	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string data = eventData == null ? "" : string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value));
			Console.WriteLine("[Analytics] " + customEventName + " {" + data + "}");
		}

		public static void SetUserGender(Gender gender) { Console.WriteLine("[Analytics] UserGender " + gender); }
	}
}
