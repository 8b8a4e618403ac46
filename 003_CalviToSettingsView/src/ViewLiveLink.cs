/*
 * Holds the connection and download options as plain fields behind public properties, so reading
 * or setting a property reads or writes its field directly. Attributes from System.ComponentModel,
 * plus OrderedDisplayName, attach a category, description and display text to each property, for
 * tools that show and edit these options. Two properties are placed under a "Using UTF-8" category
 * and four under "Misc".
 */
using CalviTo.Settings.Utilites;
using CalviTo.Settings.View;
using System.ComponentModel;

namespace CalviTo.Settings.View
{
    internal class ViewLiveLink
    {
        /// <summary>
        /// Has no initializer, so VersionFileNaming returns null until a value is assigned.
        /// </summary>
        string m_LL_FileNamingForDownloadedVersions;
        /// <summary>
        /// UTF-8 encoding is on for a new instance.
        /// </summary>
        bool m_LL_UseUTF8forEncoding = true;
        /// <summary>
        /// Dates and author/owner copying start enabled; a caller must set these to false to turn
        /// them off.
        /// </summary>
        bool m_bKeepModifiedCreatedDates = true;
        bool m_bKeepAuthorAndOwner = true;
        /// <summary>
        /// Unlike the other flags, truncation starts off because a bool field defaults to false.
        /// </summary>
        bool m_bPreventPathTooLong;

        public ViewLiveLink()
        {

        }

        [DefaultValue("")]
        [Category("Misc")]
        [Description("Set the Filenaming Schema for downloading Document Versions. Avaiable variables (placeholders, which will be replaced during download by concrete values):  $VersionFilename$, $VersionNumber$")]
        [OrderedDisplayName(1, 6, "Filename Schema for Versions")]
        public string VersionFileNaming
        {
            get { return m_LL_FileNamingForDownloadedVersions; }
            set { m_LL_FileNamingForDownloadedVersions = value; }
        }

        [DefaultValue("")]
        [Category("Misc")]
        [Description("Define if the original Created and Modified Date should be copied to the migrated files (download only)")]
        [OrderedDisplayName(1, 6, "Keep original Created and Modified Date")]
        public bool KeepModifiedCreatedDates  
        {
            get { return m_bKeepModifiedCreatedDates; }
            set { m_bKeepModifiedCreatedDates = value; }
        }

        [DefaultValue("")]
        [Category("Misc")]
        [Description("Define if LiveLink Author and Owner user names should be copied as Custom Metadata to the migrated files (DOC, XLS and PDF files only)")]
        [OrderedDisplayName(1, 6, "Keep Author and Owner user names")]
        public bool KeepAuthorAndOwner
        {
            get { return m_bKeepAuthorAndOwner; }
            set { m_bKeepAuthorAndOwner = value; }
        }

		[DefaultValue("")]
		[Category("Misc")]
		[Description("Truncate folder and file names, if the directory name comes near to 248 characters, or the fully qualified file name comes near to 260 characters")]
		[OrderedDisplayName(2, 6, "Truncate folder and file names")]
		public bool PreventPathTooLong
		{
			get { return m_bPreventPathTooLong; }
			set { m_bPreventPathTooLong = value; }
		}

        /// <summary>
        /// The only property here without a DefaultValue attribute, and the only one outside the
        /// "Misc" category.
        /// </summary>
        [Category("Using UTF-8")]
        [Description("Define if the LiveLink connection should use UTF-8 Encoding")]
        [OrderedDisplayName(1, 6, "UTF-8")]
        public bool UseUTF8forEncoding
        {
            get { return m_LL_UseUTF8forEncoding; }
            set { m_LL_UseUTF8forEncoding = value; }
        }
    }
}
