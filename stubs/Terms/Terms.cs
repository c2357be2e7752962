// Stand-in for the age-check SDK Terms: the dialog is pending after initialise, and showing it meets the criteria.
using System.Collections.Generic;
using UnityEngine;

public static class Terms
{
	public enum AgeVerificationCallbackIdentifier
	{
		AGE_VERIFICATION_CRITERIA_MET,
		AGE_VERIFICATION_CRITERIA_NOT_MET,
		AGE_VERIFICATION_PENDING_DIALOG_DISPLAY
	}

	public enum ComplianceLevel
	{
		ECCP_24_COPPA_FULL
	}

	private static Dictionary<AgeVerificationCallbackIdentifier, string[]> callbacks = new Dictionary<AgeVerificationCallbackIdentifier, string[]>();

	static Terms()
	{
		Engine.Resetting += delegate { callbacks.Clear(); };
	}

	public static void registerForTermsNotification(AgeVerificationCallbackIdentifier id, string gameObjectName, string methodName)
	{
		callbacks[id] = new string[] { gameObjectName, methodName };
	}

	public static void initialiseTermsSession(bool useFriendlyDefaults, bool usePrivacyURLOverride_Universal, ComplianceLevel level)
	{
		Report(AgeVerificationCallbackIdentifier.AGE_VERIFICATION_PENDING_DIALOG_DISPLAY);
	}

	public static void showTermsUI()
	{
		Report(AgeVerificationCallbackIdentifier.AGE_VERIFICATION_CRITERIA_MET);
	}

	private static void Report(AgeVerificationCallbackIdentifier id)
	{
		Engine.Later(1, delegate
		{
			string[] target;
			if (!callbacks.TryGetValue(id, out target))
			{
				return;
			}
			GameObject go = GameObject.Find(target[0]);
			if (go != null)
			{
				go.SendMessage(target[1], "");
			}
		});
	}
}
