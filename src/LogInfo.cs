/*
 * Stores a log message and its stack trace as two strings and formats them as labelled text.
 */
using UnityEngine;
using System.Text;
#region LogInfo
/// <summary>
/// Log信息
/// </summary>
public class LogInfo
{
    private string m_logInfo = string.Empty;
    private string m_stackTrack = string.Empty;
    public LogInfo()
    { }

    public LogInfo(string loginfo, string stackTrack, LogType logType)
    {
        this.m_logInfo = loginfo;
        this.m_stackTrack = stackTrack;
    }

    /// <summary>
    /// Builds two lines; for example, message "x" and trace "y" give
    /// "LogContent[x]\nStackTrack[y]".
    /// </summary>
    public string LogToString()
    {
        StringBuilder strBuilder = new StringBuilder();
        strBuilder.AppendFormat("LogContent[{0}]\n", m_logInfo);
        strBuilder.AppendFormat("StackTrack[{0}]", m_stackTrack);
        return strBuilder.ToString();
    }
}
#endregion
