/*
 * Serializable state of one tournament. PlayerArr holds the opponent ids in order, with an index
 * to the current opponent and a checkpoint index restored after a loss. Status is -1 when locked,
 * and WonMatch sets it to 1 after the last opponent. Other methods reset the tournament for
 * endless or multiplayer play and adjust the checkpoint and the win balance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Tournament
{
	public enum T_TYPE
	{
		INVALID,
		PVP,
		ENDLESS,
		MACHINE,
		MULTI
	}

	public int Id;

	public int IdCup;

	public string Name;

	public string NameID;

	public int Status;
	public const int T_LOCKED = -1;

	public int IdPrize;

	public bool TakePrize;

	public T_TYPE Type;

	public int IdField;

	public int IdBg;

	public int IdTribune;

	public int CurrPlayerNum;

	public int SavePlayerNum;

	public List<int> PlayerArr = new List<int>();

	public float SpdUp;

	public float SpdLimit;

	public int Balance;

	public Tournament()
	{
	}

	public Tournament(int id, int idCup, string name, string nameid, int status, int idPrize, int idField, int idBg, int idTribune, T_TYPE type)
	{
		Id = id;
		IdCup = idCup;
		Name = name;
		NameID = nameid;
		Status = status;
		IdPrize = idPrize;
		IdField = idField;
		IdTribune = idTribune;
		IdBg = idBg;
		Type = type;
		// Tournament 5000 starts with its checkpoint at -1, which ResetByLoseMulti maps back to
		// index 0.
		if (id == 5000 && SavePlayerNum == 0)
		{
			SavePlayerNum = -1;
		}
	}

	public int GetPlayerId()
	{
		return PlayerArr[CurrPlayerNum];
	}

	public bool WonMatch()
	{
		CurrPlayerNum++;
		if (CurrPlayerNum >= PlayerArr.Count)
		{
			SavePlayerNum = 0;
			CurrPlayerNum = 0;
			Status = 1;
			return true;
		}
		return false;
	}

	public void ResetByLose()
	{
		CurrPlayerNum = SavePlayerNum;
	}

	public void ResetByLoseMulti()
	{
		// The multiplayer checkpoint is stored one lower (see SaveByAdMulti), so adding 1 restores
		// it, with the result clamped at 0.
		CurrPlayerNum = SavePlayerNum + 1;
		if (CurrPlayerNum < 0)
		{
			CurrPlayerNum = 0;
		}
	}

	public void SaveByAd()
	{
		SavePlayerNum = CurrPlayerNum;
	}

	public void SaveByAdMulti()
	{
		SavePlayerNum = CurrPlayerNum - 1;
	}

	public float GetValidity()
	{
		// Progress fraction with ±0.1 of jitter: opponent index 2 of 5 gives 0.6, then a random
		// value between 0.5 and 0.7.
		float validity = (float)(CurrPlayerNum + 1) / PlayerArr.Count;
		validity = UnityEngine.Random.Range(validity - 0.1f, validity + 0.1f);
		return validity;
	}

	public void MakeEndless()
	{
		Status = 0;
		CurrPlayerNum = 0;
		SavePlayerNum = 0;
		// Field and tribune share one random id from 0 to 10, and the background is 0 to 2.
		IdField = (IdTribune = UnityEngine.Random.Range(0, 11));
		IdBg = UnityEngine.Random.Range(0, 3);
	}

	public override string ToString()
	{
		return string.Format("[Tournament] " + Name, new object[0]);
	}

	public void ChangeMachines()
	{
		for (int i = 0; i < PlayerArr.Count; i++)
		{
			MonoBehaviourSingleton<TournamentLogic>.Instance.Machines[PlayerArr[i]].ChangeShots();
		}
	}

	public void ForceUnLocked()
	{
		Status = 1;
		PersistenceData.Instance.SaveData.SkinTab[IdPrize] = 1;
	}

	public void ForceHalfUnLocked()
	{
		Status = 0;
	}

	public bool CanShowSaveDialog()
	{
		// True only when the current index is at least two past the checkpoint and RefreshBalance
		// has counted more wins than losses.
		return CurrPlayerNum > SavePlayerNum + 1 && Balance > 0;
	}

	public void RefreshBalance(bool won)
	{
		if (won)
		{
			Balance++;
		}
		else
		{
			Balance--;
		}
	}

	public void MakeMulti(int bg, int field, bool resetProgress = false)
	{
		Status = 0;
		if (resetProgress)
		{
			CurrPlayerNum = 0;
			SavePlayerNum = -1;
		}
		TakePrize = false;
		IdField = (IdTribune = field);
		IdBg = bg;
		List<int> freeMulti = PersistenceData.Instance.SaveData.GetFreeMulti();
		// When no free multiplayer prize is left, a fixed prize id is used; otherwise a random
		// free one is picked.
		if (freeMulti.Count == 0)
		{
			IdPrize = 78;
		}
		else
		{
			IdPrize = freeMulti[UnityEngine.Random.Range(0, freeMulti.Count)];
		}
	}
}
