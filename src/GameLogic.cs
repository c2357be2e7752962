using UnityEngine;

/// <summary>
/// Starts matches and keeps the court and crowd looks (no effects).
/// </summary>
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

	[HideInInspector]
	public int IdField, IdBg, IdTribune;
	[HideInInspector]
	public bool PeopleHappy, Flash;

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
		IdField = t.IdField;
		IdBg = t.IdBg;
		IdTribune = t.IdTribune;
	}

	public void PrepareFieldEviroMulti(Tournament t)
	{
		PrepareFieldEviro(t);
		MonoBehaviourSingleton<MindBeh>.Instance.FieldMan.Clean();
	}

	public void ResetPeople() { PeopleHappy = false; }
	public void HappyPeople() { PeopleHappy = true; }
	public void CleanTribune() { PeopleHappy = false; Flash = false; }
	public void FlashActive(bool active) { Flash = active; }
}
