/*
 * Reports per-item progress and writes action log entries, using static state that every connector
 * shares. A caller registers an IProgressCallback with SetProgressCallback and sets MaxCount. Each
 * FireProgressEvent* call then shows "n of MaxCount" text, steps the callback to the next position
 * and advances the shared counter. Most of these calls also go through UpdateAndCheckLimit, which
 * in trial mode counts down an item budget and, once it is spent, ends the callback and shows a
 * notice. WriteActionLog does not touch the progress state; it turns a result kind plus messages
 * into a LogListEntry for CommonLogger.
 */
using System.Diagnostics;
using log4net;
using Migrator.Common;
using Migrator.LicenseUtil;
using System.Windows.Forms;
using System;

namespace Migrator.Connectors
{
    public class AbstractConnector
    {
        /// <summary>
        /// Remaining item budget for trial mode. Each counted progress event lowers it, and this
        /// class never resets it, so it spans the whole process rather than one run.
        /// </summary>
        static int m_iLimit = 50;
        /// <summary>
        /// Receives all progress text and steps. While it is null or aborting, every progress
        /// method returns before touching the counter or the budget.
        /// </summary>
        protected static IProgressCallback m_callback = null;

        private static int m_iMaxCount = 0;
        /// <summary>
        /// Zero-based index of the element being processed. It is shown as m_iCurrent + 1, so the
        /// first event after a reset reads "1 of MaxCount".
        /// </summary>
        private static int m_iCurrent = 0;

        /// <summary>
        /// INFO gives status "Done" and info "Ok". ERROR and WARNING keep status "Failed" unless
        /// strErrMsg is non-empty, in which case strTask is put in front of the reason. Any other
        /// result value leaves Info as the new entry holds it and the status "Failed".
        /// </summary>
        public static void WriteActionLog(LogListEntry.Result eResult, string strSourcePath
            , string strTargetPath, string strDirection, string strAction, string strErrMsg, string strTask)
        {
            string strErrMessage = "Failed";
            LogListEntry logEntry = new LogListEntry();

            if (eResult == LogListEntry.Result.INFO)
            {
                strErrMessage = "Done";
                logEntry.Info = "Ok";
            }
            else if (eResult == LogListEntry.Result.ERROR)
            {
                logEntry.Info = "Error";
                logEntry.IsError = true;
                if (!String.IsNullOrEmpty(strErrMsg))
                {
                    strErrMessage = string.Format("{0} failed due to the reason: {1}", strTask, strErrMsg);
                }
            }
            else if (eResult == LogListEntry.Result.WARNING)
            {
                logEntry.Info = "Warning";
                logEntry.IsWarning = true;
                if (!String.IsNullOrEmpty(strErrMsg))
                {
                    strErrMessage = string.Format("{0} operation skipped due to the reason: {1}", strTask, strErrMsg);
                }

                // processing throttling messages
                if (!string.IsNullOrEmpty(strErrMsg) && strErrMsg.Contains("Code 429") && string.IsNullOrEmpty(strTask))
                {
                    logEntry.Info = string.Format("Process paused due to the reason: {0}", strErrMsg);
                    strErrMessage = "Paused";
                }
            }

            logEntry.ActionName = strAction;
            logEntry.Direction = strDirection;
            logEntry.StatusMessage = strErrMessage;

            logEntry.SourceFolder = strSourcePath;
            logEntry.TargetFolder = strTargetPath;
            CommonLogger.Log(logEntry);
        }

        public enum CheckInTypes
        {
            None = 0,
            Minor = 1,
            Major = 2,
            Overwrite = 3
        };

        protected static void FireProgressEvent(bool bSizeInfo)
        {
            FireProgressEvent(bSizeInfo, 0);
        }

        /// <summary>
        /// fileSize reaches the callback only when bSizeInfo is true. Otherwise the bool overload
        /// of SetText gets false and the size is ignored.
        /// </summary>
        protected static void FireProgressEvent(bool bSizeInfo, long fileSize)
        {
            if (m_callback == null || m_callback.IsAborting)
            {
                return;
            }

            if (bSizeInfo)
            {
                m_callback.SetText(String.Format("Copying element: {0} of {1}", m_iCurrent + 1, m_iMaxCount), fileSize);
            }
            else
            {
                m_callback.SetText(String.Format("Copying element: {0} of {1}", m_iCurrent + 1, m_iMaxCount), bSizeInfo);
            }

            // The callback steps before the counter increments. With MaxCount 10, the third call
            // shows "3 of 10", steps to 3 and leaves m_iCurrent at 3.
            m_callback.StepTo(m_iCurrent + 1);

            m_iCurrent++;
            UpdateAndCheckLimit();
        }

