/*
 * Loads, saves and ranks player scores in a binary file named "data.dat" under FileManager's
 * platform path. SortScores orders the list in place by time, then by coins, then by deaths.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerDataManager : MonoBehaviour
{

		[System.Serializable]
		public class PlayerScore
		{	
				public string name;
				public string time;
				public int coins;
				public int deaths;
		}
	
		public static List<PlayerScore> ReadScores ()
		{
				List<PlayerScore> plScores = null;
				string path = getPath ();
		
				// ReadScores returns null, not an empty list, when the file does not exist.
				if (FileManager.IsFileExists (path)) {
						plScores = FileManager.ReadFromBinaryFile (path);
				} 
				return plScores;
		}
	
		public static void WriteScores (List<PlayerScore> scores)
		{
				string path = getPath ();
				FileManager.WriteToBinaryFile (path, scores);
		}
	
		public static List<PlayerDataManager.PlayerScore> SortScores (List<PlayerDataManager.PlayerScore> scores)
		{
				if (scores == null) {
						return null;
				}
		
				// Sorts the given list in place and returns the same list.
				scores.Sort(compare);
				return scores;
		}
	
		/// <summary>
		/// A smaller time string sorts first. For equal times, more coins come first, then fewer
		/// deaths. For example, two "01:20" entries with 5 and 3 coins put the 5-coin entry first.
		/// </summary>
		static System.Comparison<PlayerScore> compare = delegate(PlayerScore x, PlayerScore y) { 
				if (x.time.CompareTo (y.time) < 0) {
						return -1;
				} else if (x.time.CompareTo (y.time) == 0) {
						if (x.coins < y.coins) {
								return 1;
						} else if (x.coins > y.coins) {
								return -1;
						} else if (x.deaths < y.deaths) {
								return -1;
						} else if (x.deaths == y.deaths) {
								return 0;
						}
						return 1;
				} else {
			return 1;
				}

		};

		private static string getPath ()
		{
				string dataFileName = "data.dat";
				return FileManager.getPlatformPath () + "/" + dataFileName;
		}
}
