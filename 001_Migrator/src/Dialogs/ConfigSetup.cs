using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using log4net;

namespace Migrator.Dialogs
{
    /// <summary>
    /// Licence check and its dialog. Without a valid licence in the licence file the program runs
    /// as a trial; the trial's state (first day, runs so far) is kept encrypted in the settings
    /// file. The form is built only when it is shown, so the check runs without a display.
    /// </summary>
    public class ConfigSetup
    {
        private static readonly Type classType = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType;
        private static readonly ILog log = LogManager.GetLogger(classType);

        public enum RunTypes
        {
            Licensed,
            Trial,
            Expired
        }

        private string m_strAppVersionLabel;
        private string m_strLicenseFilePath;
        private string m_strSettingsFilePath;
        private string m_strPassword;
        private int m_iTrialDays;
        private int m_iTrialRuns;
        private string m_strProductId;

        private RunTypes m_RunType = RunTypes.Expired;
        private int m_iDaysLeft;
        private int m_iRunsLeft;

        private Form m_form;
        private Label m_lblVersion;
        private Label m_lblState;
        private GroupBox m_grpSerial;
        private TextBox m_txtSerial;
        private Button m_btnActivate;
        private Button m_btnContinue;

        /// <summary>
        /// True when the last check found a valid licence (read by Configuration.IsTrial)
        /// </summary>
        internal static bool Licensed { get; private set; }

        /// <summary>
        /// Key of the licences and of the trial state
        /// </summary>
        public byte[] TripleDESKey { get; set; }

        internal RunTypes RunType
        {
            get { return m_RunType; }
        }

        internal int DaysLeft
        {
            get { return m_iDaysLeft; }
        }

        internal int RunsLeft
        {
            get { return m_iRunsLeft; }
        }

        public ConfigSetup(string appVersionLabel, string licenseFilePath, string settingsFilePath, string password, int trialDays, int trialRuns, string productId)
        {
            m_strAppVersionLabel = appVersionLabel;
            // The callers join paths with '\'
            m_strLicenseFilePath = licenseFilePath.Replace('\\', Path.DirectorySeparatorChar);
            m_strSettingsFilePath = settingsFilePath.Replace('\\', Path.DirectorySeparatorChar);
            m_strPassword = password;
            m_iTrialDays = trialDays;
            m_iTrialRuns = trialRuns;
            m_strProductId = productId;
        }

        /// <summary>
        /// Checks the licence; at the start (bShowInfo false) a trial run is counted. The dialog is
        /// shown in a trial, when the trial has expired, and always with bShowInfo.
        /// </summary>
        public RunTypes ShowDialog(bool bShowInfo)
        {
            CheckRun(!bShowInfo);
            if (bShowInfo || m_RunType != RunTypes.Licensed)
            {
                InitializeComponent();
                m_form.ShowDialog();
                m_form.Dispose();
            }
            return m_RunType;
        }

        /// <summary>
        /// A valid licence file gives Licensed. Otherwise the trial state is read: a missing file
        /// is a new trial from today, a damaged one or used-up days or runs give Expired. With
        /// bCountRun a trial run is counted and the state saved.
        /// </summary>
        internal RunTypes CheckRun(bool bCountRun)
        {
            Licensed = File.Exists(m_strLicenseFilePath) && IsValidLicense(File.ReadAllText(m_strLicenseFilePath).Trim());
            if (Licensed)
            {
                m_RunType = RunTypes.Licensed;
                return m_RunType;
            }

            DateTime dtFirstDay = DateTime.Today;
            int iRuns = 0;
            if (File.Exists(m_strSettingsFilePath) && !ReadTrialState(out dtFirstDay, out iRuns))
            {
                log.Warn("The trial state cannot be read; the trial is treated as expired.");
                m_iDaysLeft = 0;
                m_iRunsLeft = 0;
                m_RunType = RunTypes.Expired;
                return m_RunType;
            }

            int iDaysUsed = (DateTime.Today - dtFirstDay).Days;
            // A first day in the future means the clock was set back
            if (iDaysUsed < 0 || iDaysUsed >= m_iTrialDays || iRuns >= m_iTrialRuns)
            {
                m_iDaysLeft = Math.Max(0, m_iTrialDays - iDaysUsed);
                m_iRunsLeft = Math.Max(0, m_iTrialRuns - iRuns);
                m_RunType = RunTypes.Expired;
                return m_RunType;
            }

            if (bCountRun)
            {
                iRuns++;
                WriteTrialState(dtFirstDay, iRuns);
            }
            m_iDaysLeft = m_iTrialDays - iDaysUsed;
            m_iRunsLeft = m_iTrialRuns - iRuns;
            m_RunType = RunTypes.Trial;
            return m_RunType;
        }

