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
///   wait S [FPS]                     run S seconds of game time (at FPS frames a second, default 30)
///   call Component Method [args]     what a button does: call a public method of the live component
///                                    (Component@Object: the one on the object of that name, spaces left out;
///                                    what only the store may call is refused)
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

	/// <summary>Runs the seconds of game time in frames of dt (a slow device runs longer frames).</summary>
	static void Wait(float seconds, float dt)
	{
		for (float t = 0; t < seconds - 1e-4f; t += dt) Host.Step(dt);
	}

	public static void Run(string[] words)
	{
		switch (words[0])
		{
			case "touch": Host.Touch(Number(words[1]), Number(words[2])); Host.Step(); return;
			case "drag": Host.Drag(Number(words[1]), Number(words[2])); Host.Step(); return;
			case "release": Host.Release(); Host.Step(); return;
			case "wait": Wait(Number(words[1]), words.Length > 2 ? 1f / Number(words[2]) : Host.FrameTime); return;
			case "call": Call(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null); Host.Step(); return;
		}
		foreach (string key in words.SelectMany(w => w.Split('+')))
			Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), key, true));
		Host.Step();
	}

	/// <summary>
	/// Calls a public method of the live component of that type, as its button would. The words after the
	/// method are its arguments, the last one taking the rest of the line; a callback argument is the
	/// host's: it prints what the method answers through it.
	/// </summary>
	static void Call(string component, string method, string arg)
	{
		// A purchase is the store's to fulfil, after the payment: no typed line may do it.
		if (new[] { "UnlockContent", "ProcessPurchase", "OnPurchaseFailed", "OnInitialized", "OnInitializeFailed" }.Contains(method))
			throw new ArgumentException("only the store calls " + method);
		string[] typeAndObject = component.Split('@');
		component = typeAndObject[0];
		Type type = typeof(GameManager).Assembly.GetType(component) ?? typeof(Host).Assembly.GetTypes().FirstOrDefault(t => t.FullName == component || t.Name == component);
		if (type == null) throw new ArgumentException("no component type " + component);
		UnityEngine.Object target = UnityEngine.Object.FindObjectsOfType(type).FirstOrDefault(c => typeAndObject.Length == 1 || c.name.Replace(" ", "") == typeAndObject[1]);
		if (target == null) throw new ArgumentException("no live " + component);
		string[] words = arg == null ? new string[0] : arg.Split(' ');
		MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.Where(x => x.Name == method && Fits(x, words.Length)).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
		if (m == null) throw new ArgumentException("no public method " + component + "." + method + " taking " + words.Length + " words");
		ParameterInfo[] ps = m.GetParameters();
		object[] args = new object[ps.Length];
		int plain = 0, count = ps.Count(x => !IsCallback(x.ParameterType));
		for (int i = 0; i < ps.Length; i++)
		{
			Type p = ps[i].ParameterType;
			if (IsCallback(p)) { args[i] = Callback(p, component + "." + method); continue; }
			string word = ++plain == count ? string.Join(" ", words.Skip(plain - 1)) : words[plain - 1];
			args[i] = p.IsEnum ? Enum.Parse(p, word, true) : Convert.ChangeType(word, p, CultureInfo.InvariantCulture);
		}
		object result = m.Invoke(target, args);
		if (m.ReturnType != typeof(void)) Console.WriteLine("[Host] " + component + "." + method + " returned " + result);
	}

	static bool IsCallback(Type t) { return typeof(Delegate).IsAssignableFrom(t); }

	static bool Fits(MethodInfo m, int words)
	{
		int plain = m.GetParameters().Count(p => !IsCallback(p.ParameterType));
		return plain == 0 ? words == 0 : words >= plain;
	}

	static Delegate Callback(Type type, string name)
	{
		if (type == typeof(Action)) return new Action(() => Console.WriteLine("[Host] " + name + " called back"));
		if (!type.IsGenericType || type.GetGenericTypeDefinition() != typeof(Action<>)) throw new ArgumentException("no host callback for " + type.Name);
		return (Delegate)typeof(Program).GetMethod("Answer", BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(type.GetGenericArguments()).Invoke(null, new object[] { name });
	}

	/// <summary>Prints what the method answers: a string as it is, anything else as JSON.</summary>
	static Action<T> Answer<T>(string name)
	{
		return x => Console.WriteLine(("[Host] " + name + " answered " + (x == null ? "null" : x is string ? (object)x : JsonUtility.ToJson(x))).TrimEnd());
	}
}
