// Stands in for the Android (Java) side of the game: the classes AndroidJavaClass/AndroidJavaObject reach, with their statics and methods.
using System;

namespace UnityEngine
{
	// A Java class: its static fields and methods, and its constructor.
	internal abstract class JavaClass
	{
		public readonly string Name;

		protected JavaClass(string name)
		{
			Name = name;
		}

		public virtual object GetStatic(string field)
		{
			throw new InvalidOperationException("java.lang.NoSuchFieldError: " + Name + "." + field);
		}

		public virtual object CallStatic(string method, object[] args)
		{
			throw JavaSide.NoSuchMethod(Name, method, args);
		}

		public virtual JavaObject New(object[] args)
		{
			throw JavaSide.NoSuchMethod(Name, "<init>", args);
		}
	}

	// An instance on the Java side.
	internal abstract class JavaObject
	{
		public abstract JavaClass Class { get; }

		public virtual object Call(string method, object[] args)
		{
			throw JavaSide.NoSuchMethod(Class.Name, method, args);
		}
	}

	internal static class JavaSide
	{
		public static JavaClass FindClass(string name)
		{
			switch (name)
			{
			case HubUnityController.NAME: return HubUnityController.Instance;
			case JavaActivity.NAME: return JavaActivity.Instance;
			case UnityPlayer.NAME: return UnityPlayer.Instance;
			case HubDashboard.NAME: return HubDashboard.Instance;
			case JavaInAppBilling.NAME: return JavaInAppBilling.Instance;
			case JavaInstallCube.NAME: return JavaInstallCube.Instance;
			}
			throw new InvalidOperationException("java.lang.ClassNotFoundException: " + name);
		}

		public static Exception NoSuchMethod(string className, string method, object[] args)
		{
			return new InvalidOperationException("java.lang.NoSuchMethodError: " + className + "." + method + " with " + args.Length + " argument(s)");
		}
	}

	// The hub's Unity bridge: names the activity class that holds the game's settings.
	internal sealed class HubUnityController : JavaClass
	{
		public const string NAME = "com.galrarex.TT.HubUnityController";
		public static readonly HubUnityController Instance = new HubUnityController();

		HubUnityController() : base(NAME) { }

		public override object GetStatic(string field)
		{
			if (field == "mAppID")
				return JavaActivity.NAME;
			return base.GetStatic(field);
		}
	}

	// Unity's own player class: the running activity.
	internal sealed class UnityPlayer : JavaClass
	{
		public const string NAME = "com.unity3d.player.UnityPlayer";
		public static readonly UnityPlayer Instance = new UnityPlayer();

		UnityPlayer() : base(NAME) { }

		public override object GetStatic(string field)
		{
			if (field == "currentActivity")
				return JavaActivity.Current;
			return base.GetStatic(field);
		}
	}

	// The hub's dashboard screen: page 0 signs in, page 2 lists the maker's other games.
	internal sealed class HubDashboard : JavaClass
	{
		public const string NAME = "com.galrarex.hub.api.ui.Dashboard";
		public static readonly HubDashboard Instance = new HubDashboard();

		HubDashboard() : base(NAME) { }

		public override object CallStatic(string method, object[] args)
		{
			if (method == "open" && args.Length == 1)
				return DRATADEXHubAndroid.DRATADEXHub.OpenDashboardPage((int)args[0]);
			return base.CallStatic(method, args);
		}
	}
}
