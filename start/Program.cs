using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host example: it does the engine's part only. It registers the scenes and assets, loads the
/// boot scene and runs frames of 1/30 s as it reads typed lines on standard input:
///   touch X Y | drag X Y | release   a finger goes down, moves, is lifted (one frame each)
///   Escape | P | LeftShift+UpArrow   keys pressed during the next frame
///   wait S                           run S seconds of game time
///   call Component Method [arg]      what a button does: call a public method of the live component
///                                    (Component@Object: the one on the object of that name, spaces left out)
/// At the end of input the game quits (focus lost, then OnApplicationQuit).
/// </summary>
public static class Program
{
	public static void Main()
	{
		GameContent.Scenes.Register();
		Host.LoadScene(GameContent.Scenes.Boot);
		Host.Step();
		Host.Focus(true);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			try
			{
				Run(words);
			}
			catch (Exception e)
			{
				Console.WriteLine("[Host] " + line + ": " + e.Message);
			}
		}
		Host.Quit();
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Run(string[] words)
	{
		switch (words[0])
		{
			case "touch": Host.Touch(Number(words[1]), Number(words[2])); Host.Step(); return;
			case "drag": Host.Drag(Number(words[1]), Number(words[2])); Host.Step(); return;
			case "release": Host.Release(); Host.Step(); return;
			case "wait": Host.Run(Number(words[1])); return;
			case "call": Call(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null); Host.Step(); return;
		}
		foreach (string key in words.SelectMany(w => w.Split('+')))
			Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), key, true));
		Host.Step();
	}

	/// <summary>Calls a public method of the live component of that type, as its button would.</summary>
	static void Call(string component, string method, string arg)
	{
		string[] typeAndObject = component.Split('@');
		component = typeAndObject[0];
		Type type = typeof(GameManager).Assembly.GetType(component) ?? typeof(Host).Assembly.GetType(component);
		if (type == null) throw new ArgumentException("no component type " + component);
		UnityEngine.Object target = UnityEngine.Object.FindObjectsOfType(type).FirstOrDefault(c => typeAndObject.Length == 1 || c.name.Replace(" ", "") == typeAndObject[1]);
		if (target == null) throw new ArgumentException("no live " + component);
		MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.Where(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1)).FirstOrDefault();
		if (m == null) throw new ArgumentException("no public method " + component + "." + method + (arg == null ? "()" : "(arg)"));
		object[] args = null;
		if (arg != null)
		{
			Type p = m.GetParameters()[0].ParameterType;
			args = new[] { p.IsEnum ? Enum.Parse(p, arg, true) : Convert.ChangeType(arg, p, CultureInfo.InvariantCulture) };
		}
		object result = m.Invoke(target, args);
		if (m.ReturnType != typeof(void)) Console.WriteLine("[Host] " + component + "." + method + " returned " + result);
	}
}
