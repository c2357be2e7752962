// Stand-in for Google Play sign-in (GooglePlayConnection): Connect() signs in one local player "me" on a later frame.
using System;
using UnityEngine;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }

public class GooglePlayConnectionResult {
	public string code = "SUCCESS";
	public bool IsSuccess;
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection> {
	public static Action ActionPlayerConnected, ActionPlayerDisconnected;
	public static Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
	public static Action<GPConnectionState> ActionConnectionStateChanged;
	static GooglePlayConnection() { StandIn.ClearOnReset(typeof(GooglePlayConnection)); }

	GPConnectionState state = GPConnectionState.STATE_DISCONNECTED;
	public static GPConnectionState State { get { return Instance.state; } }
	public static bool CheckState() { return State == GPConnectionState.STATE_CONNECTED; }
	public bool IsConnected { get { return state == GPConnectionState.STATE_CONNECTED; } }

	/// <summary>
	/// Unlike real Google Play sign-in, this can't fail: a frame later it always connects as the
	/// fixed player "me".
	/// </summary>
	public void Connect() {
		if (state != GPConnectionState.STATE_DISCONNECTED) return;
		state = GPConnectionState.STATE_CONNECTING;
		Engine.Later(1, () => {
			state = GPConnectionState.STATE_CONNECTED;
			GooglePlayManager.Instance.player = new GooglePlayerTemplate { playerId = "me", name = "me" };
			Console.WriteLine("Google Play: signed in as me");
			if (ActionConnectionStateChanged != null) ActionConnectionStateChanged(state);
			if (ActionPlayerConnected != null) ActionPlayerConnected();
			if (ActionConnectionResultReceived != null) ActionConnectionResultReceived(new GooglePlayConnectionResult { IsSuccess = true });
		});
	}
}
