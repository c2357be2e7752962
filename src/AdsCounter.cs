/*
 * Tallies watched ads per day of the year in a 366-slot table, zeroing it on the first save in a
 * new year, and sums the last seven days, stopping at day one.
 */
using System;

[Serializable]
public class AdsCounter {

	int[] adDaysTab = new int[366];


	int year = System.DateTime.Now.Year;

	public AdsCounter() {

	}

	public void SaveWatchedAd() {
		if (year != System.DateTime.Now.Year) {
			for (int a = 0; a < adDaysTab.Length; a++) {
				adDaysTab[a] = 0;
			}
		}

		year = System.DateTime.Now.Year;
		adDaysTab[System.DateTime.Now.DayOfYear - 1]++;
	}

	public int GetLast7Days() {
		int sum = 0;
		for (int a = System.DateTime.Now.DayOfYear - 1; a > System.DateTime.Now.DayOfYear - 8; a--) {
			if (a < 0) break;
			sum += adDaysTab[a];
		}

		return sum;
	}

}
