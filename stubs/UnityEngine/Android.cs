// Stand-in for Unity's bridge to Android's Java classes. The phone is not here: every call is
// logged with its class, method and arguments and never throws; an object result stands for
// what the call would return, so chained calls keep logging.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string _Class;

		public AndroidJavaObject(string className, params object[] args)
		{
			_Class = className;
			Log("new", args);
		}

		protected AndroidJavaObject(string className) { _Class = className; }

		public void Call(string methodName, params object[] args) { Log(methodName, args); }

		public T Call<T>(string methodName, params object[] args) { return Log<T>(methodName, args); }

		public void CallStatic(string methodName, params object[] args) { Log(methodName, args); }

		public T CallStatic<T>(string methodName, params object[] args) { return Log<T>(methodName, args); }

		public T GetStatic<T>(string fieldName) { return Log<T>(fieldName, null); }

		public void Dispose() { }

		public override string ToString() { return _Class; }

		private T Log<T>(string member, object[] args)
		{
			Log(member, args);
			string result = _Class + "." + member + (args == null ? string.Empty : "()");
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(result) : default(T);
		}

		private void Log(string member, object[] args)
		{
			string list = args == null ? string.Empty : "(" + string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : Convert.ToString(a))) + ")";
			Debug.Log(string.Format("Android: {0}.{1}{2}", _Class, member, list));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