        protected static void FireProgressEventCheckIn()
        {
            if (m_callback == null || m_callback.IsAborting)
            {
                return;
            }

            m_callback.SetText(String.Format("Check in element: {0} of {1}", m_iCurrent + 1, m_iMaxCount));
            m_callback.StepTo(m_iCurrent + 1);

            m_iCurrent++;
            UpdateAndCheckLimit();
        }

        protected static void FireProgressEventDeleteHistory()
        {
            if (m_callback == null || m_callback.IsAborting)
            {
                return;
            }

            m_callback.SetText(String.Format("Delete version history for the item: {0} of {1}", m_iCurrent + 1, m_iMaxCount));
            m_callback.StepTo(m_iCurrent + 1);

            m_iCurrent++;
            UpdateAndCheckLimit();
        }

        protected static void FireProgressEventUpdateVersioningSettings()
        {
            if (m_callback == null || m_callback.IsAborting)
            {
                return;
            }

            m_callback.SetText(String.Format("Update Versioning Settings for the library: {0} of {1}", m_iCurrent + 1, m_iMaxCount));
            m_callback.StepTo(m_iCurrent + 1);

            m_iCurrent++;
            UpdateAndCheckLimit();
        }

        /// <summary>
        /// The two storage-metrics events advance the counter without calling UpdateAndCheckLimit,
        /// so unlike the copy, check-in, delete, move, rename and versioning events they do not use
        /// up the trial budget.
        /// </summary>
        protected static void FireProgressEventExportStorageUsage()
        {
            if (m_callback == null || m_callback.IsAborting)
            {
                return;
            }

            m_callback.SetText(String.Format("Retrieve Storage Metrics for the Library: {0} of {1}", m_iCurrent + 1, m_iMaxCount));
            m_callback.StepTo(m_iCurrent + 1);

            m_iCurrent++;
        }

        protected static void FireProgressEventExportStorageUsageSite()
        {
            if (m_callback == null || m_callback.IsAborting)
            {
                return;
            }

            m_callback.SetText(String.Format("Retrieve Storage Metrics for the Site: {0} of {1}", m_iCurrent + 1, m_iMaxCount));
            m_callback.StepTo(m_iCurrent + 1);

            m_iCurrent++;
        }

        protected static void FireProgressEventMoveNodes()
        {
            if (m_callback == null || m_callback.IsAborting)
            {
                return;
            }

            m_callback.SetText(string.Format("Move the item: {0} of {1}", m_iCurrent + 1, m_iMaxCount));
            m_callback.StepTo(m_iCurrent + 1);

            m_iCurrent++;
            UpdateAndCheckLimit();
        }

        protected static void FireProgressEventRename()
        {
            if (m_callback == null || m_callback.IsAborting)
            {
                return;
            }

            m_callback.SetText(String.Format("Process element: {0} of {1}", m_iCurrent + 1, m_iMaxCount));
            m_callback.StepTo(m_iCurrent + 1);

            m_iCurrent++;
            UpdateAndCheckLimit();
        }

        /// <summary>
        /// Does nothing outside trial mode. In trial mode the budget starts at 50, and the first 50
        /// counted events lower it to 0. From the 51st event on, each call ends the callback and
        /// shows the notice, and the budget stays at 0.
        /// </summary>
        private static void UpdateAndCheckLimit()
        {
            if(Configuration.IsTrial())
            {
                if(m_iLimit <= 0)
                {
                    if (m_callback != null)
                        m_callback.End();

                    MessageBox.Show(@"You are using a Trial Version of CalviTo. Please note that you can handle at most 50 items per session. A Full Version doesn't have this restriction." + "\n\nRestart CalviTo if you want to continue.", "",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                if(m_iLimit > 0)
                {
                    m_iLimit--;
                }
            }
            
        }


        /// <summary>
        /// Replaces the callback for all connectors at once; passing null silences every progress
        /// event.
        /// </summary>
        public static void SetProgressCallback(IProgressCallback callback)
        {
            m_callback = callback;
        }

        /// <summary>
        /// Total shown as the "of" part of the progress text. Setting it to zero or less also
        /// rewinds m_iCurrent, which nothing else in this class does. A positive value leaves the
        /// counter where the previous run left it.
        /// </summary>
        public static int MaxCount
        {
            get { return m_iMaxCount; }
            set 
              { 
                   m_iMaxCount = value;
                   if (m_iMaxCount <= 0)
                   {
                       m_iCurrent = 0;
                   }
            }
        }
    }
}
