/*
 * Opens a file with the application that the operating system associates with it. Local files are
 * started directly through Process.Start. A SharePoint document is downloaded into a new temporary
 * folder and started from there, while a reserved SharePoint item is started from its site and
 * path instead. IsEnabled accepts local files, local folders and any SharePoint node, and the
 * public OpenFile dispatches on the object type, delegating local paths to the private string
 * overload.
 */
using ClosedXML.Excel;
using Migrator.Connectors;
using Migrator.Common;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using ZetaLongPaths;
using ZetaLongPaths.Native;

namespace Migrator.Commands
{
    internal class CmdOpenFileByDefaultApp
    {
        /// <summary>
        /// Checks whether the current item could be opened.
        /// </summary>
        /// <param name="pointedElement">selected item</param>
        public static bool IsEnabled(object pointedElement)
        {
            if (pointedElement == null)
            {
                return false;
            }
            // A ZlpDirectoryInfo is accepted here, but OpenFile below has no branch for it, so it
            // reaches the final false return.
            if (pointedElement is ZlpFileInfo || pointedElement is ZlpDirectoryInfo)
            {
                return true;
            }
            if (pointedElement is SharePointNode)
            {
                if (pointedElement is SharePointNode)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Opens the given file
        /// </summary>
        /// <param name="objNode">given file</param>
        public static bool OpenFile(object objNode)
        {
            if (objNode == null)
            {
                return false;
            }

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                if (objNode is ZlpFileInfo)
                {
                    var fsentry = objNode as ZlpFileInfo;
                    if (fsentry != null)
                    {
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        return OpenFile(fsentry.FullName);
                    }
                }
                else
                    if (objNode is SharePointNode)
                {
                    var spNode = objNode as SharePointNode;
                    if (spNode != null)
                    {
                        // Each open gets its own randomly named subfolder, so opening the same
                        // document twice writes to separate folders; the random name is appended
                        // by plain string concatenation.
                        string strTmpDir = FSHelper.GetTempDirectory("FilesToOpen");
                        strTmpDir += Path.GetRandomFileName();

                        _ = ZlpIOHelper.CreateDirectory(strTmpDir);

                        // Without the folder nothing can be downloaded, so the method gives up
                        // with false.
                        if (!ZlpIOHelper.DirectoryExists(strTmpDir) == true)
                        {
                            return false;
                        }

                        string strSrcFilePath = "";

                        if (objNode is SharePointNode)
                        {
                            strSrcFilePath = spNode.FileName;

                            if (!(spNode.IsReserved))
                            {
                                strSrcFilePath = spNode.FileName;

                                // For a version node, the local file name is derived from the file
                                // name and the version label; the downloaded file is looked up
                                // under that derived name below.
                                if (spNode is SharePointVersionNode)
                                {
                                    string verNbr = (spNode as SharePointVersionNode).VersionLabel;
                                    strSrcFilePath = Common.Utilities.GetGestinationFileName(strSrcFilePath, verNbr, LicenseUtil.Configuration.SOLRIFENType.SharePoint);
                                }

                                SharePointConnector.DownloadFileFromSPtoFS(spNode, strTmpDir);

                                // Attribute errors are ignored; whether the file exists is checked
                                // before it is started below.
                                try
                                {
                                    string tmpFile = ZlpPathHelper.Combine(strTmpDir, strSrcFilePath);
                                    ZetaLongPaths.Native.FileAttributes attributes = ZlpIOHelper.GetFileAttributes(tmpFile);
                                    attributes |= ZetaLongPaths.Native.FileAttributes.Normal;
                                    ZlpIOHelper.SetFileAttributes(tmpFile, attributes);
                                }
                                catch (Exception)
                                {

                                }
                            }
                            else
                            {
                                // A reserved item is not downloaded; its site and path are joined
                                // and passed to Process.Start as one string.
                                _ = Process.Start(spNode.ParentSite + spNode.FullPath);
                                return true;
                            }
                        }
                        // Nothing is started when no file with the expected name was downloaded.
                        string strFullPath = ZlpPathHelper.Combine(strTmpDir, strSrcFilePath);
                        if (ZlpIOHelper.FileExists(strFullPath))
                        {
                            _ = Process.Start(strFullPath);
                        }
                    }
                }
            }
            catch (Exception)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                return false;
            }
            // The SharePoint download path and unmatched types both end here with false; only the
            // local-file branch returns the helper's result.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            return false;
        }

        private static bool OpenFile(string strFilePath)
        {
            if (string.IsNullOrEmpty(strFilePath))
            {
                return false;
            }
            try
            {
                if (string.IsNullOrEmpty(strFilePath))
                {
                    return false;
                }
                // Any exception from starting the file is shown in a dialog rather than passed on,
                // and the return value stays true after that dialog.
                _ = Process.Start(strFilePath);
            }
            catch (Exception ex)
            {
                _ = MessageBox.Show(string.Format("The file cannot be opened due to the following reason:\n\n{0}", ex.Message),
                  "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return true;
        }
    }
}
