/*
 * Defines filter attribute and condition codes and evaluates one stored FilterCondition against an
 * item. AnalyzeCondition asks the AttributeMapper in m_pAttMapper for the item's attribute value
 * as a string. ProcessFiltering then compares that value with the condition value as a date, a
 * number or case-insensitive text, depending on the attribute. Subclasses supply the attribute
 * lists, validation and mapper. The base versions return no attributes and accept every condition
 * and value, and GetConditionList gives all conditions with their display names.
 */
using System;
using System.Collections.Generic;
using Migrator.LicenseUtil;
using System.Reflection;
using log4net;
using System.Diagnostics.Eventing.Reader;
using Migrator.DataBase;

namespace Migrator.Connectors
{
    public class AbstractFilterProvider
    {
        private static readonly Type classType = MethodBase.GetCurrentMethod().DeclaringType;
        private static readonly ILog log = LogManager.GetLogger(classType);
       
        // special string that could be saved as property if this property should be ignored during the processing
        public static string m_gIgnoreField = "489F6287-6864-4686-9E8B-48F4D1CCCF58"; 

        /// <summary>
        /// Values are cast from the stored FilterCondition.AttributeID, so each number must stay
        /// fixed once conditions are saved.
        /// </summary>
        public enum FilterAttributes
        {
            FS_FILE_NAME = 1,
            FS_FILE_SIZE = 2,
            FS_FILE_EXTENSION = 3,
            FS_FILE_CREATED_DATE = 4,
            FS_FILE_MOD_DATE = 5,
            LL_FILE_NAME = 6,
            LL_OBJECT_NAME = 7,
            LL_FILE_EXTENSION = 8,
            LL_FILE_SIZE = 9,
            LL_DOC_AUTHOR = 10,
            LL_DOC_OWNER = 11,
            LL_DOC_CREATED_DATE = 12,
            LL_DOC_MOD_DATE = 13,
            LL_DOC_IS_MAJORVERSION = 14,
            LL_DOC_IS_MINORVERSION = 15,
            SP_FILE_NAME = 16,
            SP_DOC_TITLE = 17,
            SP_FILE_EXTENSION = 18,
            SP_DOC_AUTHOR = 19,
            SP_DOC_CREATED_DATE = 20,
            SP_DOC_MOD_DATE = 21,
            SP_CUSTOM_FIELD = 22
        };

        /// <summary>
        /// Values are cast from FilterCondition.ConditionID in AnalyzeCondition, so these numbers
        /// carry meaning in saved conditions.
        /// </summary>
        public enum FilterConditions
        {          
            EQUAL = 1,
            BIGGER = 2,
            LESS = 3,
            CONTAINS = 4,
            NOTEQUAL = 5,
            CONTAINSNOT = 6,
            IS_IN_LIST = 7,
            IS_NOT_IN_LIST = 8
        }

        /// <summary>
        /// Must be assigned before AnalyzeCondition runs; it turns an item plus an attribute code
        /// into the string compared here.
        /// </summary>
        protected AttributeMapper m_pAttMapper;

        public AbstractFilterProvider()
        {

        }
        /// <summary>
        /// The base version knows no attributes, so GetFilterAttributeName returns "" unless a
        /// subclass overrides this.
        /// </summary>
        public virtual Dictionary<FilterAttributes, string> GetAttributeList(Configuration.SOLRIFENType solrifenType)
        {
            return new Dictionary<FilterAttributes, string>();
        }

        public virtual bool ValidateCondition(FilterConditions fCondition, FilterAttributes fAttribute)
        {
            return true;
        }

        public static string GetIgnoreFiledValue()
        {
            return m_gIgnoreField;
        }

        public virtual bool ValidateFilterValue(FilterAttributes fAttribute, object value)
        {
            return true;
        }

