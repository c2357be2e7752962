/*
 * The whole persisted game state as one serializable object. Fix runs after both construction and
 * deserialization, so other code can rely on non-null lists and sub-objects and on SkinTab holding
 * at least 88 entries, where 1 marks an unlocked character id. The unlock and purchase methods
 * call PersistenceData.Instance.Save, so their changes reach the file at once.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

[Serializable]
public class SaveData
{
	/// <summary>
	/// Character ids given as multiplayer prizes; GetFreeMulti lists those still locked.
	/// </summary>
	private static readonly int[] MultiPrizes = { 73, 74, 75, 76, 77 };

	public bool Terms;
	public int RateUs;
	public int RateUsSessions;
	public int UserRateusPlays;
	public int UserHotOfferPlays;
	public int UserRateusShown;
	public int EndlessScore;
	public string Name;
	public int SkinIndex;
	public int ShirtIndex;
	public int ShortsIndex;
	public int[] SkinTab;
	public List<string> PurchasedHash;
	public bool Ads;
	public bool TutorialDone;
	public bool TipChallenge;
	public bool TipMultiplayer;
	public bool multiUnlockInvite;
	public bool NotifyFBChallenge;
	public bool WP_Fog;
	public bool WP_Rain;
	public bool WP_Storm;
	public int PerfectAll;
	public int PerfectAllStorm;
	public int PlayMTournament;
	public int PlayMRanked;
	public int PlayMultiTour;
	public int PlayMultiFriendly;
	public int WinMultiTour;
	public AdsCounter AdsCounter;
	public ChallengeData ChallengeData;
	public TournamentsData TournamentsData;

	public SaveData()
	{
		Fix();
	}

	/// <summary>
	/// DataContractSerializer does not run constructors, so Fix has to run again here for a loaded
	/// save.
	/// </summary>
	[OnDeserialized]
	private void Loaded(StreamingContext c)
	{
		Fix();
	}

	// Fills what a fresh install or an older, shorter save lacks; ids 0-7 are always unlocked.
	private void Fix()
	{
		if (SkinTab == null)
		{
			SkinTab = new int[0];
		}
		// Shorter tables are padded with zeros (locked); longer ones are kept as they are.
		if (SkinTab.Length < 88)
		{
			Array.Resize(ref SkinTab, 88);
		}
		for (int i = 0; i < 8; i++)
		{
			SkinTab[i] = 1;
		}
		if (Name == null)
		{
			Name = "Player";
		}
		if (PurchasedHash == null)
		{
			PurchasedHash = new List<string>();
		}
		if (AdsCounter == null)
		{
			AdsCounter = new AdsCounter();
		}
		if (ChallengeData == null)
		{
			ChallengeData = new ChallengeData();
		}
		if (TournamentsData == null)
		{
			TournamentsData = new TournamentsData();
		}
	}

	public bool IsUnlocked(int id)
	{
		// Negative ids and ids past the table count as locked instead of throwing.
		return id >= 0 && id < SkinTab.Length && SkinTab[id] == 1;
	}

	public void UnlockCharacter(int id, bool earned, bool restored)
	{
		if (id < 0 || IsUnlocked(id))
		{
			return;
		}
		// Ids past the table grow it to id + 1; e.g. id 90 on an 88-entry table makes it 91 long.
		if (id >= SkinTab.Length)
		{
			Array.Resize(ref SkinTab, id + 1);
		}
		SkinTab[id] = 1;
		PersistenceData.Instance.Save();
	}

	public void UnlockAds(bool restored)
	{
		Ads = true;
		// Also unlocks character 19, which relies on Fix having sized SkinTab to at least 88.
		SkinTab[19] = 1;
		PersistenceData.Instance.Save();
	}

	public bool AreAdsUnlocked()
	{
		return Ads;
	}

	public void RegisterIAP(string productId)
	{
		if (!PurchasedHash.Contains(productId))
		{
			PurchasedHash.Add(productId);
		}
		// Saves even when the product was already recorded.
		PersistenceData.Instance.Save();
	}

	public List<int> GetLockCostume()
	{
		List<int> locked = new List<int>();
		for (int i = 0; i < SkinTab.Length; i++)
		{
			// Only a value of exactly 0 counts as locked here, while IsUnlocked needs exactly 1.
			if (SkinTab[i] == 0)
			{
				locked.Add(i);
			}
		}
		return locked;
	}

	public List<int> GetFreeMulti()
	{
		List<int> free = new List<int>();
		foreach (int id in MultiPrizes)
		{
			if (!IsUnlocked(id))
			{
				free.Add(id);
			}
		}
		return free;
	}

	public int GetAllCharacters()
	{
		// This is the table length, so at least 88 once Fix has run.
		return SkinTab.Length;
	}
}
