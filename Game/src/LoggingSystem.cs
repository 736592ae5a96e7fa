/*
 * Appends Error and Exception log messages to a file under the user's application data folder.
 * Repeats in a row are folded into a count. The static fields hold the last entry written and the
 * repeat count, and HandleLog and Disable both use them. Enable registers the callback, and
 * Disable writes any pending count and then unregisters it.
 */
using UnityEngine;
using System.IO;
using System;

public class LoggingSystem : IDisposable
{
    public static string lastLogString = null;
    public static LogType lastLog;
    public static string lastStackTrace;
    /// <summary>
    /// Counts identical entries that came in after the last one written to the file.
    /// </summary>
    public static int repeatCount = 0;

    public static void Enable() {
        Application.RegisterLogCallback(new Application.LogCallback(HandleLog));
    }
    public static void Disable()
    {
        if (repeatCount > 0)
        {
            string data = "\nlast +"+repeatCount+"\n";
            repeatCount = 0;
            // Clearing the stored message and trace lets the next error be written even if it
            // matches the previous one.
            LoggingSystem.lastLogString = string.Empty;
            LoggingSystem.lastStackTrace = string.Empty;
            File.AppendAllText(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\DalvetraEntertainment\Prinelin\TheHappyHereafter\errorsLog.txt", data);
        }
        Application.RegisterLogCallback(null);
    }
    private static void HandleLog(string logString, string stackTrace, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception)
        {
            string data = string.Empty;
            // For example, the same error three times: the first is written, and the next two
            // raise repeatCount to 2. A different error then writes "last +2" before its own entry.
            if (LoggingSystem.lastLog != type || LoggingSystem.lastLogString != logString || LoggingSystem.lastStackTrace != stackTrace)
            {
                if (repeatCount > 0)
                {
                    data = "\nlast +"+repeatCount+"\n"+string.Format("{0} :: {1} :: {2}\n{3}\n-=============================-\n", System.DateTime.Now.ToString("HH:mm:ss.fff"), type.ToString(), logString, stackTrace);
                    repeatCount = 0;
                    LoggingSystem.lastLogString = string.Empty;
                    LoggingSystem.lastStackTrace = string.Empty;
                }
                else
                    data = string.Format("{0} :: {1} :: {2}\n{3}\n-=============================-\n", System.DateTime.Now.ToString("HH:mm:ss.fff"), type.ToString(), logString, stackTrace);

                LoggingSystem.lastLog = type;
                LoggingSystem.lastLogString = logString;
                LoggingSystem.lastStackTrace = stackTrace;
            }
            else
            {
                // A repeat returns before the file write, so nothing is appended for it.
                ++repeatCount;
                return;
            }
            File.AppendAllText(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\DalvetraEntertainment\Prinelin\TheHappyHereafter\errorsLog.txt", data);
        }
    }
    public void Dispose() {
        // All state is static, so disposing any instance unregisters logging for the whole
        // program.
        Disable();
    }
}
