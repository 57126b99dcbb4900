// Stands in for the Java InstallCube offer-wall module (com.galrarex.installcube.plugin.InstallCubePlugin): it connects to the InstallCube server, which is not reachable here, and answers the game's callback.
using System.Globalization;
using TNetSdk;

namespace UnityEngine
{
	internal sealed class JavaInstallCube : JavaClass
	{
		public const string NAME = "com.galrarex.installcube.plugin.InstallCubePlugin";
		public static readonly JavaInstallCube Instance = new JavaInstallCube();

		const int CONNECT_FAILED = -1;
		const int NOT_CONFIGURED = -2;

		JavaInstallCube() : base(NAME) { }

		public override JavaObject New(object[] args)
		{
			if (args.Length != 1)
				return base.New(args);
			return new InstallCube();
		}

		sealed class InstallCube : JavaObject
		{
			string m_strObjectName;
			string m_strMethodName;
			int m_nServiceId;
			int m_nPromotionId;
			string m_strUserId;
			bool m_bGlobalLocale;
			bool m_bTestMode;

			public override JavaClass Class { get { return Instance; } }

			public override object Call(string method, object[] args)
			{
				switch (method + "/" + args.Length)
				{
				case "setUnityCallback/2":
					m_strObjectName = (string)args[0];
					m_strMethodName = (string)args[1];
					return null;
				case "setConnectInfo/1":
					m_nServiceId = (int)args[0];
					return null;
				case "setConnectInfo/2":
					m_nServiceId = (int)args[0];
					m_nPromotionId = (int)args[1];
					return null;
				case "setConnectInfo/3":
					m_nServiceId = (int)args[0];
					m_nPromotionId = (int)args[1];
					m_strUserId = (string)args[2];
					return null;
				case "setUserId/1":
					m_strUserId = (string)args[0];
					return null;
				case "allowGlobalLocale/0":
					m_bGlobalLocale = true;
					return null;
				case "setTestMode/0":
					m_bTestMode = true;
					return null;
				case "connect/0":
					Connect();
					return null;
				}
				return base.Call(method, args);
			}

			void Connect()
			{
				int result = m_nServiceId > 0 ? CONNECT_FAILED : NOT_CONFIGURED;
				Debug.Log("[InstallCube] connect service " + m_nServiceId + " promotion " + m_nPromotionId + " user " + (m_strUserId ?? "-")
					+ (m_bTestMode ? " test" : string.Empty) + (m_bGlobalLocale ? " global" : string.Empty)
					+ (result == CONNECT_FAILED ? ": the InstallCube server is not reachable" : ": no service id set"));
				if (m_strObjectName != null)
					NativeMessageQueue.Send(m_strObjectName, m_strMethodName, result.ToString(CultureInfo.InvariantCulture));
			}
		}
	}
}