        /// <summary>
        /// Searches the FileSystem list first, then the SharePoint list. An attribute found in
        /// neither gives "".
        /// </summary>
        public virtual string GetFilterAttributeName(FilterAttributes fAtt)
        {
            string strVal = "";
            if (GetAttributeList(Configuration.SOLRIFENType.FileSystem).TryGetValue(fAtt, out strVal))
            {
                return strVal;
            }
            else
            {
                if(string.IsNullOrEmpty(strVal) && GetAttributeList(Configuration.SOLRIFENType.SharePoint).TryGetValue(fAtt, out strVal))
                {
                    return strVal;
                }
            }
            return "";
        }

        public virtual string GetFilterConditionName(FilterConditions fCondition)
        {
            string strVal = "";
            if (GetConditionList().TryGetValue(fCondition, out strVal))
            {
                return strVal;
            }
            return "";
        }

        /// <summary>
        /// Returns false at once for a custom SharePoint field holding the ignore marker. Such
        /// items never match any condition, including the negated ones.
        /// </summary>
        public virtual bool AnalyzeCondition(FilterCondition fCondition, object solrifenObject)
        {
            string strSOLRIFENValue = m_pAttMapper.GetAttributeValueByAttributeName(solrifenObject, (FilterAttributes)fCondition.AttributeID, fCondition.CustomFieldName);

            var fAtt = (FilterAttributes)fCondition.AttributeID;
            if (fAtt == FilterAttributes.SP_CUSTOM_FIELD && strSOLRIFENValue == m_gIgnoreField)
            {
                return false; // special string that could be saved as property if this property should be ignored during the processing
            }

            return ProcessFiltering(strSOLRIFENValue, (FilterConditions)fCondition.ConditionID, fCondition.ConditionValue, fAtt);
        }       

