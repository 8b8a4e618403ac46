/*
 * Shows progress for a per-library sharing scan. The caller creates it with a title and library
 * count, sends ItemCountProgress snapshots through UpdateItemCount from any thread, and calls End
 * to close it. Updates are marshalled to the UI thread. First-line fields drive the bar and the
 * title percentage, and second-line fields drive the item and link text. Once closing starts,
 * further updates are ignored.
 */
using Migrator.Common;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Migrator.Dialogs
{
    public class ProgressWindowEx : Form
    {
        /// <summary>
        /// Set on FormClosing so late worker updates stop touching controls that are being torn
        /// down.
        /// </summary>
        private bool m_IsClosing;

        private string OriginalText;

        /// <summary>
        /// Link count for the second line, refreshed only when an update sets both flags;
        /// second-line-only updates reuse the previous count.
        /// </summary>
        private int LastReportedLinsNumber;

        private IContainer components;

        private Label m_label2;

        private Button m_BtnCancel;

        private ProgressBar m_ProgressBar;

        private Label m_label1;

        public bool IsClosing
        {
            get
            {
                return this.m_IsClosing;
            }
            private set
            {
                this.m_IsClosing = value;
            }
        }

        public ProgressWindowEx(string title, int totalLibs)
        {
            this.OriginalText = string.Empty;
            this.InitializeComponent();
            base.FormClosing += new FormClosingEventHandler(this.ProgressWindow_FormClosing);
            this.Text = title;
            // Kept so each percentage title is rebuilt from the base title instead of appended to
            // it.
            this.OriginalText = this.Text;
            this.m_ProgressBar.Maximum = totalLibs;
            this.m_ProgressBar.Minimum = 0;
        }

        public void UpdateItemCount(ItemCountProgress info)
        {
            if (base.IsDisposed || this.IsClosing)
            {
                return;
            }
            if (base.InvokeRequired)
            {
                // Invoke is synchronous, so the reporting thread waits until the UI applies the
                // update.
                base.Invoke(new Action<ItemCountProgress>(this.UpdateItemCount), new object[] { info });
                return;
            }
            if (info.Update1Line && info.Update2Line)
            {
                this.LastReportedLinsNumber = info.TotalLinks;
            }
            if (info.Update1Line)
            {
                // ProcessedLibraries must stay within 0..totalLibs, or setting Value throws.
                this.m_ProgressBar.Value = info.ProcessedLibraries;
                this.m_label1.Text = string.Format("Retrieve Sharing Data for the Library: {0} of {1}", info.ProcessedLibraries, this.m_ProgressBar.Maximum);
                // Example: 3 of 8 libraries gives 300 / 8 = 37% by integer division; Math.Max
                // avoids dividing by zero when totalLibs is 0.
                this.Text = string.Format("{0} - {1}% completed", this.OriginalText, this.m_ProgressBar.Value * 100 / Math.Max(1, this.m_ProgressBar.Maximum - this.m_ProgressBar.Minimum));
            }
            if (info.Update2Line)
            {
                this.m_label2.Text = string.Format("Processed items: {0}, found links: {1}", info.TotalItems, this.LastReportedLinsNumber);
            }
        }

        public void End()
        {
            base.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        private void m_BtnCancel_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        private void ProgressWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.IsClosing = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProgressWindow));
            this.m_label2 = new Label();
            this.m_BtnCancel = new Button();
            this.m_ProgressBar = new ProgressBar();
            this.m_label1 = new Label();
            base.SuspendLayout();
            this.m_label2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_label2.Location = new Point(8, 29);
            this.m_label2.Name = "m_label2";
            this.m_label2.Size = new System.Drawing.Size(355, 15);
            this.m_label2.TabIndex = 7;
            this.m_BtnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_BtnCancel.DialogResult = DialogResult.Cancel;
            this.m_BtnCancel.Location = new Point(292, 52);
            this.m_BtnCancel.Name = "m_BtnCancel";
            this.m_BtnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_BtnCancel.TabIndex = 6;
            this.m_BtnCancel.Text = "Cancel";
            this.m_BtnCancel.Click += new EventHandler(this.m_BtnCancel_Click);
            this.m_ProgressBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_ProgressBar.Location = new Point(8, 52);
            this.m_ProgressBar.Name = "m_ProgressBar";
            this.m_ProgressBar.Size = new System.Drawing.Size(276, 23);
            this.m_ProgressBar.TabIndex = 5;
            this.m_label1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_label1.Location = new Point(8, 10);
            this.m_label1.Name = "m_label1";
            this.m_label1.Size = new System.Drawing.Size(359, 13);
            this.m_label1.TabIndex = 4;
            this.m_label1.Text = "Starting operation...";
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(374, 85);
            base.Controls.Add(this.m_label2);
            base.Controls.Add(this.m_BtnCancel);
            base.Controls.Add(this.m_ProgressBar);
            base.Controls.Add(this.m_label1);
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.Icon = (Icon)resources.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "ProgressWindowEx";
            this.Text = "Progress";
            base.ResumeLayout(false);
        }
    }
}
