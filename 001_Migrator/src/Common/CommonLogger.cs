using System;
using System.Reflection;
using log4net;

namespace Migrator.Common
{
    /// <summary>
    /// Writes action results to the session log of the main window or to the log file. Callers
    /// may run on worker threads; ActionLogView.AddActionLog passes the entry to the UI thread.
    /// </summary>
    public static class CommonLogger
    {
        private static readonly Type classType = MethodBase.GetCurrentMethod().DeclaringType;
        private static readonly ILog log = LogManager.GetLogger(classType);

        /// <summary>
        /// Adds the entry as a row to the session log. Without a main window nothing is shown.
        /// </summary>
        public static void Log(LogListEntry logEntry)
        {
            if (Program.mFrame != null && Program.mFrame.ActionLogView != null)
            {
                Program.mFrame.ActionLogView.AddActionLog(logEntry);
            }
        }

        /// <summary>
        /// Writes the entry to the log file, as error, warning or info by its flags.
        /// </summary>
        public static void Log2File(LogListEntry logEntry)
        {
            string strMsg = string.Format("{0} {1}: {2} {3} {4} {5}", logEntry.Direction, logEntry.ActionName, logEntry.StatusMessage,
                logEntry.Info, logEntry.SourceFolder, logEntry.TargetFolder);
            if (logEntry.IsError)
            {
                log.Error(strMsg);
            }
            else if (logEntry.IsWarning)
            {
                log.Warn(strMsg);
            }
            else
            {
                log.Info(strMsg);
            }
        }
    }
}
