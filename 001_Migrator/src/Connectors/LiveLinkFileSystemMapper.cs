/*
 * Supplies filter attribute values either from a Livelink node or from a local file, through one
 * shared mapper instance. GetInstance lazily creates that instance, and InitMapping fills
 * dicAttMap with identity entries for the LL_ and FS_ attributes. GetAttributeValueByAttributeName
 * resolves the requested attribute through that map and hands it to GetValueFromSOLRIFENObject. A
 * LiveLinkNode argument is read from its properties, and a string is treated as a file path. A
 * null argument, a path to a missing file or a caught exception yields an empty string.
 */
using System;
using System.IO;
using System.Globalization;

namespace Migrator.Connectors
{
    public class LiveLinkFileSystemMapper : AttributeMapper
    {
	#region Members

        /// <summary>
        /// Flag whether the class is initialized or not.
        /// </summary>
        private Boolean m_bInitialized;

        /// <summary>
        /// The single instance of the mapper.
        /// </summary>
        private static LiveLinkFileSystemMapper m_mapper;

	#endregion
    
	#region Methods

        /// <summary>
        /// Use this constructor only by inheriting classes. Otherwise the direct use of it is prohibited. Use the
        /// GetInstance function instead.
        /// </summary>
        private LiveLinkFileSystemMapper() : base()
        {
            m_bInitialized = false;
        }

        /// <summary>
        /// See reason for existence of such function in "LiveLinkAttributeMapper" class! 
        /// </summary>
        /// <returns></returns>
        public static LiveLinkFileSystemMapper GetInstance()
        {
            // The instance is created on the first call, and later calls return the same object,
            // so the initialized flag and the map are shared by all users.
            if (m_mapper == null)
            {
                m_mapper       = new LiveLinkFileSystemMapper();
            }
            return m_mapper;
        }

        /// <summary>
        /// Inits mapping of the attributes.
        /// </summary>
        public override void InitMapping()
        {
            // Free
            if (m_bInitialized)
            {
                 // Later calls return at once, so neither base.InitMapping nor the Add calls below
                 // run a second time for the shared instance.
                 return;
            }

            // Base init
            base.InitMapping();

            // Add new items
            dicAttMap.Add(AbstractFilterProvider.FilterAttributes.LL_FILE_NAME, AbstractFilterProvider.FilterAttributes.LL_FILE_NAME);
            // Every entry maps an attribute to itself, so a lookup returns the requested attribute
            // unchanged. Entries added by base.InitMapping are kept alongside these.
            dicAttMap.Add(AbstractFilterProvider.FilterAttributes.LL_OBJECT_NAME, AbstractFilterProvider.FilterAttributes.LL_OBJECT_NAME);
            dicAttMap.Add(AbstractFilterProvider.FilterAttributes.LL_DOC_OWNER, AbstractFilterProvider.FilterAttributes.LL_DOC_OWNER);
            dicAttMap.Add(AbstractFilterProvider.FilterAttributes.LL_DOC_AUTHOR, AbstractFilterProvider.FilterAttributes.LL_DOC_AUTHOR);
            dicAttMap.Add(AbstractFilterProvider.FilterAttributes.LL_DOC_MOD_DATE, AbstractFilterProvider.FilterAttributes.LL_DOC_MOD_DATE);
            dicAttMap.Add(AbstractFilterProvider.FilterAttributes.LL_FILE_EXTENSION, AbstractFilterProvider.FilterAttributes.LL_FILE_EXTENSION);
            dicAttMap.Add(AbstractFilterProvider.FilterAttributes.LL_FILE_SIZE, AbstractFilterProvider.FilterAttributes.LL_FILE_SIZE);
            
            // The FS_ attributes are mapped to themselves in the same way; they are read from a
            // file path rather than from a node.
            dicAttMap.Add(AbstractFilterProvider.FilterAttributes.FS_FILE_NAME, AbstractFilterProvider.FilterAttributes.FS_FILE_NAME);
            dicAttMap.Add(AbstractFilterProvider.FilterAttributes.FS_FILE_EXTENSION, AbstractFilterProvider.FilterAttributes.FS_FILE_EXTENSION);
            dicAttMap.Add(AbstractFilterProvider.FilterAttributes.FS_FILE_SIZE, AbstractFilterProvider.FilterAttributes.FS_FILE_SIZE);
            dicAttMap.Add(AbstractFilterProvider.FilterAttributes.FS_FILE_CREATED_DATE, AbstractFilterProvider.FilterAttributes.FS_FILE_CREATED_DATE);
            dicAttMap.Add(AbstractFilterProvider.FilterAttributes.FS_FILE_MOD_DATE, AbstractFilterProvider.FilterAttributes.FS_FILE_MOD_DATE);

            // Set flag
            m_bInitialized = true;
        }

