/*
 * Holds the match type and hands tournaments to MindBeh. Multiplayer starts the tournament data's
 * T_Multi.
 */
using UnityEngine;

// Starts matches; the court and crowd looks are not drawn here.
public class GameLogic : MonoBehaviour
{
	public enum GAME_TYPE
	{
		G_INVALID,
		G_PVP,
		G_ENDLESS,
		G_MACHINE,
		G_MULTI
	}

	[HideInInspector]
	public GAME_TYPE Type = GAME_TYPE.G_INVALID;
	[HideInInspector]
	public bool PlaySelf;

	public void StartTournament(Tournament t)
	{
		MonoBehaviourSingleton<MindBeh>.Instance.StartTournament(this, t);
	}

	public void StartTournamentMulti()
	{
		StartTournament(MonoBehaviourSingleton<TournamentLogic>.Instance.Data.T_Multi);
	}

	public void PrepareFieldEviro(Tournament t)
	{
	}

	public void PrepareFieldEviroMulti(Tournament t)
	{
		// The multiplayer variant clears the field manager; the single-player variant does
		// nothing.
		MonoBehaviourSingleton<MindBeh>.Instance.FieldMan.Clean();
	}

	public void ResetPeople() { }
	public void HappyPeople() { }
	public void CleanTribune() { }
	public void FlashActive(bool active) { }
}
