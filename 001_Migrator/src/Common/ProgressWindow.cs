using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Migrator.Common
{
    /// <summary>
    /// Progress form for long operations. The command queues a thread pool worker with this window
    /// as its state (MyData carries the worker's arguments) and then shows it with ShowDialog. The
    /// worker reports through IProgressCallback from its own thread; every call is passed to the
    /// UI thread. Cancel sets IsAborting and closes the window with DialogResult.Cancel, End closes
    /// it with DialogResult.OK.
    /// </summary>
    public class ProgressWindow : Form, IProgressCallback
    {
        private object[] m_MyData;

        /// <summary>
        /// Set once the window exists; the worker is queued before ShowDialog and waits for it.
        /// </summary>
        private ManualResetEvent m_InitEvent = new ManualResetEvent(false);
        private Thread m_UIThread;
        private volatile bool m_bAborting;
        private bool m_bEnding;
        private bool m_bClosed;

        private int m_iCountedDocs;
        private long m_lTotalFileSize;
        private int m_iCheckedOutDocs;
        private int m_iCountedLibraries;
        private int m_iCountedSites;
        private int m_iDocsToUpdate;
        private int m_iDocsMetadata;
        private int m_iItemsToRename;
        private int m_iItemsToExportMetadata;
        private int m_iReportDocs;
        private int m_iReportCheckedOutDocs;
        private int m_iItemsToDeleteHistory;

        private IContainer components;
        private Label m_label1;
        private Label m_label2;
        private ProgressBar m_ProgressBar;
        private Button m_BtnCancel;

        public ProgressWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The arguments the command hands to its worker.
        /// </summary>
        public object[] MyData
        {
            get { return m_MyData; }
            set { m_MyData = value; }
        }

        #region IProgressCallback

        public void Begin(int minimum, int maximum)
        {
            RunOnUIThread(delegate
            {
                m_ProgressBar.Style = ProgressBarStyle.Blocks;
                m_ProgressBar.Minimum = minimum;
                m_ProgressBar.Maximum = maximum;
                m_ProgressBar.Value = minimum;
            });
        }

        public void Begin()
        {
            RunOnUIThread(delegate
            {
                m_ProgressBar.Style = ProgressBarStyle.Marquee;
            });
        }

        public void SetRange(int minimum, int maximum)
        {
            RunOnUIThread(delegate
            {
                m_ProgressBar.Style = ProgressBarStyle.Blocks;
                m_ProgressBar.Minimum = minimum;
                m_ProgressBar.Maximum = maximum;
            });
        }

        public void SetText(string text)
        {
            ShowText(text, null);
        }

        public void SetSecondText(string text)
        {
            ShowText(null, text);
        }

        /// <summary>
        /// With bSizeInfo the second line shows the total size of the counted documents.
        /// </summary>
        public void SetText(string text, bool bSizeInfo)
        {
            ShowText(text, bSizeInfo ? string.Format("Total size: {0}", GetTotalFileSize()) : null);
        }

        public void SetText(string text, long fileSize)
        {
            ShowText(text, string.Format("File size: {0} (total: {1})", FormatSize(fileSize), GetTotalFileSize()));
        }

        public void IncreaseCountedDocs(int iDocs)
        {
            IncreaseCountedDocs(iDocs, 0);
        }

        public void IncreaseCountedDocs(int iDocs, long totalSize)
        {
            m_iCountedDocs += iDocs;
            m_lTotalFileSize += totalSize;
            if (m_lTotalFileSize > 0)
            {
                ShowText(string.Format("Counted documents: {0} ({1})", m_iCountedDocs, GetTotalFileSize()), null);
            }
            else
            {
                ShowText(string.Format("Counted documents: {0}", m_iCountedDocs), null);
            }
        }

        public void IncreaseCheckedOutDocs(int iDocs, int iCheckedOutDocs)
        {
            m_iCountedDocs += iDocs;
            m_iCheckedOutDocs += iCheckedOutDocs;
            ShowText(string.Format("Counted documents: {0}, checked out: {1}", m_iCountedDocs, m_iCheckedOutDocs), null);
        }

        public void IncreaseCountLibraries(int iLibs, string text)
        {
            m_iCountedLibraries += iLibs;
            ShowText(string.Format("{0}{1} libraries", text, m_iCountedLibraries), null);
        }

        public void IncreaseCountSites(int iSites)
        {
            m_iCountedSites += iSites;
            ShowText(string.Format("Counted sites: {0}", m_iCountedSites), null);
        }

        public void IncreaseCountedDocsToUpdate(int iDocs)
        {
            m_iDocsToUpdate += iDocs;
            ShowText(string.Format("Counted documents: {0}", m_iDocsToUpdate), null);
        }

        public void IncreaseCountedDocsMetadata(int iDocs)
        {
            m_iDocsMetadata += iDocs;
            ShowText(string.Format("Counted documents for the metadata export: {0}", m_iDocsMetadata), null);
        }

        public void IncreaseCountedItemsToRename(int iItems)
        {
            m_iItemsToRename += iItems;
            ShowText(string.Format("Counted items to check: {0}", m_iItemsToRename), null);
        }

        public void IncreaseCountedItemsToExportMetadata(int iItems)
        {
            m_iItemsToExportMetadata += iItems;
            ShowText(string.Format("Counted items for the metadata export: {0}", m_iItemsToExportMetadata), null);
        }

        public void IncreaseReportCheckedOutDocs(int iDocs, int iCheckedOutDocs)
        {
            m_iReportDocs += iDocs;
            m_iReportCheckedOutDocs += iCheckedOutDocs;
            ShowText(string.Format("Checked documents: {0}, checked out: {1}", m_iReportDocs, m_iReportCheckedOutDocs), null);
        }

        public string GetTotalFileSize()
        {
            return FormatSize(m_lTotalFileSize);
        }

        public void IncreaseCountedItemsToDeleteHistory(int iItems)
        {
            m_iItemsToDeleteHistory += iItems;
            ShowText(string.Format("Counted items: {0}", m_iItemsToDeleteHistory), null);
        }

        /// <summary>
        /// A value beyond the range shows as the end of the range: the count taken before a run
        /// may be lower than the items it then goes through.
        /// </summary>
        public void StepTo(int val)
        {
            RunOnUIThread(delegate
            {
                m_ProgressBar.Value = Math.Max(m_ProgressBar.Minimum, Math.Min(val, m_ProgressBar.Maximum));
            });
        }

        public void Increment(int val)
        {
            RunOnUIThread(delegate
            {
                m_ProgressBar.Increment(val);
            });
        }

        public bool IsAborting
        {
            get { return m_bAborting; }
        }

        /// <summary>
        /// Closes the window with DialogResult.OK; after a cancel the window is closed already and
        /// nothing happens.
        /// </summary>
        public void End()
        {
            RunOnUIThread(delegate
            {
                if (m_bClosed)
                {
                    return;
                }
                m_bEnding = true;
                DialogResult = DialogResult.OK;
                Close();
            });
        }

        #endregion IProgressCallback

        /// <summary>
        /// Runs the method on the window's thread. A call from a worker waits until the window is
        /// shown and then goes by BeginInvoke, so a worker never waits for the UI thread.
        /// </summary>
        private void RunOnUIThread(MethodInvoker method)
        {
            m_InitEvent.WaitOne();
            if (Thread.CurrentThread == m_UIThread)
            {
                method();
                return;
            }
            try
            {
                BeginInvoke(method);
            }
            catch (InvalidOperationException)
            {
                // The window is gone already (closed by Cancel); there is nothing left to show.
            }
        }

        /// <summary>
        /// Sets the first and the second line; null leaves a line as it is.
        /// </summary>
        private void ShowText(string text, string secondText)
        {
            RunOnUIThread(delegate
            {
                if (text != null)
                {
                    m_label1.Text = text;
                }
                if (secondText != null)
                {
                    m_label2.Text = secondText;
                }
            });
        }

        /// <summary>
        /// Bytes as KB, MB or GB with two decimals, e.g. 1536 gives "1.50 KB".
        /// </summary>
        private static string FormatSize(long lBytes)
        {
            string[] units = { "KB", "MB", "GB", "TB" };
            double dSize = lBytes / 1024.0d;
            int i = 0;
            while (dSize >= 1024.0d && i < units.Length - 1)
            {
                dSize /= 1024.0d;
                i++;
            }
            return string.Format("{0} {1}", dSize.ToString("N2"), units[i]);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            m_UIThread = Thread.CurrentThread;
            m_InitEvent.Set();
        }

        /// <summary>
        /// Any close that End did not start is a cancel: the worker sees IsAborting.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (!m_bEnding)
            {
                m_bAborting = true;
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            m_bClosed = true;
            base.OnFormClosed(e);
        }

        private void m_BtnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProgressWindow));
            this.m_label1 = new Label();
            this.m_label2 = new Label();
            this.m_ProgressBar = new ProgressBar();
            this.m_BtnCancel = new Button();
            this.SuspendLayout();
            // 
            // m_label1
            // 
            this.m_label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_label1.AutoEllipsis = true;
            this.m_label1.Location = new Point(8, 10);
            this.m_label1.Name = "m_label1";
            this.m_label1.Size = new Size(359, 15);
            this.m_label1.TabIndex = 4;
            this.m_label1.Text = "Starting operation...";
            // 
            // m_label2
            // 
            this.m_label2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_label2.AutoEllipsis = true;
            this.m_label2.Location = new Point(8, 29);
            this.m_label2.Name = "m_label2";
            this.m_label2.Size = new Size(359, 15);
            this.m_label2.TabIndex = 7;
            // 
            // m_ProgressBar
            // 
            this.m_ProgressBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_ProgressBar.Location = new Point(8, 52);
            this.m_ProgressBar.Name = "m_ProgressBar";
            this.m_ProgressBar.Size = new Size(276, 23);
            this.m_ProgressBar.TabIndex = 5;
            // 
            // m_BtnCancel
            // 
            this.m_BtnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_BtnCancel.DialogResult = DialogResult.Cancel;
            this.m_BtnCancel.Location = new Point(292, 52);
            this.m_BtnCancel.Name = "m_BtnCancel";
            this.m_BtnCancel.Size = new Size(75, 23);
            this.m_BtnCancel.TabIndex = 6;
            this.m_BtnCancel.Text = "Cancel";
            this.m_BtnCancel.Click += new EventHandler(this.m_BtnCancel_Click);
            // 
            // ProgressWindow
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.m_BtnCancel;
            this.ClientSize = new Size(374, 85);
            this.Controls.Add(this.m_label1);
            this.Controls.Add(this.m_label2);
            this.Controls.Add(this.m_ProgressBar);
            this.Controls.Add(this.m_BtnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressWindow";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Progress";
            this.ResumeLayout(false);
        }
    }
}
