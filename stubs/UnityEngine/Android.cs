// Stand-in for the Unity engine (UnityEngine): the Android Java bridge. There is no device here:
// each call and field read prints one line, `[Android] <class>.<method>(<arguments>)` or
// `[Android] <class>.<field>`, and answers the default (an object answer is a blank Java object named
// after the call that gave it, so calls can chain).
using System;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string m_ClassName;
		public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }
		T Answer<T>(string member)
		{
			Console.WriteLine("[Android] " + m_ClassName + "." + member);
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(m_ClassName + "." + member) : default(T);
		}
		static string Arguments(object[] args) { return "(" + string.Join(", ", args.Select(a => a == null ? "null" : a is string ? "\"" + a + "\"" : a.ToString())) + ")"; }
		public void Call(string methodName, params object[] args) { Answer<object>(methodName + Arguments(args)); }
		public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName + Arguments(args)); }
		public void CallStatic(string methodName, params object[] args) { Answer<object>(methodName + Arguments(args)); }
		public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(methodName + Arguments(args)); }
		public T Get<T>(string fieldName) { return Answer<T>(fieldName); }
		public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName); }
		public void Dispose() { }
		public override string ToString() { return m_ClassName; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
