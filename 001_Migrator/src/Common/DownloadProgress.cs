using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Migrator.Common
{
    /// <summary>
    /// Shows the progress of a large download. ShuttleWebClient shows it and then calls download
    /// or downloadScom on the same thread, which write the stream to the result path and close the
    /// window. Both return the path of the written file.
    /// </summary>
    public class DownloadProgress : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label m_labelFile;
        private Label m_labelSize;
        private ProgressBar m_ProgressBar;

        public DownloadProgress()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Writes the response stream of strEncUrl (size bytes) to strResultPath.
        /// </summary>
        public string download(string strEncUrl, string strResultPath, Stream stream, long size)
        {
            return WriteToFile(strEncUrl, strResultPath, stream, size);
        }

        /// <summary>
        /// Writes the stream of the SharePoint file (size bytes) to strResultPath.
        /// </summary>
        public string downloadScom(string strHttp, string strResultPath, Microsoft.SharePoint.Client.FileInformation info, long size)
        {
            return WriteToFile(strHttp, strResultPath, info.Stream, size);
        }

        /// <summary>
        /// Copies the stream in blocks and moves the bar after each one. The window belongs to
        /// this thread, so DoEvents lets it paint while the copy runs.
        /// </summary>
        private string WriteToFile(string strUrl, string strResultPath, Stream stream, long size)
        {
            m_labelFile.Text = string.Format("Downloading {0}", Uri.UnescapeDataString(Path.GetFileName(strUrl)));
            byte[] buffer = new byte[81920];
            long lWritten = 0;
            try
            {
                using (FileStream fileStream = new FileStream(strResultPath, FileMode.Create, FileAccess.Write))
                {
                    int iRead;
                    while ((iRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        fileStream.Write(buffer, 0, iRead);
                        lWritten += iRead;
                        if (size > 0)
                        {
                            m_ProgressBar.Value = (int)Math.Min(100, lWritten * 100 / size);
                        }
                        m_labelSize.Text = string.Format("{0:N2} MB of {1:N2} MB", lWritten / (1024d * 1024d), size / (1024d * 1024d));
                        Application.DoEvents();
                    }
                }
            }
            finally
            {
                stream.Dispose();
                Close();
            }
            return strResultPath;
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
            this.m_labelFile = new Label();
            this.m_labelSize = new Label();
            this.m_ProgressBar = new ProgressBar();
            this.SuspendLayout();
            // 
            // m_labelFile
            // 
            this.m_labelFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_labelFile.AutoEllipsis = true;
            this.m_labelFile.Location = new Point(8, 10);
            this.m_labelFile.Name = "m_labelFile";
            this.m_labelFile.Size = new Size(359, 15);
            this.m_labelFile.TabIndex = 0;
            // 
            // m_labelSize
            // 
            this.m_labelSize.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_labelSize.Location = new Point(8, 29);
            this.m_labelSize.Name = "m_labelSize";
            this.m_labelSize.Size = new Size(359, 15);
            this.m_labelSize.TabIndex = 1;
            // 
            // m_ProgressBar
            // 
            this.m_ProgressBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_ProgressBar.Location = new Point(8, 52);
            this.m_ProgressBar.Maximum = 100;
            this.m_ProgressBar.Name = "m_ProgressBar";
            this.m_ProgressBar.Size = new Size(359, 23);
            this.m_ProgressBar.TabIndex = 2;
            // 
            // DownloadProgress
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(374, 85);
            this.ControlBox = false;
            this.Controls.Add(this.m_labelFile);
            this.Controls.Add(this.m_labelSize);
            this.Controls.Add(this.m_ProgressBar);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "DownloadProgress";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Download";
            this.ResumeLayout(false);
        }
    }
}
