/*
 * Audio interface whose methods all have empty bodies. Every call, such as the PlayTap menus make
 * before switching screens, plays nothing and changes no state. THEME_TYPE names the two themes,
 * MENU and GAMEPLAY, passed to PlayTheme and ThemeSilence.
 */
using UnityEngine;

// Silent.
public class SndManager : MonoBehaviour
{
	public enum THEME_TYPE
	{
		MENU,
		GAMEPLAY
	}

	public void StartManually() { }
	public void PlayTheme(THEME_TYPE type) { }
	public void ThemeSilence(THEME_TYPE type) { }
	public void PlayAudioUSA(int tournamentId) { }
	public void StopAudioUSA() { }
	public void AllSndRemove() { }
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
