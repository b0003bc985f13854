// Stand-in for Unity's Social API and the sign-in service behind it: one local player signs in, whose
// id and name come from the settings PLAYER_ID and PLAYER_NAME.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}
	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }
			public string id { get { return Setting("PLAYER_ID", "local-player-1"); } }
			public string userName { get { return Setting("PLAYER_NAME", "Player"); } }
			static string Setting(string key, string fallback)
			{
				string v = Environment.GetEnvironmentVariable(key);
				return string.IsNullOrEmpty(v) ? fallback : v;
			}
			public void Authenticate(Action<bool> callback)
			{
				Engine.Post(() => { authenticated = true; callback?.Invoke(true); });
			}
		}
		static ILocalUser user = new LocalUser();
		public static ILocalUser localUser { get { return user; } }
		/// Signs the local player out again (tests start signed out).
		public static void SignOut() { user = new LocalUser(); }
	}
}
