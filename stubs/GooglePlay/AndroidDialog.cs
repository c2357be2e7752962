// Stand-in for the Android native dialogs and activity results (AndroidDialog, AN_*, SA_FriendUI): a dialog stays open until the host answers.
using System;
using UnityEngine;

public enum AndroidDialogResult { YES, NO }
public enum AndroidActivityResultCode { Cancel = 0 }
public class AndroidActivityResult { public AndroidActivityResultCode code; }
public class AN_InvitationInboxCloseResult { public AndroidActivityResultCode ResultCode; }

public class AndroidDialog {
	public event Action<AndroidDialogResult> ActionComplete;
	static AndroidDialog open;
	static AndroidDialog() { Engine.Resetting += () => open = null; }

	/// <summary>
	/// Prints the dialog instead of showing a native Android one; ActionComplete fires only after
	/// SimulateAnswer.
	/// </summary>
	public static AndroidDialog Create(string title, string message, string yes, string no) {
		Console.WriteLine("dialog: " + title + " | " + message + " [" + yes + "/" + no + "]");
		return open = new AndroidDialog();
	}

	public static void SimulateAnswer(bool yes) {
		AndroidDialog d = open;
		open = null;
		if (d == null) { Console.WriteLine("no dialog open"); return; }
		Engine.Later(1, () => { if (d.ActionComplete != null) d.ActionComplete(yes ? AndroidDialogResult.YES : AndroidDialogResult.NO); });
	}

	internal static void Hide() { if (open != null) Console.WriteLine("dialog hidden"); open = null; }
}

public static class AN_PoupsProxy {
	public static void HideCurrentPopup() { AndroidDialog.Hide(); }
}

public class SA_FriendUI : MonoBehaviour {
	public void SetFriendId(string id) { }
}
