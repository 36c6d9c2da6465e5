/*
 * Stores and loads PlayerDataManager scores in a binary file. WriteToBinaryFile puts an Int32
 * count first, then for each score two length-prefixed strings (name, time) and two Int32s (coins,
 * deaths), and ReadFromBinaryFile must read them in that same order. A null name or time is
 * written as empty text, so it reads back as "" rather than null.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class FileManager {

    public static string getPlatformPath() {
        return Application.persistentDataPath;
    }

    public static bool IsFileExists(string path) {
        return File.Exists(path);
    }

    // The scores as a binary file: their count, then each score's name, time, coins and deaths.
    public static void WriteToBinaryFile(string path, List<PlayerDataManager.PlayerScore> scores) {
        // File.Create replaces any file already at the path.
        using (BinaryWriter writer = new BinaryWriter(File.Create(path))) {
            writer.Write(scores.Count);
            foreach (PlayerDataManager.PlayerScore score in scores) {
                writer.Write(score.name ?? string.Empty);
                writer.Write(score.time ?? string.Empty);
                writer.Write(score.coins);
                writer.Write(score.deaths);
            }
        }
    }

    public static List<PlayerDataManager.PlayerScore> ReadFromBinaryFile(string path) {
        List<PlayerDataManager.PlayerScore> scores = new List<PlayerDataManager.PlayerScore>();
        using (BinaryReader reader = new BinaryReader(File.OpenRead(path))) {
            // A count of zero or less gives an empty list. A file shorter than its count makes the
            // reader throw EndOfStreamException.
            for (int count = reader.ReadInt32(); count > 0; count--) {
                PlayerDataManager.PlayerScore score = new PlayerDataManager.PlayerScore();
                score.name = reader.ReadString();
                score.time = reader.ReadString();
                score.coins = reader.ReadInt32();
                score.deaths = reader.ReadInt32();
                scores.Add(score);
            }
        }
        return scores;
    }
}
