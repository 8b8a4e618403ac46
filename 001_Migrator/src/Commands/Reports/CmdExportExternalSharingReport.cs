/*
 * Runs the External Sharing Links Report as a two-phase background job with progress windows, then
 * hands the collected entries to SharingLinksReportExporter. The shared InternalClipboard list is
 * the only channel between phases: it is cleared first, read after the first modal phase to decide
 * whether any libraries were found, and read again after the cancellable second phase for the
 * report rows. IsEnabled is a static check on the clicked tree element, independent of Execute.
 * The main frame is disabled while the second phase runs and re-enabled on every exit path.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

using Migrator;
using Migrator.Common;
using Migrator.Connectors;
using Migrator.Connectors.Data;
using Migrator.Dialogs;
using Migrator.Views;

namespace Migrator.Commands.Reports
    {
    public class CmdExportExternalSharingReport
        {
        /// <summary>
        /// Decides from the node's kind and flags alone. Null gives false. A SharePointNode must be
        /// a site or a library and not a recycle bin container. An SPFolderNode needs non-null
        /// DirInfo marked as library or site and not a recycle bin container. Any other object
        /// gives true.
        /// </summary>
        public static bool IsEnabled(object pointedElement)
            {
            if (pointedElement == null)
                {
                return false;
                }

            if (pointedElement is SharePointNode)
                {
                SharePointNode spNodeClicked = pointedElement as SharePointNode;

                if (!spNodeClicked.IsSPSite && !spNodeClicked.IsLibrary)
                    {
                    return false;
                    }
                }
            else
            if (pointedElement is SPFolderNode)
                {
                SPFolderNode spFolderNodeClicked = pointedElement as SPFolderNode;

                if (spFolderNodeClicked != null && spFolderNodeClicked.DirInfo != null)
                    if (spFolderNodeClicked.DirInfo.IsLibrary || spFolderNodeClicked.DirInfo.IsSPSite)
                        if (!spFolderNodeClicked.DirInfo.IsRecycleBinContainer)
                            {
                            return true;
                            }
                    return false;
                }

            // Only a SharePointNode that passed the site/library check can still reach this test,
            // because the SPFolderNode branch has already returned.
            if (pointedElement is SharePointNode && (pointedElement as SharePointNode).IsRecycleBinContainer)
                {
                return false;
                }

            return true;
            }

        /// <summary>
        /// Returns false for null or empty input, no links found, a declined prompt or any
        /// exception. Returns true when no libraries were detected or the export step was reached.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> Execute(object[] items)
            {
            if (items == null)
                {
                return false;
                }
            if (items.Length == 0)
                {
                return false;
                }

            bool result = true;
            try
                {
                    
                // Clears the shared list so that results from an earlier run cannot be counted as
                // new.
                InternalClipboard.ResetList(); 
                ProgressWindow formControl = new ProgressWindow();
                formControl.Text = "External Sharing Links Report";
                formControl.MyData = items; 

                // The first phase runs on a thread-pool thread with the dialog as its state
                // object, while ShowDialog blocks here until that dialog is closed.
                System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(ConnectorManager.PrepareExportExternalSharingReport), formControl);
                formControl.ShowDialog();
                    

                if (InternalClipboard.GetList().Count <= 0)
                    {
                    MessageBox.Show("No Libraries detected in the selected location(s).", "External Sharing Links Report", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return result;
                    }

                using (var progressWindow = new ProgressWindowEx("External Sharing Links Report", InternalClipboard.GetList().Count))
                using (var cts = new CancellationTokenSource())
                    {
                    progressWindow.Text = "External Sharing Links Report";
                    progressWindow.StartPosition = FormStartPosition.CenterParent;
                    // Closing the progress window cancels the token. The resulting
                    // OperationCanceledException is swallowed below, so whatever was collected so
                    // far is still checked and reported.
                    progressWindow.FormClosing += (s, args) => cts.Cancel();
                    progressWindow.Shown += (s, e) => CenterToOwner(progressWindow, Program.mFrame);
                    progressWindow.Show(Program.mFrame);
                    // Disabled so the user cannot start other actions while the modeless window is
                    // shown; both finally blocks re-enable it.
                    Program.mFrame.Enabled = false;

                   // Progress<T> created on the UI thread posts callbacks back to that thread. A
                   // report can arrive after the window was closed, hence the IsDisposed check.
                   Progress<ItemCountProgress> itemProgress = new Progress<ItemCountProgress>(info =>
                    {
                        if (progressWindow.IsDisposed) return;
                        progressWindow.UpdateItemCount(info);
                    });
                    
                    try
                        {
                        // Passing the token to Task.Run means that, if cancellation happens before
                        // the task starts, the task never runs and the await throws
                        // OperationCanceledException.
                        await System.Threading.Tasks.Task.Run(
                            () =>
                                    {
                                    ConnectorManager.StartExportExternalSharingeReportEx(new ProgressWindow(), itemProgress, cts.Token);
                                    }, cts.Token);
                        }
                    catch (OperationCanceledException)
                        {
                        }
                    finally
                        {
                        if (!progressWindow.IsDisposed)
                            {
                            progressWindow.Close();
                            }
                        Program.mFrame.Enabled = true;
                        }
                    }

                if (InternalClipboard.GetList().Count <= 0)
                    {
                    MessageBox.Show("No External Sharing Links detected in the selected location(s).", "External Sharing Links Report", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                    }

                // converting
                List<ExternalSharingReportEntity> spNodes = new List<ExternalSharingReportEntity>();
                // Only ExternalSharingReportEntity items are copied; any other objects in the list
                // are skipped.
                foreach (object item in InternalClipboard.GetList())
                    {
                    if (item is ExternalSharingReportEntity)
                        spNodes.Add((ExternalSharingReportEntity)item);
                    }

                // The count in the prompt is the whole list's count, not spNodes.Count. No is the
                // default button, so pressing Enter cancels.
                if (MessageBox.Show(
                   String.Format("Do you want to generate the External Sharing Links Report for {0} links?", InternalClipboard.GetList().Count),
                   "External Sharing Links Report",
                   MessageBoxButtons.YesNo,
                   MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    {
                    return false;
                    }

                SharingLinksReportExporter excelExporter = new SharingLinksReportExporter();
                excelExporter.Generate(spNodes);                  
                }
            
            
            catch (Exception)
                {
                result = false;
                }
            finally
                {
                // Outer guard so an exception thrown outside the inner try still leaves the main
                // frame usable.
                if (Program.mFrame.Enabled == false)
                    Program.mFrame.Enabled = true;
                }

            return result;
            }

            
        /// <summary>
        /// Centres child over owner. For example, owner Left 100, Width 800 and child Width 400
        /// give x = 100 + (800 − 400) / 2 = 300; y is computed the same way from Top and Height.
        /// </summary>
        public static void CenterToOwner(Form child, Form owner)
            {
            child.StartPosition = FormStartPosition.Manual;
            child.Location = new System.Drawing.Point(owner.Left + (owner.Width - child.Width) / 2, owner.Top + (owner.Height - child.Height) / 2);
            }
        }
    }
