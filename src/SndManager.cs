using UnityEngine;

/// <summary>
/// Silent: keeps which theme and ambience would play.
/// </summary>
public class SndManager : MonoBehaviour
{
	public enum THEME_TYPE
	{
		MENU,
		GAMEPLAY
	}

	[HideInInspector]
	public bool Started;
	[HideInInspector]
	public THEME_TYPE Theme;
	[HideInInspector]
	public bool ThemeOn;
	[HideInInspector]
	public bool AudioUSA;

	public void StartManually() { Started = true; }

	public void PlayTheme(THEME_TYPE type)
	{
		Theme = type;
		ThemeOn = true;
	}

	public void ThemeSilence(THEME_TYPE type)
	{
		if (Theme == type)
			ThemeOn = false;
	}

	public void PlayAudioUSA(int tournamentId) { AudioUSA = WeatherManager.IsUSA(tournamentId); }
	public void StopAudioUSA() { AudioUSA = false; }

	public void AllSndRemove()
	{
		ThemeOn = false;
		AudioUSA = false;
	}

	public void PlayTap() { }
	public void PlayBallShootUp() { }
	public void PlayBallShootDown() { }
	public void PlayBallShootCourt() { }
	public void PlayMoanMan() { }
	public void PlayShout() { }
	public void PlayReferee() { }
	public void PlayDisappointment() { }
	public void PlayAplause(int type) { }
	public void PlayVoiceOpening(int season) { }
	public void PlayVoicePositive(int season) { }
	public void PlayVoiceNeutral(int season) { }
	public void PlayVoiceNegative(int season) { }
	public void PlayVoiceEnding(int season) { }
}
