/*
 * Records usage. The first instance to awake loads the persisted UserStats from files under
 * persistentDataPath/logsFolder, refreshes its device fields, saves, and writes a STARTED line to
 * the activity log. Unity's pause, resume and quit callbacks add each stretch of active time both
 * to this run's activeDays and to the persisted totalActiveDays, and append a timestamped line.
 * The Stats_ methods increment app and per-poem counters and save to disk after every change.
 */
using System;
using UnityEngine;

public class UserActionLogger : MonoBehaviour
{
    private static readonly string APP_ACTIVITY_STARTED = "STARTED \t";
    private static readonly string APP_ACTIVITY_RESUMED = "RESUMED \t";
    private static readonly string APP_ACTIVITY_PAUSED = "PAUSED  \t";
    private static readonly string APP_ACTIVITY_ENDED = "ENDED   \t";
    private static readonly string ACTIVE_TIME_SINCE_START_EQUALS = "\tactiveTimeSinceStart=";
    private static readonly string ACTIVE_TIME_SINCE_RESUME_EQUALS = "\tactiveTimeSinceResume=";
    private static readonly string TOTAL_ACTIVE_TIME = "\ttotalActiveTime=";
    private static readonly string PAUSE_TIME_EQUALS = "pauseTime=";
    /// <summary>
    /// Marks a time field as not yet set; the handlers test for it with ToBinary() != 0L.
    /// </summary>
    private static DateTime TIME_NULL = DateTime.FromBinary(0L);


    private string LOGGING_USER_STATS_JSON_FILE;
    private string LOGGING_USER_STATS_LOG_FILE;
    private string LOGGING_APP_ACTIVITY_LOG_FILE;
    private string LOGGING_APP_EXCEPTIONS_LOG_FILE;


    public string logsFolder = "logs";
    public string userStatsJsonFile = "UserStats.json";
    public string userStatsLogFile = "UserStats.log";
    public string appActivityLogFile = "AppActivity.log";
    public string exceptionsLogFile = "Exceptions.log";
    
    private UserStats userStats;
    
    public static UserActionLogger Instance { get; private set; }

    /// <summary>
    /// Per-run timestamps: timeAtResume stays at TIME_NULL until the first resume. activeDays sums
    /// active time for this run only, unlike the persisted totalActiveDays.
    /// </summary>
    DateTime timeAtStart = TIME_NULL;
    DateTime timeAtPause = TIME_NULL;
    DateTime timeAtResume = TIME_NULL;
    DateTime timeAtEnd   = TIME_NULL;
    double activeDays = 0;

    void Awake()
    {
        LOGGING_USER_STATS_JSON_FILE = string.Format("{0}/{1}/{2}",
            Application.persistentDataPath, logsFolder, userStatsJsonFile);

        LOGGING_USER_STATS_LOG_FILE = string.Format("{0}/{1}/{2}",
            Application.persistentDataPath, logsFolder, userStatsLogFile);

        LOGGING_APP_ACTIVITY_LOG_FILE = string.Format("{0}/{1}/{2}",
            Application.persistentDataPath, logsFolder, appActivityLogFile);

        LOGGING_APP_EXCEPTIONS_LOG_FILE = string.Format("{0}/{1}/{2}",
            Application.persistentDataPath, logsFolder, exceptionsLogFile);


        // Only the first instance becomes Instance, loads the stats and logs the start. A later
        // instance only builds its paths, and its Start skips the app-start count.
        if (UserActionLogger.Instance == null)
        {
            UserActionLogger.Instance = this;

            // All four paths share the logsFolder directory, so it is ensured once through the
            // activity log path.
            IOUtils.EnsureParentDirectory(LOGGING_APP_ACTIVITY_LOG_FILE);

            this.userStats =
                UserStatsUtils.LoadFromDisk(LOGGING_USER_STATS_JSON_FILE, LOGGING_USER_STATS_LOG_FILE);

            // refresh app version and device identifier Settings
            this.userStats.appVersion = Application.version;
            this.userStats.deviceIdentifier = SystemInfo.deviceUniqueIdentifier;
            this.userStats.deviceModel = SystemInfo.deviceModel;
            this.userStats.deviceType = SystemInfo.deviceType.ToString();
            this.userStats.operatingSystem = SystemInfo.operatingSystem;
            this.userStats.processorCount = SystemInfo.processorCount;
            this.userStats.processorFrequency = SystemInfo.processorFrequency;
            // Saved right away, so the refreshed device details reach disk even if nothing else
            // changes this run.
            SaveUserStatsToDisk();

            // Log the user stats to the console
            string[] statsLines = UserStatsUtils.ToStrings(userStats);
            string strStatsLines = string.Empty;
            foreach (string line in statsLines)
            {
                strStatsLines += line + "\n";
            }
            UnityEngine.Debug.Log("UserActionsStats.log:\n" + strStatsLines);

            Log_AppActivity_UserActionStats_Start();
        }
    }