        /// <summary>
        /// Gets attribute value for attribute with the specified logical name.
        /// </summary>
        /// <param name="objNode"></param>
        /// <param name="attrEnum"></param>
        /// <param name="customFiled"></param>
        /// <returns></returns>
        public override string GetAttributeValueByAttributeName(Object objNode, 
                                                                AbstractFilterProvider.FilterAttributes attrEnum, 
                                                                string customFiled)
        {
            if (objNode == null)
            {
                // A null argument gives an empty string before the map is consulted.
                return "";
            }

            AbstractFilterProvider.FilterAttributes fAttr = AbstractFilterProvider.FilterAttributes.LL_FILE_NAME;
            string strValue = "";

            // A LiveLinkNode is read from its properties; any other object goes to the file branch
            // below.
            LiveLinkNode llNode = objNode as LiveLinkNode;
            if (llNode != null)
            {
                try
                {
                    if (dicAttMap != null)
                    {
                        // The LL_FILE_NAME preset does not survive this call, since the callee
                        // must assign its out argument. The return value is ignored, so an
                        // attribute missing from the map goes on with whatever TryGetValue leaves
                        // there.
                        dicAttMap.TryGetValue(attrEnum, out fAttr);
                        // Passing the node sends the helper down its Livelink branch, where FS_
                        // attributes reach the default case and give an empty string.
                        strValue = GetValueFromSOLRIFENObject(fAttr, llNode);
                    }
                }
                catch (Exception ex)
                {
                    // An exception leaves strValue empty, because the assignment happens only
                    // after the helper returns.
                    ex.ToString();
                }
            }
            else
            {
                try
                {
                    // "as" yields null for a non-string object, and File.Exists is false for null.
                    // Such an argument and a path to a missing file therefore both return an empty
                    // string.
                    string path = objNode as string;
                    if (File.Exists(path))
                    {
                        if (dicAttMap != null)
                        {
                            dicAttMap.TryGetValue(attrEnum, out fAttr);
                            // A path sends the helper down its file branch, where LL_ attributes
                            // give an empty string.
                            strValue = GetValueFromSOLRIFENObject(fAttr, path);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
            return strValue;
        }
               
        /// <summary>
        /// Gets the one from the specified Livelink node. Both of them must be compatible to each 
        /// others to get the correct results.
        /// </summary>
        /// <param name="fAtt"></param>
        /// <param name="objNode"></param>
        /// <returns></returns>
        private string GetValueFromSOLRIFENObject(AbstractFilterProvider.FilterAttributes fAtt, Object objNode)
        {
            if (objNode == null)
            {
                return "";
            }

            string strValue = "";
            LiveLinkNode llNode = objNode as LiveLinkNode;
            if (llNode != null)
            {
                switch (fAtt)
                {
                    case AbstractFilterProvider.FilterAttributes.LL_FILE_NAME:
                        strValue = llNode.FileName;
                        break;
                    case AbstractFilterProvider.FilterAttributes.LL_OBJECT_NAME:
                        strValue = llNode.Name;
                        break;
                    case AbstractFilterProvider.FilterAttributes.LL_DOC_OWNER:
                        strValue = llNode.Owner;
                        break;
                    case AbstractFilterProvider.FilterAttributes.LL_DOC_AUTHOR:
                        strValue = llNode.Author;
                        break;
                    case AbstractFilterProvider.FilterAttributes.LL_DOC_MOD_DATE:
                        strValue = llNode.ModDate;
                        break;
                    case AbstractFilterProvider.FilterAttributes.LL_FILE_EXTENSION:
                        strValue = llNode.FileType;
                        break;
                    case AbstractFilterProvider.FilterAttributes.LL_FILE_SIZE:     
                        strValue = llNode.SizeString;
                        break;
                    default:
                        // Returning here skips the file-name fallback below for attributes this
                        // branch does not handle.
                        return "";
                }

                // Correct a file name if it is necessary
                // Note:    In LL database 9.7.1 there are many documents with the empty extention and thefore with empty File Name.
                //          A proper file name should be supplied for every document
                if ((String.IsNullOrEmpty(strValue) || strValue == "?") && AbstractFilterProvider.FilterAttributes.LL_FILE_NAME == fAtt)
                {
                    // An empty or "?" file name falls back to the node name plus its file type.
                    // The name "Report" with type "pdf" gives "Report.pdf", the name "Report.pdf"
                    // stays as is, and an empty type leaves just the name.
                    strValue = llNode.Name;
                    if (!String.IsNullOrEmpty(llNode.FileType) && !strValue.EndsWith("." + llNode.FileType))
                    {
                        strValue = String.Format("{0}.{1}", strValue, llNode.FileType);
                    }
                }
            }
            else
            {
                string sPath = objNode as string;
                // A path to a missing file skips the switch and returns the empty initial value.
                if (File.Exists(sPath) == true)
                {
                    switch (fAtt)
                    {
                        case AbstractFilterProvider.FilterAttributes.FS_FILE_NAME:
                            strValue = Path.GetFileName(sPath);
                            break;
                        case AbstractFilterProvider.FilterAttributes.FS_FILE_EXTENSION:
                            // Path.GetExtension keeps the leading dot, so ".docx" becomes "docx".
                            // A file without an extension yields an empty string, which the length
                            // check leaves unchanged.
                            strValue = strValue = Path.GetExtension(sPath);
                            if (strValue.Length > 1)
                            {
                                strValue = strValue.Substring(1);
                            }
                            break;
                        case AbstractFilterProvider.FilterAttributes.FS_FILE_SIZE:
                            FileInfo fi = new FileInfo(sPath);
                            // Bytes are shown as kilobytes with two decimals in the current
                            // culture; e.g. 1536000 bytes gives 1500 KB, printed as "1,500.00"
                            // under en-US.
                            double dSize = fi.Length / 1024.0;
                            strValue = String.Format("{0}", dSize.ToString("N2"));
                            break;
                        case AbstractFilterProvider.FilterAttributes.FS_FILE_CREATED_DATE:
                            FileInfo fiCDate = new FileInfo(sPath);
                            // The creation time is written out and parsed back with the same de-DE
                            // culture. Only its date part reaches the result, printed as day,
                            // month and four-digit year separated by dots.
                            IFormatProvider culture = new CultureInfo("de-DE", true);
                            DateTime dt = DateTime.Parse(fiCDate.CreationTime.ToString(culture), culture, DateTimeStyles.AssumeLocal);
                            strValue = dt.ToString("dd.MM.yyyy");
                            break;
                        case AbstractFilterProvider.FilterAttributes.FS_FILE_MOD_DATE:
                            FileInfo fiADate = new FileInfo(sPath);
                            // This repeats the creation-date round trip, applied to the last write
                            // time.
                            IFormatProvider cultureM = new CultureInfo("de-DE", true);
                            DateTime dmod = DateTime.Parse(fiADate.LastWriteTime.ToString(cultureM), cultureM, DateTimeStyles.AssumeLocal);
                            strValue = dmod.ToString("dd.MM.yyyy");
                            break;
                        default:
                            return "";
                    }                  
                }
            }
            // For a Livelink node this is the property value, possibly corrected by the file-name
            // fallback; for a path it is the formatted file value.
            return strValue;
        }

    #endregion
}
}
