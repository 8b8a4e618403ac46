/*
 * Reads filter attribute values either from a SharePointNode or from a file on disk named by a
 * path string. GetInstance hands out one shared mapper. InitMapping fills dicAttMap once, and each
 * entry maps an attribute to itself. GetAttributeValueByAttributeName looks the requested
 * attribute up in that map and passes the result to GetValueFromSOLRIFENObject. That method
 * switches on the attribute, and custom SharePoint fields go on to
 * GetCustomFieldValueFromListItem. An attribute missing from the map, a missing file, or any
 * exception gives an empty string rather than an error.
 */
using Migrator.Common;
using ZetaLongPaths;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Migrator.Connectors
{  
    // SharePointSystemMapper ist Singelton
    public class SharePointSystemMapper : AttributeMapper
    {
        /// <summary>
        /// Set only after every entry has been added. If an Add fails partway through, the flag
        /// stays false.
        /// </summary>
        private bool m_bInitialized;
        /// <summary>
        /// Created on the first call to GetInstance and returned on every later call.
        /// </summary>
        private static SharePointSystemMapper m_mapper;

        /// <summary>
        /// Private, so instances can only be obtained through GetInstance.
        /// </summary>
        private SharePointSystemMapper()
            : base()
        {
            m_bInitialized = false;
        }

        /// <summary>
        /// Singelton muster
        /// </summary>
        /// <returns></returns>
        public static SharePointSystemMapper GetInstance()
        {
            if (m_mapper == null)
            {
                m_mapper = new SharePointSystemMapper();
            }

            return m_mapper;
        }

        /// <summary>
        /// Init SharePoint - SOLRIFEN Mapping für die SOLRIFEN Attributte 
        /// </summary>
        public override void InitMapping()
        {
            // Later calls return here, so the entries below are added only once.
            if (m_bInitialized)
            {
                return;
            }

            // The base mapping runs first, then the SharePoint and file-system attributes are
            // added. Any attribute absent from dicAttMap fails the TryGetValue lookup and yields
            // an empty string.
            base.InitMapping();

            dicAttMap.Add(AbstractFilterProvider.FilterAttributes.SP_FILE_NAME, AbstractFilterProvider.FilterAttributes.SP_FILE_NAME);
            dicAttMap.Add(AbstractFilterProvider.FilterAttributes.SP_DOC_TITLE, AbstractFilterProvider.FilterAttributes.SP_DOC_TITLE);
            dicAttMap.Add(AbstractFilterProvider.FilterAttributes.SP_DOC_AUTHOR, AbstractFilterProvider.FilterAttributes.SP_DOC_AUTHOR);
            dicAttMap.Add(AbstractFilterProvider.FilterAttributes.SP_DOC_MOD_DATE, AbstractFilterProvider.FilterAttributes.SP_DOC_MOD_DATE);
            dicAttMap.Add(AbstractFilterProvider.FilterAttributes.SP_FILE_EXTENSION, AbstractFilterProvider.FilterAttributes.SP_FILE_EXTENSION);
            dicAttMap.Add(AbstractFilterProvider.FilterAttributes.SP_DOC_CREATED_DATE, AbstractFilterProvider.FilterAttributes.SP_DOC_CREATED_DATE);
            dicAttMap.Add(AbstractFilterProvider.FilterAttributes.SP_CUSTOM_FIELD, AbstractFilterProvider.FilterAttributes.SP_CUSTOM_FIELD);
            dicAttMap.Add(AbstractFilterProvider.FilterAttributes.FS_FILE_NAME, AbstractFilterProvider.FilterAttributes.FS_FILE_NAME);
            dicAttMap.Add(AbstractFilterProvider.FilterAttributes.FS_FILE_EXTENSION, AbstractFilterProvider.FilterAttributes.FS_FILE_EXTENSION);
            dicAttMap.Add(AbstractFilterProvider.FilterAttributes.FS_FILE_SIZE, AbstractFilterProvider.FilterAttributes.FS_FILE_SIZE);
            dicAttMap.Add(AbstractFilterProvider.FilterAttributes.FS_FILE_CREATED_DATE, AbstractFilterProvider.FilterAttributes.FS_FILE_CREATED_DATE);
            dicAttMap.Add(AbstractFilterProvider.FilterAttributes.FS_FILE_MOD_DATE, AbstractFilterProvider.FilterAttributes.FS_FILE_MOD_DATE);

            this.m_bInitialized = true;
        }

        /// <summary>
        /// This function returns the attribute value as a string. If the attribute is not mapped then it will retuned
        /// as an empty string.
        /// </summary>
        /// <param name="objNode">SharePoint node or file path</param>
        /// <param name="attrEnum">attribute to read</param>
        /// <param name="customFiled">name of the custom field</param>
        /// <returns></returns>
        public override string GetAttributeValueByAttributeName(Object objNode, AbstractFilterProvider.FilterAttributes attrEnum, string customFiled)
        {
            // A null node or path gives an empty string.
            if (objNode == null)
            {
                return "";
            }

            // This initial value is only a placeholder for the out parameter of TryGetValue, which
            // overwrites it.
            AbstractFilterProvider.FilterAttributes sharepointAttribute = AbstractFilterProvider.FilterAttributes.SP_FILE_NAME;
            string strValueToReturn = "";

            // A SharePointNode takes this branch. Any other object is treated as a file path in
            // the else branch.
            SharePointNode spNode = objNode as SharePointNode;
            if (spNode != null)
            {
                // An exception from a node accessor is swallowed, and the result stays empty.
                try
                {
                    if (this.dicAttMap != null)
                    {
                        if (this.dicAttMap.TryGetValue(attrEnum, out sharepointAttribute))
                        {
                            // customFiled is passed through here, but it is only used for
                            // SP_CUSTOM_FIELD.
                            strValueToReturn = this.GetValueFromSOLRIFENObject(sharepointAttribute, spNode, customFiled);
                        }
                    }    
                }
                catch (Exception)
                {
                    // Do nothing if some attributes are not available
                }
            }
            else
            {
                try
                {
                    // An object that is neither a node nor a string becomes a null path here.
                    // Whatever then throws is caught below, giving an empty string.
                    string strFilePFath = objNode as string;
                    ZlpFileInfo zlFile = new ZlpFileInfo(strFilePFath);
                    if (zlFile.Exists)
                    {
                        if (this.dicAttMap != null)
                        {
                            if (this.dicAttMap.TryGetValue(attrEnum, out sharepointAttribute))
                            {
                                // File lookups pass an empty custom field name, because custom
                                // fields exist only on SharePoint nodes.
                                strValueToReturn = this.GetValueFromSOLRIFENObject(sharepointAttribute, strFilePFath, "");
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
            return strValueToReturn;
        }

        /// <summary>
        /// Der Wert für das Attribut aus dem SharePoint Knoten oder der Datei
        /// </summary>
        /// <param name="fAtt"></param>
        /// <param name="objNode"></param>
        /// <param name="customField"></param>
        /// <returns></returns>
        private string GetValueFromSOLRIFENObject(AbstractFilterProvider.FilterAttributes fAtt, Object objNode, string customField) 
        {
            // Repeats the caller's null guard.
            if (objNode == null)
            {
                return "";
            }

            string strRet = "";
            SharePointNode spNode = objNode as SharePointNode;
            if (spNode != null)
            {
               
                // Only SP_* attributes are handled for nodes. An FS_* attribute reaches default
                // and returns empty. SP_DOC_TITLE reads Name.
                switch (fAtt)
                {
                    case AbstractFilterProvider.FilterAttributes.SP_FILE_NAME:
                        strRet = spNode.FileName;
                        break;

                    case AbstractFilterProvider.FilterAttributes.SP_DOC_TITLE:
                        strRet = spNode.Name;
                        break;

                    case AbstractFilterProvider.FilterAttributes.SP_DOC_MOD_DATE:
                        strRet = spNode.ModDate;
                        break;

                    case AbstractFilterProvider.FilterAttributes.SP_DOC_CREATED_DATE:
                        strRet = spNode.CreatedDate;
                        break;

                    case AbstractFilterProvider.FilterAttributes.SP_FILE_EXTENSION:
                        strRet = spNode.FileType;
                        break;

                    case AbstractFilterProvider.FilterAttributes.SP_DOC_AUTHOR:
                        strRet = spNode.Author;
                        break;

                    case AbstractFilterProvider.FilterAttributes.SP_CUSTOM_FIELD:
                        strRet = this.GetCustomFieldValueFromListItem(spNode.SpNodeFieldValues, customField);
                        break;

                    default:
                        return "";
                }

                // An empty value or "?" counts as missing. Only SP_FILE_NAME gets a fallback: Name
                // plus the file type unless Name already ends with it. For example, Name "Report"
                // with FileType "docx" gives "Report.docx", while Name "Report.docx" stays
                // unchanged. A null Name with a non-empty FileType throws here, and
                // GetAttributeValueByAttributeName catches it and returns "".
                if (string.IsNullOrEmpty(strRet) || strRet == "?")
                {   // ohne Dateiendung ist es schlechter, das muss abgefragt werden
                    if (AbstractFilterProvider.FilterAttributes.SP_FILE_NAME == fAtt)
                    {
                        strRet = spNode.Name;

                        if (!string.IsNullOrEmpty(spNode.FileType))
                        {
                            if (!strRet.EndsWith("." + spNode.FileType))
                            {
                                strRet = string.Format("{0}.{1}", strRet, spNode.FileType);
                            }
                        }
                    }
                }
            }
            else
            {
                // For a path that does not exist, strRet stays empty.
                string strFilePFath = objNode as string;

                ZlpFileInfo zlFile = new ZlpFileInfo(strFilePFath);
                if (zlFile.Exists)
                {
                    double fileSize;
                    switch (fAtt)
                    {
                        case AbstractFilterProvider.FilterAttributes.FS_FILE_NAME:
                            strRet = FSHelper.GetFileNameSafe(strFilePFath);
                            break;

                        case AbstractFilterProvider.FilterAttributes.FS_FILE_EXTENSION:
                            strRet = FSHelper.GetExtensionSafe(strFilePFath);
                            // Drops the first character, the dot, so ".pdf" becomes "pdf". An
                            // empty or one-character result is left as it is.
                            if (strRet.Length > 1)
                            {
                                strRet = strRet.Substring(1); // ohne den Punkt
                            }
                            break;

                        case AbstractFilterProvider.FilterAttributes.FS_FILE_SIZE:
                            // Bytes are divided by 1024 and formatted with two decimals under the
                            // current culture. For example, 1536 bytes gives 1.5, shown as "1.50"
                            // or "1,50" depending on the culture.
                            fileSize= (double) zlFile.Length/1024.0; // in KB
                            strRet = string.Format("{0}", fileSize.ToString("N2")); 
                            break;

                        case AbstractFilterProvider.FilterAttributes.FS_FILE_CREATED_DATE:
                            DateTime t;
                            System.IFormatProvider culture = new System.Globalization.CultureInfo("de-DE");
                            // The creation time is written out and parsed back with the same de-DE
                            // culture, then printed as day.month.year. The dots in that pattern
                            // are literal, and the time of day is dropped.
                            t = System.DateTime.Parse(zlFile.CreationTime.ToString(culture), culture, System.Globalization.DateTimeStyles.AssumeLocal);
                            strRet = t.ToString("dd.MM.yyyy");
                            break;

                        case AbstractFilterProvider.FilterAttributes.FS_FILE_MOD_DATE:
                            System.IFormatProvider culture2 = new System.Globalization.CultureInfo("de-DE");
                            // This reuses t, which is declared in the previous case. Both cases
                            // share the switch block's scope, so moving that declaration breaks
                            // this case.
                            t = System.DateTime.Parse(zlFile.LastWriteTime.ToString(culture2), culture2, System.Globalization.DateTimeStyles.AssumeLocal);
                            strRet = t.ToString("dd.MM.yyyy");
                            break;

                        default:
                            return "";
                    }
                }
            }

            return strRet;
        }


        /// <summary>
        /// Get the value of a custom field from the field values of the list item
        /// </summary>
        /// <param name="fileds"></param>
        /// <param name="strKey">Feldname</param>
        /// <returns></returns>
        private string GetCustomFieldValueFromListItem(Dictionary<string, Object> fileds, string strKey)
        {
            try
            {   
                // A missing dictionary, an empty dictionary, an empty key or an absent key returns
                // the ignore value from AbstractFilterProvider. A key that is present but holds
                // null returns "" instead, so the two outcomes differ.
                if(fileds == null || fileds.Count == 0 || string.IsNullOrEmpty(strKey))
                {
                    return AbstractFilterProvider.GetIgnoreFiledValue();
                }

                if(!fileds.ContainsKey(strKey))
                {
                    return AbstractFilterProvider.GetIgnoreFiledValue();
                }

                if (fileds[strKey] == null)
                {
                    return "";
                }

                // In the SharePoint client library, FieldUserValue derives from FieldLookupValue.
                // The cast exposes LookupValue, the user's display text.
                if (fileds[strKey] is Microsoft.SharePoint.Client.FieldUserValue)
                {
                    return ((Microsoft.SharePoint.Client.FieldLookupValue)(fileds[strKey] as Microsoft.SharePoint.Client.FieldUserValue)).LookupValue;
                }

                // Any other field value falls back to its ToString.
                return fileds[strKey].ToString();
            }
            catch(Exception)
            {
                // Any exception while reading the field also yields the ignore value.
                return AbstractFilterProvider.GetIgnoreFiledValue();
            }
        }
    }
}
