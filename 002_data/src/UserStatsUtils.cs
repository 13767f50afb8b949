/*
 * Loads, saves and formats per-user statistics. LoadFromDisk reads a JSON file. When the file is
 * missing or reads as null, it creates new stats and writes them out at once through SaveToDisk.
 * Each save writes the same data twice: as pretty-printed JSON, and as a plain-text report built
 * by ToStrings. GetPoemInOneLanguageStats maps a poem ID string to the field of UserStats that
 * holds that poem's stats.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class UserStatsUtils 
{
    public static UserStats LoadFromDisk(string jsonFilename, string textFilename)
    {
        IOUtils.EnsureParentDirectory(jsonFilename);

        UserStats stats = null;
        // A missing file leaves stats null, which leads to the fresh object below.
        if (File.Exists(jsonFilename))
        {
            using (StreamReader reader = new StreamReader(jsonFilename, Encoding.UTF8))
            {
                string tmpString = reader.ReadToEnd();
                stats = JsonUtility.FromJson<UserStats>(tmpString);
            }
        }

        // if no existing stats were found, create a new object ....
        if (stats == null)
        {
            stats = new UserStats();
            // Saved right away, so both files exist after the first load.
            SaveToDisk(stats, jsonFilename, textFilename);
        }

        return stats;
    }





    static private Dictionary<String, int> IDMap;

    public static PoemInOneLanguageStats GetPoemInOneLanguageStats(UserStats userStats, string poemID)
    {
        
        // Each case must name a poem field of UserStats. A new poem needs a case here as well as
        // entries in both arrays in ToStrings.
        switch(poemID)
        {
            case "introGame":
                return userStats.introGame.GetPoemInOneLanguageStats();
                
            case "campert_nacht":
                return userStats.campert_nacht.GetPoemInOneLanguageStats();
                
            case "campert_jeugd":
                return userStats.campert_jeugd.GetPoemInOneLanguageStats();
                
            case "campert_vergeefs":
                return userStats.campert_vergeefs.GetPoemInOneLanguageStats();
                
            case "hirsch_dichter":
                return userStats.hirsch_dichter.GetPoemInOneLanguageStats();
                
            case "hirsch_geleden":
                return userStats.hirsch_geleden.GetPoemInOneLanguageStats();
                
            case "hirsch_oostwest":
                return userStats.hirsch_oostwest.GetPoemInOneLanguageStats();
                
            case "lasters_kuip":
                return userStats.lasters_kuip.GetPoemInOneLanguageStats();
                
            case "lasters_plan":
                return userStats.lasters_plan.GetPoemInOneLanguageStats();
                
            case "lasters_zwem":
                return userStats.lasters_zwem.GetPoemInOneLanguageStats();
                
            case "vanhee_reeen":
                return userStats.vanhee_reeen.GetPoemInOneLanguageStats();
                
            case "vanhee_buitenland":
                return userStats.vanhee_buitenland.GetPoemInOneLanguageStats();
                
            case "vanhee_zomerochtend":
                return userStats.vanhee_zomerochtend.GetPoemInOneLanguageStats();
                
                
            // Unknown IDs are logged and give null, so callers must check the result.
            default:
                Debug.LogError("Can't retrieve PoemInOneLanguageStats for " + Language.Dutch + "/" + poemID);
                return null;
        }

    }

   


    public static void SaveToDisk(UserStats userStats, string jsonFilename, string textFilename)
    {
        IOUtils.EnsureParentDirectory(jsonFilename);
        IOUtils.EnsureParentDirectory(textFilename);
        
        // The second argument turns on indented output, which keeps the file readable.
        string myJsonString = JsonUtility.ToJson(userStats, true);
        // Passing false overwrites any earlier file instead of appending to it.
        using (StreamWriter writer = new StreamWriter(jsonFilename, false, Encoding.UTF8))
        {
            writer.WriteLine(myJsonString);
        }

        string[] lines = ToStrings(userStats);
        using (StreamWriter writer = new StreamWriter(textFilename, false, Encoding.UTF8))
        {
            // Only IO errors while writing lines are caught and logged. Errors from the JSON write
            // or from opening either file reach the caller.
            try
            {
                foreach (string line in lines)
                {
                    writer.WriteLine(line);
                }
            }
            catch (System.IO.IOException e)
            {
                UserActionLogger.Instance.LogException("Failed to write line of UserActionStats. Reason: " + e.ToString());
            }
        }
    }

    /// <summary>
    /// Builds the report as three sections, device, app and poems, with one blank line between
    /// sections.
    /// </summary>
    public static string[] ToStrings(UserStats stats)
    {
        string[] deviceLines = new string[]
        {
            string.Format("appIdentifier: \t{0}", stats.appIdentifier),
            string.Format("appVersion: \t{0}", stats.appVersion),
            string.Format("deviceIdentifier: \t{0}", stats.deviceIdentifier),
            string.Format("deviceModel/deviceType/operatingSystem: \t{0}\t{1}\t{2}", stats.deviceModel, stats.deviceType, stats.operatingSystem),
            string.Format("compiled for: \t{0}", stats.osIsAndroid ? "Android" : (stats.osIsIOS ? "iOS" : "-undefined-")),
            string.Format("{0} Processor(s) at {1} MHz", stats.processorCount, stats.processorFrequency)
        };

        string[] appLines = new string[]
        {
            string.Format("appStartCount (NL/DE/EN): \t{0} ({1}/{2}/{3})", stats.appStartCount, stats.appStartCountDutch, stats.appStartCountGerman, stats.appStartCountEnglish),
            string.Format("totalActiveDays: \t{0:##.0000}, ({1})", stats.totalActiveDays, UserActionLogger.CreateDurationString(stats.totalActiveDays)),
            string.Format("totalPuzzlesStarted: \t{0}", stats.totalPuzzlesStarted),
            string.Format("totalPuzzlesRestarted: \t{0}", stats.totalPuzzlesRestarted),
            string.Format("totalPuzzlesCompleted: \t{0}", stats.totalPuzzlesCompleted)
        };

        // Must stay in the same order as poemStats below, because an index into one is used to
        // read the other.
        string[] poemIDs = new string[]
        {
            "campert_jeugd",
            "campert_nacht",
            "campert_vergeefs",
            "hirsch_dichter",
            "hirsch_geleden",
            "hirsch_oostwest",
            "lasters_kuip",
            "lasters_plan",
            "lasters_zwem",
            "vanhee_buitenland",
            "vanhee_reeen",
            "vanhee_zomerochtend",
            "introGame"
        };

     
        PoemStats[] poemStats = new PoemStats[]
        {
            stats.campert_jeugd,
            stats.campert_nacht,
            stats.campert_vergeefs,
            stats.hirsch_dichter,
            stats.hirsch_geleden,
            stats.hirsch_oostwest,
            stats.lasters_kuip,
            stats.lasters_plan,
            stats.lasters_zwem,
            stats.vanhee_buitenland,
            stats.vanhee_reeen,
            stats.vanhee_zomerochtend,
            stats.introGame
        };

        // Create a copy with the poemStats in sorted order, so we can saved the poem texts in the same order as well.
        PoemStats[] sortedPoemStats = new PoemStats[poemStats.Length];
        Array.Copy(poemStats, sortedPoemStats, poemStats.Length);
        Array.Sort(sortedPoemStats, new PoemStatsUtils.SortByStartPlusRestartCountThenCompletedCount());
        // Maps each sorted position back to its original index, so each ID stays paired with its
        // stats. If the comparer puts introGame first, sortedIndexes[0] is 12 and "introGame:" is
        // written first.
        int[] sortedIndexes = new int[poemStats.Length];
        for (int i = 0; i < poemStats.Length; ++i)
        {
            sortedIndexes[i] = Array.IndexOf(poemStats, sortedPoemStats[i]);
        }

        List<string> poemsToStringList = new List<string>();
        for (int i = 0; i < poemIDs.Length; ++i)
        {
            int poemIdx = sortedIndexes[i];
            poemsToStringList.Add(poemIDs[poemIdx] + ":");
            // Each poem block is its ID followed by the lines that poem's stats produce.
            poemsToStringList.AddRange(poemStats[poemIdx].ToStrings());

            // Blank separators go between poem blocks only, so the report doesn't end with an
            // empty line.
            if (i < poemIDs.Length - 1)
            {
                poemsToStringList.Add(string.Empty);
            }
        }


        List<string> lines = new List<string>();
        lines.AddRange(deviceLines);
        lines.Add(string.Empty);
        lines.AddRange(appLines);
        lines.Add(string.Empty);
        lines.AddRange(poemsToStringList);

        return lines.ToArray();
    }
}
