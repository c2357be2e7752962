/*
 * Each button moves one look index to the neighbouring unlocked id through next, and Random draws
 * all three uniformly from the unlocked ids. Every change ends in RefreshAll, which writes the
 * three indices into TxtLook. Changes go straight into the shared SaveData in memory.
 */
using UnityEngine;

/// <summary>
/// The player's look in the main menu. The only writer of SkinIndex, ShirtIndex and ShortsIndex; MenuMain.Close saves.
/// </summary>
public class PlayerPreview : MonoBehaviourSingleton<PlayerPreview>
{
	public UILabel TxtLook;

	public void Skin(bool left)
	{
		PersistenceData.Instance.SaveData.SkinIndex = next(PersistenceData.Instance.SaveData.SkinIndex, left);
		RefreshAll();
	}

	public void TShirt(bool left)
	{
		PersistenceData.Instance.SaveData.ShirtIndex = next(PersistenceData.Instance.SaveData.ShirtIndex, left);
		RefreshAll();
	}

	public void Shorts(bool left)
	{
		PersistenceData.Instance.SaveData.ShortsIndex = next(PersistenceData.Instance.SaveData.ShortsIndex, left);
		RefreshAll();
	}

	public void Random()
	{
		SaveData data = PersistenceData.Instance.SaveData;
		data.SkinIndex = randomUnlocked();
		data.ShirtIndex = randomUnlocked();
		data.ShortsIndex = randomUnlocked();
		RefreshAll();
	}

	public void RefreshAll()
	{
		SaveData data = PersistenceData.Instance.SaveData;
		TxtLook.text = data.SkinIndex + " " + data.ShirtIndex + " " + data.ShortsIndex;
	}

	/// <summary>
	/// The previous (left) or next unlocked character id, wrapping around.
	/// </summary>
	private int next(int id, bool left)
	{
		int count = PersistenceData.Instance.SaveData.GetAllCharacters();
		for (int i = 1; i <= count; i++)
		{
			// The double modulo keeps negative values in range; with 88 ids, id 0 going left gives
			// ((-1 % 88) + 88) % 88 = 87.
			int c = ((left ? id - i : id + i) % count + count) % count;
			if (PersistenceData.Instance.SaveData.IsUnlocked(c))
				return c;
		}
		// The last pass (i = count) tests id itself, so with only one unlocked id the choice stays
		// where it is.
		return id;
	}

	private int randomUnlocked()
	{
		SaveData data = PersistenceData.Instance.SaveData;
		int count = data.GetAllCharacters();
		int n = 0;
		for (int i = 0; i < count; i++)
			if (data.IsUnlocked(i))
				n++;
		// Integer Range excludes the max, so pick is 0..n-1, and the loop below counts down to the
		// pick-th unlocked id.
		int pick = UnityEngine.Random.Range(0, n);
		for (int i = 0; i < count; i++)
		{
			if (data.IsUnlocked(i) && pick-- == 0)
				return i;
		}
		// Reached only when no id is unlocked; then n is 0, Range gives 0, and the loop finds
		// nothing.
		return 0;
	}
}
