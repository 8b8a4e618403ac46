using System;
using System.Data.Common;
using System.Diagnostics;
using System.Windows.Forms;

namespace Migrator.Dialogs
{
    public static class ProjectWizardUtility
    {
        /// <summary>
        /// Returns true if we're at design time
        /// </summary>
        public static bool IsDesignTime()
        {
            // True only when the hosting process is named devenv, ignoring case.
            return Process.GetCurrentProcess().ProcessName.ToLower() == "devenv";
        }
    }
}
