// Stand-in for Google Play real-time multiplayer (GooglePlayRTM and GP_* types): the host's Simulate* calls play the opponent and the service.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public enum GP_RTM_RoomStatus { ROOM_VARIANT_DEFAULT = -1, ROOM_STATUS_ACTIVE = 3 }
public enum GP_RTM_PackageType { RELIABLE }
public enum GP_GamesStatusCodes { OK }
public enum GP_InvitationType { TYPE_REAL_TIME }

public class GP_Participant { public string id, DisplayName; }
public class GP_RTM_Room {
	public string id, creatorId;
	public GP_RTM_RoomStatus status;
	public List<GP_Participant> participants = new List<GP_Participant>();
}
public class GP_RTM_Network_Package { public byte[] buffer; }
public class GP_Invite {
	public string Id;
	public GP_InvitationType InvitationType;
	public GP_Participant Participant;
}
public class GP_RTM_Result { }
public class GP_RTM_ReliableMessageSentResult { public GP_GamesStatusCodes status; public byte[] Data; }
public class GP_RTM_ReliableMessageDeliveredResult { public GP_GamesStatusCodes status; public byte[] Data; }

public class GooglePlayRTM : SA_Singleton<GooglePlayRTM> {
	public static Action<GP_GamesStatusCodes> ActionRoomCreated, ActionRoomConnected, ActionJoinedRoom;
	public static Action<GP_RTM_Room> ActionRoomUpdated;
	public static Action ActionDisconnectedFromRoom, ActionConnectedToRoom, ActionRoomAutomatching, ActionRoomConnecting;
	public static Action<GP_RTM_Result> ActionLeftRoom;
	public static Action<GP_RTM_ReliableMessageSentResult> ActionReliableMessageSent;
	public static Action<GP_RTM_ReliableMessageDeliveredResult> ActionReliableMessageDelivered;
	public static Action<string[]> ActionPeerJoined, ActionPeersConnected, ActionPeersDisconnected, ActionPeerDeclined, ActionPeerInvitedToRoom, ActionPeerLeft;
	public static Action<GP_RTM_Network_Package> ActionDataRecieved;
	public static Action<AndroidActivityResult> ActionInvitationBoxUIClosed, ActionWatingRoomIntentClosed;
	public static Action<string> ActionInvitationRemoved, ActionP2PConnected, ActionP2PDisconnected;
	public static List<string> Sent = new List<string>();
	static GooglePlayRTM() { StandIn.ClearOnReset(typeof(GooglePlayRTM), () => Sent.Clear()); }

	public GP_RTM_Room currentRoom;

	/// <summary>
	/// Only prints: it contacts no service and fires no callback, unlike the plug-in, which starts
	/// automatching; a room appears only when SimulateRoomActive is called.
	/// </summary>
	public void FindMatch(int minOpponents, int maxOpponents) { Console.WriteLine("searching for an opponent"); }
	public void AcceptInvitation(string id) { Console.WriteLine("invitation accepted: " + id); }
	public void DeclineInvitation(string id) { Console.WriteLine("invitation declined: " + id); }

	public void LeaveRoom() {
		currentRoom = null;
		Engine.Later(1, () => { if (ActionLeftRoom != null) ActionLeftRoom(new GP_RTM_Result()); });
	}

	/// <summary>
	/// Nothing reaches a peer here, unlike the plug-in, which sends the bytes to the room's
	/// participants; the bytes are decoded as UTF-8 and kept in Sent, so invalid UTF-8 is stored
	/// with replacement characters.
	/// </summary>
	public void SendDataToAll(byte[] data, GP_RTM_PackageType type) {
		string text = Encoding.UTF8.GetString(data);
		Sent.Add(text);
		Console.WriteLine("sent: " + text);
	}

	// ServerMultiLogic takes the host role when creatorId equals the opponent's id (participants[0]).
	public static void SimulateRoomActive(string opponentName, bool localIsHost) {
		GP_Participant opp = new GP_Participant { id = opponentName, DisplayName = opponentName };
		GP_RTM_Room room = new GP_RTM_Room { id = "room-" + opponentName, status = GP_RTM_RoomStatus.ROOM_STATUS_ACTIVE, creatorId = localIsHost ? opp.id : "me" };
		room.participants.Add(opp);
		Instance.currentRoom = room;
		Console.WriteLine("room active with " + opponentName + (localIsHost ? " (we host)" : " (they host)"));
		Engine.Later(1, () => { if (ActionRoomConnected != null) ActionRoomConnected(GP_GamesStatusCodes.OK); });
	}

	public static void SimulateData(string text) {
		GP_RTM_Network_Package p = new GP_RTM_Network_Package { buffer = Encoding.UTF8.GetBytes(text) };
		Engine.Later(1, () => { if (ActionDataRecieved != null) ActionDataRecieved(p); });
	}

	// Peer left and disconnected, then the room drops us: ServerMultiLogic counts that mid-match as a win.
	public static void SimulateOpponentLeft() {
		GP_RTM_Room room = Instance.currentRoom;
		if (room == null) return; // no room (never joined, or we left it): nobody can leave us
		string[] ids = room != null && room.participants.Count > 0 ? new[] { room.participants[0].id } : new string[0];
		Engine.Later(1, () => {
			if (ActionPeerLeft != null) ActionPeerLeft(ids);
			if (ActionPeersDisconnected != null) ActionPeersDisconnected(ids);
			Instance.currentRoom = null;
			if (ActionDisconnectedFromRoom != null) ActionDisconnectedFromRoom();
		});
	}
}

public class GooglePlayInvitationManager : SA_Singleton<GooglePlayInvitationManager> {
	public static Action<GP_Invite> ActionInvitationReceived, ActionInvitationAccepted;
	public static Action<string> ActionInvitationRemoved;
	public static Action<AN_InvitationInboxCloseResult> ActionInvitationInboxClosed;
	static GooglePlayInvitationManager() { StandIn.ClearOnReset(typeof(GooglePlayInvitationManager)); }

	/// <summary>
	/// Empty here, so no invitation ever comes from a service; only SimulateInvitation raises
	/// ActionInvitationReceived.
	/// </summary>
	public void RegisterInvitationListener() { }

	public static void SimulateInvitation(string fromName) {
		GP_Invite inv = new GP_Invite { Id = "invite-" + fromName, InvitationType = GP_InvitationType.TYPE_REAL_TIME, Participant = new GP_Participant { id = fromName, DisplayName = fromName } };
		Engine.Later(1, () => { if (ActionInvitationReceived != null) ActionInvitationReceived(inv); });
	}
}