    void Start()
    {
        // Counted here, not in Awake: LanguageManager's Awake (which reads the language) may come after this one's.
        if (UserActionLogger.Instance == this)
        {
            Stats_StartApp();
        }
    }
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Log_AppActivity_UserActionStats_Pause();
        }
        else
        {
            Log_AppActivity_UserActionStats_Resume();
        }
    }

    void OnApplicationQuit()
    {
        Log_AppActivity_UserActionStats_End();
    }

    private void Log_AppActivity_UserActionStats_Start()
    {
        this.timeAtStart = DateTime.Now;
        LogAppActivity("------------------------------", false);
        LogAppActivity(APP_ACTIVITY_STARTED, true);
    }

    private void Log_AppActivity_UserActionStats_Pause()
    {
        this.timeAtPause = DateTime.Now;
        string strActivity = string.Empty;
        // Measures from the last resume when there has been one, otherwise from the start, so the
        // first pause counts from launch. For example, a start at 10:00 and a pause at 10:30 add
        // 30 minutes, about 0.0208 days, to both totals and log activeTimeSinceStart=00:30:00.
        // With neither time set, only the PAUSED line is written.
        if (this.timeAtResume.ToBinary() != 0L)
        {
            double totalDays = (this.timeAtPause - this.timeAtResume).TotalDays;
            this.activeDays += totalDays;
            this.userStats.totalActiveDays += totalDays;
            SaveUserStatsToDisk();
            strActivity = ACTIVE_TIME_SINCE_RESUME_EQUALS + CreateDurationString(totalDays);
        }
        else if (this.timeAtStart.ToBinary() != 0L)
        {
            double totalDays = (this.timeAtPause - this.timeAtStart).TotalDays;
            this.activeDays += totalDays;
            this.userStats.totalActiveDays += totalDays;
            SaveUserStatsToDisk();
            strActivity = ACTIVE_TIME_SINCE_START_EQUALS + CreateDurationString(totalDays);
        }
        LogAppActivity(APP_ACTIVITY_PAUSED + strActivity, true);
    }

    private void Log_AppActivity_UserActionStats_Resume()
    {
        this.timeAtResume = DateTime.Now;
        string strActivity = string.Empty;
        if (this.timeAtPause.ToBinary() != 0L)
        {
            strActivity = PAUSE_TIME_EQUALS + UserActionLogger.CreateDifferenceTimeString(this.timeAtPause, this.timeAtResume);
        }
        LogAppActivity(APP_ACTIVITY_RESUMED + strActivity, true);
    }

    private void Log_AppActivity_UserActionStats_End()
    {
        this.timeAtEnd = DateTime.Now;
        string strActivity = string.Empty;
        // Quit while paused: the active time up to the pause is already counted.
        bool paused = this.timeAtPause > this.timeAtResume;
        if (!paused && this.timeAtResume.ToBinary() != 0L)
        {
            double totalDays = (this.timeAtEnd - this.timeAtResume).TotalDays;
            this.activeDays += totalDays;
            this.userStats.totalActiveDays += totalDays;
            SaveUserStatsToDisk();
            strActivity = ACTIVE_TIME_SINCE_RESUME_EQUALS + UserActionLogger.CreateDurationString(totalDays);
        }
        else if (!paused && this.timeAtStart.ToBinary() != 0L)
        {
            double totalDays = (this.timeAtEnd - this.timeAtStart).TotalDays;
            this.activeDays += totalDays;
            this.userStats.totalActiveDays += totalDays;
            SaveUserStatsToDisk();
            strActivity = ACTIVE_TIME_SINCE_START_EQUALS + UserActionLogger.CreateDurationString(totalDays);
        }
        // The line ends with the active time summed over all of this run's stretches.
        LogAppActivity(APP_ACTIVITY_ENDED + "\t" + strActivity + "\t" + TOTAL_ACTIVE_TIME + CreateDurationString(this.activeDays), true);
    }

    /// <summary>
    /// With useTimeStamp the message gets the CreateTextWithTimeString prefix; the separator line
    /// at start is written without one.
    /// </summary>
    private void LogAppActivity( string activityMessage, bool useTimeStamp = true )
    {
        string textWithTimeStamp = null;
        if (useTimeStamp)
        {
            textWithTimeStamp = CreateTextWithTimeString(activityMessage);
        }
        else
        {
            textWithTimeStamp = activityMessage;
        }

        IOUtils.WriteToUTF8FileByAppending(textWithTimeStamp, LOGGING_APP_ACTIVITY_LOG_FILE);
    }



    private void Stats_StartApp()
    {
        this.userStats.appStartCount++;
        // A language other than these three raises only appStartCount.
        switch (LanguageManager.CurrentLanguage)
        {
            case Language.Dutch:
                this.userStats.appStartCountDutch++;
                break;
            case Language.German:
                this.userStats.appStartCountGerman++;
                break;
            case Language.English:
                this.userStats.appStartCountEnglish++;
                break;
        }
        SaveUserStatsToDisk();
    }

    public void Stats_PuzzleStarted()
    {
        // The per-poem entry is looked up through UserStatsUtils by the current poem's Id, and
        // each Stats_Puzzle method saves right after counting.
        this.userStats.totalPuzzlesStarted++;

        UserStatsUtils.GetPoemInOneLanguageStats(this.userStats,
            AppProgress.Instance.currentLevelProgress.poemSupplier.GetPoemVO().Id).startCount++;
        SaveUserStatsToDisk();
    }

    public void Stats_PuzzleRestarted()
    {
        this.userStats.totalPuzzlesRestarted++;

        UserStatsUtils.GetPoemInOneLanguageStats(this.userStats,
            AppProgress.Instance.currentLevelProgress.poemSupplier.GetPoemVO().Id).restartCount++;
        SaveUserStatsToDisk();
    }

    public void Stats_PuzzleCompleted()
    {
        this.userStats.totalPuzzlesCompleted++;

        UserStatsUtils.GetPoemInOneLanguageStats(this.userStats,
            AppProgress.Instance.currentLevelProgress.poemSupplier.GetPoemVO().Id).completedCount++;
        SaveUserStatsToDisk();
    }

    public void LogException( string message )
    {
        UnityEngine.Debug.LogError("EXCEPTION: " + message);
        IOUtils.WriteToUTF8FileByAppending("EXCEPTION:\t" + message, LOGGING_APP_EXCEPTIONS_LOG_FILE);
    }

    private string CreateTextWithTimeString( string text )
    {
        DateTime now = System.DateTime.Now;

        // HH is the 24-hour clock, so 01:00 and 13:00 differ.
        string str2 = new DateTime(now.Ticks).ToString("yyyy-MM-dd HH:mm:ss.fff");
        string textWithTimeStamp = str2 + ": \t" + text;
            
        return textWithTimeStamp;
    }

    public static string CreateDifferenceTimeString( DateTime dt0, DateTime dt1 )
    {
        double totalDays = (dt1 - dt0).TotalDays;
        return CreateDurationString(totalDays);
    }

    /// <summary>
    /// Splits a day count into whole days plus hours, minutes and seconds by scaling each remaining
    /// fraction and truncating at every step. The day prefix appears only from one whole day up.
    /// For example, 1.5 gives 1 day and 0.5 * 24 = 12 hours, so "1 day, 12:00:00"; 0.0625 gives 1.5
    /// hours, so "01:30:00".
    /// </summary>
    public static string CreateDurationString( double totalDays )
    {
        int days = (int)totalDays;
        double totalHours = 24 * (totalDays % 1);
        int hours = (int)totalHours;
        double totalMinutes = 60 * (totalHours % 1);
        int minutes = (int)totalMinutes;
        double totalSeconds = 60 * (totalMinutes % 1);
        int seconds = (int)totalSeconds;

        string str = string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds);
        if (days > 0)
        {
            str = days + " " + (days == 1 ? "day" : "days") + ", " + str;
        }
        return str;
    }

    private void SaveUserStatsToDisk()
    {
        UserStatsUtils.SaveToDisk( this.userStats, LOGGING_USER_STATS_JSON_FILE, LOGGING_USER_STATS_LOG_FILE );
    }
}