        /// <summary>
        /// Both strings are first tried as doubles, and the switch then picks the comparison from
        /// the condition and the attribute kind. Any path that cannot compare, such as a failed
        /// parse or an unsupported pairing, leaves the result false.
        /// </summary>
        public virtual bool ProcessFiltering(string strSOLRIFENValue, FilterConditions fCondition, string strConditionValue, FilterAttributes fAttribute)
        {
            bool bRet = false;

            double lConditionVal = -1;
            double lSOLRIFENVal = -1;
            bool bNumbersParsed = false;

            // If either value fails to parse, bNumbersParsed stays false and every numeric
            // comparison gives false. For example, size "2048" with condition "1k" neither equals,
            // differs, exceeds nor falls below.
            try
            {
                lSOLRIFENVal  = Convert.ToDouble(strSOLRIFENValue);
                lConditionVal = Convert.ToDouble(strConditionValue);
                bNumbersParsed = true;
            }
            catch(Exception ex)
            {
            }

            switch (fCondition)
            {
                case FilterConditions.EQUAL:
                    {
                        // Only the part of the item value before the first space is converted, so
                        // its time portion is dropped and dates compare by day. The condition
                        // value is converted whole, so a time written there makes equality with a
                        // bare date fail.
                        if (IsDateTime(fAttribute))
                        {
                            try
                            {
                                var strDate = strSOLRIFENValue.Split(' ')[0];
                                DateTime dtmpFDate = Convert.ToDateTime(strDate);
                                DateTime dtmpScond = Convert.ToDateTime(strConditionValue);
                                
                            if(DateTime.Compare(dtmpFDate, dtmpScond) == 0)
                            {
                                    bRet = true;
                            }
                            }
                            catch(Exception ex)
                            {
                                // An unparseable date is only logged at debug level and counts as
                                // no match.
                                string strInfo = "Compare Dates " + strSOLRIFENValue + " <> " + strConditionValue;
                                log.DebugFormat("ProcessFiltering: {0}, exception: {1}", strInfo, ex.Message);
                            }
                        }
                        else if (IsDigit(fAttribute))
                        {
                            if(bNumbersParsed && lSOLRIFENVal == lConditionVal)
                            {
                                bRet = true;
                            }
                        }
                        else
                        {
                            // Text equality ignores case and surrounding spaces. An empty item
                            // value never matches.
                            if (!String.IsNullOrEmpty(strSOLRIFENValue))
                            {
                                if(strSOLRIFENValue.Trim().ToLower() == strConditionValue.Trim().ToLower())
                                {
                                    bRet = true;
                                }
                            }
                        }
                        break;
                    }       
                case FilterConditions.CONTAINS:
                    {
                        // Case-insensitive substring test after trimming both sides. For example,
                        // value " Report_Final.PDF " with condition "final" matches.
                        string strFileInfoName = strSOLRIFENValue.Trim().ToLower();
                        if(strFileInfoName.Contains(strConditionValue.Trim().ToLower()))
                        {
                            bRet = true;
                        }
                        break;
                    }        
                case FilterConditions.NOTEQUAL:
                    {
                        if (IsDateTime(fAttribute))
                        {
                            try
                            {
                                var strDate = strSOLRIFENValue.Split(' ')[0];
                                DateTime dtmpFDate = Convert.ToDateTime(strDate);
                                DateTime dtmpScond = Convert.ToDateTime(strConditionValue);
                                if (DateTime.Compare(dtmpFDate, dtmpScond) != 0)
                                {
                                    bRet = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                string strInfo = "Compare Dates " + strSOLRIFENValue + " <> " + strConditionValue;
                                log.DebugFormat("ProcessFiltering: {0}, exception: {1}", strInfo, ex.Message);
                            }
                        }
                        else if (IsDigit(fAttribute))
                        {
                            if (bNumbersParsed && lSOLRIFENVal != lConditionVal)
                            {
                                bRet = true;
                            }
                        }
                        else
                        {
                            // An empty item value gives false here too, so for text attributes it
                            // matches neither EQUAL nor NOTEQUAL.
                            if (!String.IsNullOrEmpty(strSOLRIFENValue))
                            {
                                if (strSOLRIFENValue.Trim().ToLower() != strConditionValue.Trim().ToLower())
                                {
                                    bRet = true;
                                }
                            }
                        }
                        break;
                    }
                case FilterConditions.CONTAINSNOT:
                    {
                        if (!strSOLRIFENValue.Trim().ToLower().Contains(strConditionValue.Trim().ToLower()))
                        {
                            bRet = true;
                        }
                        break;
                    }                
                // Greater and less are defined only for size and date attributes; for text
                // attributes the result stays false.
                case FilterConditions.BIGGER:
                    {
                        if (IsDigit(fAttribute))
                        {
                            // For example, size "2048" with condition "1024" gives true here and
                            // false under LESS.
                            if (bNumbersParsed && lSOLRIFENVal > lConditionVal)
                            {
                                bRet = true;
                            }
                        }
                        else if (IsDateTime(fAttribute))
                        {
                            try
                            {
                                var strDate = strSOLRIFENValue.Split(' ')[0];
                                DateTime dtmpFDate = Convert.ToDateTime(strDate);
                                DateTime dtmpSCond = Convert.ToDateTime(strConditionValue);
                                if(DateTime.Compare(dtmpFDate, dtmpSCond) > 0)
                                {
                                    bRet = true;
                                }
                            }
                            catch(Exception ex)
                            {
                                string strInfo = "Compare Dates " + strSOLRIFENValue + " > " + strConditionValue;
                                log.DebugFormat("ProcessFiltering: {0}, exception: {1}", strInfo, ex.Message);
                            }
                        }

                        break;
                    }                
                case FilterConditions.LESS:
                    {
                            if (IsDigit(fAttribute))
                            {
                                if (bNumbersParsed && lSOLRIFENVal < lConditionVal)
                                {
                                    bRet = true;
                                }
                            }
                            else if (IsDateTime(fAttribute))
                            {
                                try
                                {
                                    var strDate = strSOLRIFENValue.Split(' ')[0];
                                    DateTime dtmpFDate = Convert.ToDateTime(strDate);
                                    DateTime dtmpSCond = Convert.ToDateTime(strConditionValue);
                                    if (DateTime.Compare(dtmpFDate, dtmpSCond) < 0)
                                    {
                                        bRet = true;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    string strInfo = "Compare Dates " + strSOLRIFENValue + " < " + strConditionValue;
                                    log.DebugFormat("ProcessFiltering: {0}, exception: {1}", strInfo, ex.Message);
                                }
                            }
                        
                        break;
                    }                

                case FilterConditions.IS_IN_LIST:
                    {
                        //convert condition string to the list
                        if(CheckValueInList(strConditionValue, strSOLRIFENValue))
                        {
                            bRet = true;
                        }
                        break;
                    }
                // Because this negates CheckValueInList, an empty item or condition value counts
                // as not in the list and so matches.
                case FilterConditions.IS_NOT_IN_LIST:
                    {
                        //convert condition string to the list
                        if (!CheckValueInList(strConditionValue, strSOLRIFENValue))
                        {
                            bRet = true;
                        }
                        break;
                    }
            }
            return bRet;
        }

        /// <summary>
        /// Splits the condition at commas, then trims and lowercases each entry. The trimmed,
        /// lowercased item value must equal a whole entry. For example, condition "pdf, DOCX"
        /// matches " docx" but not "doc".
        /// </summary>
        private bool CheckValueInList(string strConditionValue, string strSOLRIFENValue)
        {
            if (string.IsNullOrEmpty(strConditionValue) || string.IsNullOrEmpty(strSOLRIFENValue))
            {
                return false;
            }
            try
            {
                var array = strConditionValue.Split(',');
                List<string> lLst = new List<string>();
                foreach (var strVal in array)
                {
                    lLst.Add(strVal.ToLower().Trim());
                }
                if (lLst.Contains(strSOLRIFENValue.ToLower().Trim()))
                {
                    return true;
                }
            }
            catch(Exception ex)
            {
                return false; // no need to log it, it is clear that value is not in list or parsing is wrong
            }

            return false;
        }

        /// <summary>
        /// Attributes in this set go through the date branches of ProcessFiltering. Overriding this
        /// changes which attributes compare as dates.
        /// </summary>
        public virtual bool IsDateTime(FilterAttributes fAttribute)
        {
            if (fAttribute == FilterAttributes.FS_FILE_CREATED_DATE ||
                fAttribute == FilterAttributes.FS_FILE_MOD_DATE ||
                fAttribute == FilterAttributes.LL_DOC_CREATED_DATE ||
                fAttribute == FilterAttributes.LL_DOC_MOD_DATE ||
                fAttribute == FilterAttributes.SP_DOC_CREATED_DATE||
                fAttribute == FilterAttributes.SP_DOC_MOD_DATE
                )
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Only the two file-size attributes compare numerically; every other attribute uses the
        /// date or text branch.
        /// </summary>
        public virtual bool IsDigit(FilterAttributes fAttribute)
        {
            if (fAttribute == FilterAttributes.FS_FILE_SIZE ||
                fAttribute == FilterAttributes.LL_FILE_SIZE
                )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The dictionary is built fresh on each call, so callers may change it. It covers all
        /// eight conditions.
        /// </summary>
        public virtual Dictionary<FilterConditions, string> GetConditionList()
        {
            return new Dictionary<FilterConditions, string> {
                { FilterConditions.EQUAL, "Equals" },
                { FilterConditions.NOTEQUAL, "Is not equal to" },
                { FilterConditions.BIGGER, "Greater than" },
                { FilterConditions.LESS, "Less than" },
                { FilterConditions.CONTAINS, "Contains" },
                { FilterConditions.CONTAINSNOT, "Does not contain" },
                { FilterConditions.IS_IN_LIST, "Is in the list" },
                { FilterConditions.IS_NOT_IN_LIST, "Is not in the list" }
                };
        }

        /// <summary>
        /// Keeps the conditions that ValidateCondition accepts for the attribute. With the base
        /// ValidateCondition, all eight pass.
        /// </summary>
        public virtual Dictionary<FilterConditions, string> GetConditionList(FilterAttributes att)
        {
            var allCond = GetConditionList();
            var retCond = new Dictionary<FilterConditions, string>();

            foreach(var dic in allCond)
            {
                if(ValidateCondition(dic.Key, att))
                {
                    retCond.Add(dic.Key, dic.Value);
                }
            }

            return retCond;
        }
    }
}
