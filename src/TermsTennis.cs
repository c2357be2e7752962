/*
 * Startup controller that shows the logo while the Terms library runs age verification, then loads
 * the next scene. Awake registers three callbacks and Start opens the session. The callbacks only
 * set flags, and Update acts on them once the screen orientation is known and the logo delay has
 * passed. When verification finishes, the result is saved, the loading view is shown and build
 * scene 1 loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Diagnostics;

public class TermsTennis : MonoBehaviour
{
	public GameObject Logo;

	public GameObject Loading;

	public Loading LoadingDots;

	private bool verificationCompleted;

	private bool termsToDisplay;

	private bool startUpdate;

	private bool knownOrient;

	private void Awake()
	{
		base.transform.localPosition = Vector3.zero;
		// The method names passed here match the public handlers below, so renaming either side
		// stops the callback from reaching them.
		Terms.registerForTermsNotification(Terms.AgeVerificationCallbackIdentifier.AGE_VERIFICATION_CRITERIA_MET, "Terms", "OnAgeVerificationCriteriaMet");
		Terms.registerForTermsNotification(Terms.AgeVerificationCallbackIdentifier.AGE_VERIFICATION_CRITERIA_NOT_MET, "Terms", "OnAgeVerificationCriteriaNotMet");
		Terms.registerForTermsNotification(Terms.AgeVerificationCallbackIdentifier.AGE_VERIFICATION_PENDING_DIALOG_DISPLAY, "Terms", "OnAgeVerificationPendingDialogDisplay");
		Logo.SetActive(true);
		Loading.SetActive(false);
		Stopwatch stopwatch = new Stopwatch();
		stopwatch.Start();
		// Busy-waits on the main thread for two seconds, so no frame advances during that time.
		while (true)
		{
			if (stopwatch.ElapsedMilliseconds >= 2000)
			{
				break;
			}
		}
	}

	private void Start()
	{
		initialiseTerms();
	}

	private void startLogic()
	{
		startUpdate = true;
	}

	private void turnOnBRINENEXLogo()
	{
		Logo.SetActive(true);
		Invoke("startLogic", 1.25f);
	}

	private void Update()
	{
		// Runs only on the first frame with a known orientation. It locks the screen to the
		// matching portrait direction and starts the 0.2 s plus 1.25 s delay before startUpdate
		// turns on.
		if (!startUpdate && !knownOrient && Screen.orientation != ScreenOrientation.Unknown)
		{
			Invoke("turnOnBRINENEXLogo", 0.2f);
			if (Screen.orientation == ScreenOrientation.LandscapeRight || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
			{
				Screen.orientation = ScreenOrientation.PortraitUpsideDown;
			}
			else
			{
				Screen.orientation = ScreenOrientation.Portrait;
			}
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
			Screen.autorotateToPortrait = true;
			Screen.autorotateToPortraitUpsideDown = true;
			knownOrient = true;
		}
		if (startUpdate)
		{
			// Completion is checked before a pending dialog, and clearing startUpdate makes the
			// scene load only once.
			if (verificationCompleted)
			{
				startUpdate = false;
				finishVerification();
			}
			else if (termsToDisplay)
			{
				termsToDisplay = false;
				showTerms();
			}
		}
	}

	public void OnAgeVerificationCriteriaMet(string message)
	{
		verificationCompleted = true;
		PersistenceData.Instance.SaveData.Terms = true;
		PersistenceData.Instance.Save();
	}

	public void OnAgeVerificationCriteriaNotMet(string message)
	{
		verificationCompleted = true;
		PersistenceData.Instance.SaveData.Terms = false;
		PersistenceData.Instance.Save();
	}

	public void OnAgeVerificationPendingDialogDisplay(string message)
	{
		termsToDisplay = true;
	}

	private void initialiseTerms()
	{
		bool useFriendlyDefaults = false;
		bool usePrivacyURLOverride_Universal = false;
		Terms.initialiseTermsSession(useFriendlyDefaults, usePrivacyURLOverride_Universal, Terms.ComplianceLevel.ECCP_24_COPPA_FULL);
	}

	private void showTerms()
	{
		Terms.showTermsUI();
	}

	private void finishVerification()
	{
		Logo.SetActive(false);
		Loading.SetActive(true);
		LoadingDots.UpdateLoadingDots();
		Screen.orientation = ScreenOrientation.AutoRotation;
		loadScene();
	}

	private void loadScene()
	{
		SceneManager.LoadSceneAsync(1);
	}
}
