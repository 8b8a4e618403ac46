using System;
using System.Drawing;
using System.IO;

namespace Migrator.Views
{
    /// <summary>
    /// Small (16x16) icon for a path. The icon associated with an existing file is used where the
    /// platform gives one; otherwise, as for bare names and SharePoint files, a generic icon.
    /// </summary>
    public static class ShellIcon
    {
        public static Icon GetSmallIcon(string path)
        {
            Icon icon = null;
            try
            {
                if (File.Exists(path))
                    icon = Icon.ExtractAssociatedIcon(path);
            }
            catch (Exception)
            {
            }
            if (icon == null)
                icon = SystemIcons.WinLogo;

            try
            {
                Bitmap bmp = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.DrawIcon(icon, new Rectangle(0, 0, 16, 16));
                }
                return Icon.FromHandle(bmp.GetHicon());
            }
            catch (Exception)
            {
                return icon;
            }
        }
    }
}
