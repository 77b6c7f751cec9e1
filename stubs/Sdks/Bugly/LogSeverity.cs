/*
 * Plain stand-in for the crash-reporting SDK (Bugly), written from the game's calls: the severity
 * of a log line that the game hands to BuglyAgent, lowest first.
 */
public enum LogSeverity
{
    LogError,
    LogException,
}
