/*
 * Holds the values of one log entry: an ID, a direction, an action name, status texts, source and
 * target folders and separate error and warning flags, each exposed through a plain property over
 * its own private field.
 */
namespace Migrator.Common
{
    public class LogListEntry
    {
        /// <summary>
        /// Numbered from 1, so a default value of 0 matches none of the named levels.
        /// </summary>
        public enum Result
        {
            INFO = 1,
            WARNING = 2,
            ERROR = 3
        }

        private long m_iID;

        private string m_strDirection;

        private string m_strActionName;

        private string m_strStatusMessage;

        private string m_strStatus;

        private string m_strSource;

        private string m_strTarget;

        private bool m_bIsError;

        private bool m_bIsWarning;

        /// <summary>
        /// Every string starts empty and both flags false, so a fresh entry gives no null text
        /// unless a setter is later passed null.
        /// </summary>
        public LogListEntry()
        {
            m_iID = 0;
            m_strActionName = string.Empty;
            m_strStatusMessage = string.Empty;
            m_strDirection = string.Empty;
            m_strStatus = string.Empty;
            m_strSource = string.Empty;
            m_strTarget = string.Empty;
            m_bIsError = false;
            m_bIsWarning = false;
        }

        public long ID
        {
            set
            {
                m_iID = value;
            }
            get
            {
                return m_iID;
            }
        }

        public string Direction
        {
            set
            {
                m_strDirection = value;
            }
            get
            {
                return m_strDirection;
            }
        }

        public string ActionName
        {
            set
            {
                m_strActionName = value;
            }
            get
            {
                return m_strActionName;
            }
        }
        public string StatusMessage
        {
            set
            {
                m_strStatusMessage = value;
            }
            get
            {
                return m_strStatusMessage;
            }
        }
        /// <summary>
        /// Info reads and writes m_strStatus; no property here is named Status.
        /// </summary>
        public string Info
        {
            set
            {
                m_strStatus = value;
            }
            get
            {
                return m_strStatus;
            }
        }

        public string SourceFolder
        {
            set
            {
                m_strSource = value;
            }
            get
            {
                return m_strSource;
            }
        }

        public string TargetFolder
        {
            set
            {
                m_strTarget = value;
            }
            get
            {
                return m_strTarget;
            }
        }

        /// <summary>
        /// IsError and IsWarning are independent flags; nothing in this class derives them from
        /// Result or keeps them from both being true.
        /// </summary>
        public bool IsError
        {
            set
            {
                m_bIsError = value;
            }
            get
            {
                return m_bIsError;
            }
        }

        public bool IsWarning
        {
            set
            {
                m_bIsWarning = value;
            }
            get
            {
                return m_bIsWarning;
            }
        }
    }
}
