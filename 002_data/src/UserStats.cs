/*
 * Serializable usage counters used by UserActionLogger: app and device details, app starts overall
 * and per language, total active time in days, and puzzle start, restart and completion totals.
 * Each named poem has a PoemStats holding one PoemInOneLanguageStats for Dutch, German and
 * English. PoemStatsUtils offers a comparer that orders PoemStats by how often they were played.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class UserStats
{
    public string VERSION = "001";

    public string appIdentifier = string.Empty;
    public string appVersion = string.Empty;
    
    public string deviceIdentifier = string.Empty;
    public string deviceModel = string.Empty;
    public string deviceType = string.Empty;
    public string operatingSystem = string.Empty;
    public int processorCount = 0;
    public int processorFrequency = 0;
    public bool osIsAndroid = false;
    public bool osIsIOS = false;

    public int appStartCount = 0;
    public int appStartCountDutch = 0;
    public int appStartCountGerman = 0;
    public int appStartCountEnglish = 0;
    public double totalActiveDays = 0;
    public int totalPuzzlesStarted = 0;
    public int totalPuzzlesRestarted = 0;
    public int totalPuzzlesCompleted = 0;

    /// <summary>
    /// One PoemStats field per poem, each starting with all counts at zero.
    /// </summary>
    public PoemStats introGame = new PoemStats();
    public PoemStats campert_nacht = new PoemStats();
    public PoemStats campert_jeugd = new PoemStats();
    public PoemStats campert_vergeefs = new PoemStats();
    public PoemStats hirsch_dichter = new PoemStats();
    public PoemStats hirsch_geleden = new PoemStats();
    public PoemStats hirsch_oostwest = new PoemStats();
    public PoemStats lasters_kuip= new PoemStats();
    public PoemStats lasters_plan = new PoemStats();
    public PoemStats lasters_zwem = new PoemStats();
    public PoemStats vanhee_reeen= new PoemStats();
    public PoemStats vanhee_zomerochtend= new PoemStats();
    public PoemStats vanhee_buitenland = new PoemStats();
}

[System.Serializable]
public class PoemStats
{
    public PoemInOneLanguageStats dutchStats = new PoemInOneLanguageStats();
    public PoemInOneLanguageStats germanStats = new PoemInOneLanguageStats();
    public PoemInOneLanguageStats englishStats = new PoemInOneLanguageStats();

    /// <summary>
    /// The stats of the language the game runs in.
    /// </summary>
    public PoemInOneLanguageStats GetPoemInOneLanguageStats()
    {
        // Any language other than German or English, Dutch included, uses the Dutch bucket.
        switch (LanguageManager.CurrentLanguage)
        {
            case Language.German:
                return this.germanStats;
            case Language.English:
                return this.englishStats;
            default:
                return this.dutchStats;
        }
    }

    /// <summary>
    /// Returns four lines: the first sums each count over all three languages under "All
    /// languages", and the next three give Dutch, German and English in turn.
    /// </summary>
    public string[] ToStrings()
    {
        return new string[]
        {
            string.Format("{0}:\tstartCount={1}\trestartCount={2}\tcompletedCount={3}", "All languages", this.dutchStats.startCount+this.germanStats.startCount+this.englishStats.startCount, this.dutchStats.restartCount+germanStats.restartCount+englishStats.restartCount, this.dutchStats.completedCount+germanStats.completedCount+englishStats.completedCount),
            string.Format("{0}:\tstartCount={1}\trestartCount={2}\tcompletedCount={3}", Language.Dutch, this.dutchStats.startCount, this.dutchStats.restartCount, this.dutchStats.completedCount),
            string.Format("{0}:\tstartCount={1}\trestartCount={2}\tcompletedCount={3}", Language.German, this.germanStats.startCount, this.germanStats.restartCount, this.germanStats.completedCount),
            string.Format("{0}:\tstartCount={1}\trestartCount={2}\tcompletedCount={3}", Language.English, this.englishStats.startCount, this.englishStats.restartCount, this.englishStats.completedCount)
        };
    }
}

[System.Serializable]
public class PoemInOneLanguageStats
{
    public int startCount = 0;
    public int restartCount = 0;
    public int completedCount=0;
}

public static class PoemStatsUtils
{
    /// <summary>
    /// Orders PoemStats by descending activity. Each side scores (starts + restarts) * 10000 +
    /// completions, all summed over the three languages, and the result is sum1 - sum0, so the
    /// larger score sorts first. For example, 2 starts, 1 restart and 3 completions score 30003,
    /// while 1 start and 5 completions score 10005; 10005 - 30003 is negative, so the first sorts
    /// ahead.
    /// </summary>
    public class SortByStartPlusRestartCountThenCompletedCount : System.Collections.IComparer
    {
        int System.Collections.IComparer.Compare(object obj0, object obj1)
        {
            PoemStats obj0as = obj0 as PoemStats;
            PoemStats obj1as = obj1 as PoemStats;
            int count0 = obj0as.dutchStats.startCount + obj0as.germanStats.startCount + obj0as.englishStats.startCount;
            int restart0 = obj0as.dutchStats.restartCount + obj0as.germanStats.restartCount + obj0as.englishStats.restartCount;

            int completed0 = obj0as.dutchStats.completedCount + obj0as.germanStats.completedCount + obj0as.englishStats.completedCount;


            int count1 = obj1as.dutchStats.startCount + obj1as.germanStats.startCount + obj1as.englishStats.startCount;
            int restart1 = obj1as.dutchStats.restartCount + obj1as.germanStats.restartCount + obj1as.englishStats.restartCount;

            int completed1 = obj1as.dutchStats.completedCount + obj1as.germanStats.completedCount + obj1as.englishStats.completedCount;


            int sum0 = (count0 + restart0) * 10000 + completed0;
            int sum1 = (count1 + restart1) * 10000 + completed1;

            return (sum1 - sum0);
        }
    }
}
