// Plain stand-ins for Unity's Android player bridge and the ad service, neither of which runs here: each call
// is printed, and no ad service is supported.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;
		public AndroidJavaObject(string className) { this.className = className; }
		/// <summary>"currentActivity" gives the game's activity.</summary>
		public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(fieldName);
		public void Call(string methodName, params object[] args) => Engine.Print("Android " + className + "." + methodName + "()");
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool isSupported => false;
		public static void Initialize(string gameId) => Engine.Print("Advertisement.Initialize " + gameId);
	}
}
