// Stand-in for the iOS native plug-in: Game Center real-time types (compile only here) and iOSBasicPlugin's internet check (always online).
using UnityEngine;

public class ISN_Singleton<T> where T : class, new() {
	static T instance;
	static ISN_Singleton() { Engine.Resetting += () => instance = null; }
	public static T Instance { get { if (instance == null) instance = new T(); return instance; } }
}

public class GameCenter_RTM : ISN_Singleton<GameCenter_RTM> {
	public GK_RTM_Match CurrentMatch;
	public void StartMatchWithInvite(GK_Invite invite, bool useNativeUI) { }
	public void FindMatchWithNativeUI(int minPlayers, int maxPlayers, string msg, string[] playerIds) { }
}

public class GK_RTM_Match { public int ExpectedPlayerCount; }
public class GK_Player { public string Alias, Id; }
public enum GK_PlayerConnectionState { Connected, Disconnected }
public enum GK_MatchType { RealTime }
public class GK_Invite { }
public class GK_RTM_MatchStartedResult { public bool IsSucceeded; }
public class ISN_Error { public string Description = ""; }

public static class iOSBasicPlugin {
	/// <summary>
	/// Always true here, while the real check reports whether a connection exists.
	/// </summary>
	public static bool IsInternet() { return true; }
}
