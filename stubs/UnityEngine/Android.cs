// Stand-in for the Unity engine's Android bridge (AndroidJavaClass, AndroidJavaObject): a device
// with an activity whose window manager and configuration report what the host sets in
// AndroidDevice. Only the calls that the project makes are answered, and only on Android.
using System;

namespace UnityEngine
{
	/// <summary>The pretend device: its display rotation (0-3) and its configuration's orientation (1 portrait, 2 landscape).</summary>
	public static class AndroidDevice
	{
		public static int rotation;
		public static int orientation = 1;
	}

	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;

		public AndroidJavaObject(string className)
		{
			if (Application.platform != RuntimePlatform.Android) throw new InvalidOperationException("Java objects exist only on Android");
			this.className = className;
		}

		public T Call<T>(string method, params object[] args)
		{
			object result = (className, method) switch
			{
				("android.app.Activity", "getSystemService") => new AndroidJavaObject("android.view.WindowManager"),
				("android.app.Activity", "getResources") => new AndroidJavaObject("android.content.res.Resources"),
				("android.content.res.Resources", "getConfiguration") => new AndroidJavaObject("android.content.res.Configuration"),
				("android.view.WindowManager", "getDefaultDisplay") => new AndroidJavaObject("android.view.Display"),
				("android.view.Display", "getRotation") => AndroidDevice.rotation,
				_ => throw new InvalidOperationException("No Java method " + className + "." + method),
			};
			return (T)result;
		}

		public T Get<T>(string field)
		{
			if (className == "android.content.res.Configuration" && field == "orientation") return (T)(object)AndroidDevice.orientation;
			throw new InvalidOperationException("No Java field " + className + "." + field);
		}

		public T GetStatic<T>(string field)
		{
			if (className == "com.unity3d.player.UnityPlayer" && field == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity");
			throw new InvalidOperationException("No Java field " + className + "." + field);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
