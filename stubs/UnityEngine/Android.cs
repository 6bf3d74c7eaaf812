// Stand-in for Unity's bridge to the Android Java side: each call goes to the host's Java-side stand-in.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		/// <summary>The Java side: takes the class name, the method and its arguments; set by the host.</summary>
		public static Func<string, string, object[], object> JavaSide;

		protected readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public void Call(string methodName, params object[] args)
		{
			if (JavaSide != null) JavaSide(className, methodName, args);
		}

		public T GetStatic<T>(string fieldName)
		{
			object value = JavaSide != null ? JavaSide(className, fieldName, null) : null;
			if (value is string && typeof(T) == typeof(AndroidJavaObject)) value = new AndroidJavaObject((string)value);
			return value is T ? (T)value : default(T);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