        /// <summary>
        /// A serial is the encrypted licence text; it is valid if it decrypts and its first field
        /// is the product id.
        /// </summary>
        internal bool IsValidLicense(string strSerial)
        {
            try
            {
                return Decrypt(strSerial).Split(';')[0] == m_strProductId;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Saves a valid serial to the licence file.
        /// </summary>
        internal bool Activate(string strSerial)
        {
            if (!IsValidLicense(strSerial))
            {
                return false;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(m_strLicenseFilePath));
            File.WriteAllText(m_strLicenseFilePath, strSerial);
            Licensed = true;
            m_RunType = RunTypes.Licensed;
            log.Info("The license has been activated.");
            return true;
        }

        /// <summary>
        /// The state is "first day;runs so far", encrypted.
        /// </summary>
        internal bool ReadTrialState(out DateTime dtFirstDay, out int iRuns)
        {
            dtFirstDay = DateTime.MinValue;
            iRuns = 0;
            try
            {
                string[] astrState = Decrypt(File.ReadAllText(m_strSettingsFilePath)).Split(';');
                if (astrState.Length != 2)
                {
                    return false;
                }
                dtFirstDay = DateTime.ParseExact(astrState[0], "yyyy-MM-dd", CultureInfo.InvariantCulture);
                iRuns = int.Parse(astrState[1], CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        internal void WriteTrialState(DateTime dtFirstDay, int iRuns)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(m_strSettingsFilePath));
            File.WriteAllText(m_strSettingsFilePath, Encrypt(dtFirstDay.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + ";" + iRuns.ToString(CultureInfo.InvariantCulture)));
        }

        internal string Encrypt(string strText)
        {
            return Convert.ToBase64String(Transform(Encoding.UTF8.GetBytes(strText), true));
        }

        internal string Decrypt(string strCipher)
        {
            return Encoding.UTF8.GetString(Transform(Convert.FromBase64String(strCipher), false));
        }

        /// <summary>
        /// TripleDESKey may be a weak key for TripleDES, which refuses such keys, so the cipher's
        /// key and IV are taken from a SHA-256 hash of TripleDESKey and the password.
        /// </summary>
        private byte[] Transform(byte[] abData, bool bEncrypt)
        {
            byte[] abHash;
            using (SHA256 sha = SHA256.Create())
            {
                abHash = sha.ComputeHash(TripleDESKey.Concat(Encoding.UTF8.GetBytes(m_strPassword)).ToArray());
            }
            using (TripleDES tripleDES = TripleDES.Create())
            {
                tripleDES.Key = abHash.Take(24).ToArray();
                tripleDES.IV = abHash.Skip(24).ToArray();
                using (ICryptoTransform transform = bEncrypt ? tripleDES.CreateEncryptor() : tripleDES.CreateDecryptor())
                {
                    return transform.TransformFinalBlock(abData, 0, abData.Length);
                }
            }
        }

        private string GetStateText()
        {
            if (m_RunType == RunTypes.Licensed)
            {
                return "This copy is licensed.";
            }
            if (m_RunType == RunTypes.Trial)
            {
                return string.Format("Trial version: {0} day(s) and {1} run(s) left.", m_iDaysLeft, m_iRunsLeft);
            }
            return "The trial has expired. Please enter a serial to activate the program.";
        }

        /// <summary>
        /// Event handler for the activate button
        /// </summary>
        private void m_btnActivate_Click(object sender, EventArgs e)
        {
            if (!Activate(m_txtSerial.Text.Trim()))
            {
                MessageBox.Show("The serial is not a valid license for this product.",
                    "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                m_txtSerial.Focus();
                return;
            }
            MessageBox.Show("The license has been activated.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            m_form.Close();
        }

        private void InitializeComponent()
        {
            m_form = new Form();
            m_lblVersion = new Label();
            m_lblState = new Label();
            m_grpSerial = new GroupBox();
            m_txtSerial = new TextBox();
            m_btnActivate = new Button();
            m_btnContinue = new Button();
            m_grpSerial.SuspendLayout();
            m_form.SuspendLayout();
            // 
            // m_lblVersion
            // 
            m_lblVersion.Location = new System.Drawing.Point(12, 12);
            m_lblVersion.Size = new System.Drawing.Size(396, 18);
            m_lblVersion.Text = m_strAppVersionLabel;
            // 
            // m_lblState
            // 
            m_lblState.Location = new System.Drawing.Point(12, 36);
            m_lblState.Size = new System.Drawing.Size(396, 36);
            m_lblState.Text = GetStateText();
            // 
            // m_grpSerial
            // 
            m_grpSerial.Controls.Add(m_txtSerial);
            m_grpSerial.Controls.Add(m_btnActivate);
            m_grpSerial.Location = new System.Drawing.Point(12, 78);
            m_grpSerial.Size = new System.Drawing.Size(396, 60);
            m_grpSerial.Text = "Serial";
            m_grpSerial.Enabled = m_RunType != RunTypes.Licensed;
            // 
            // m_txtSerial
            // 
            m_txtSerial.Location = new System.Drawing.Point(9, 24);
            m_txtSerial.Size = new System.Drawing.Size(288, 20);
            m_txtSerial.TabIndex = 0;
            // 
            // m_btnActivate
            // 
            m_btnActivate.Location = new System.Drawing.Point(303, 22);
            m_btnActivate.Size = new System.Drawing.Size(84, 23);
            m_btnActivate.TabIndex = 1;
            m_btnActivate.Text = "Activate";
            m_btnActivate.UseVisualStyleBackColor = true;
            m_btnActivate.Click += new EventHandler(m_btnActivate_Click);
            // 
            // m_btnContinue
            // 
            m_btnContinue.DialogResult = DialogResult.Cancel;
            m_btnContinue.Location = new System.Drawing.Point(321, 150);
            m_btnContinue.Size = new System.Drawing.Size(87, 23);
            m_btnContinue.TabIndex = 2;
            m_btnContinue.Text = "Continue";
            m_btnContinue.UseVisualStyleBackColor = true;
            // 
            // m_form
            // 
            m_form.AutoScaleMode = AutoScaleMode.None;
            m_form.CancelButton = m_btnContinue;
            m_form.ClientSize = new System.Drawing.Size(420, 185);
            m_form.Controls.Add(m_lblVersion);
            m_form.Controls.Add(m_lblState);
            m_form.Controls.Add(m_grpSerial);
            m_form.Controls.Add(m_btnContinue);
            m_form.FormBorderStyle = FormBorderStyle.FixedDialog;
            m_form.MaximizeBox = false;
            m_form.MinimizeBox = false;
            m_form.Name = "ConfigSetup";
            m_form.ShowIcon = false;
            m_form.StartPosition = FormStartPosition.CenterScreen;
            m_form.Text = "License";
            m_grpSerial.ResumeLayout(false);
            m_grpSerial.PerformLayout();
            m_form.ResumeLayout(false);
        }
    }
}
