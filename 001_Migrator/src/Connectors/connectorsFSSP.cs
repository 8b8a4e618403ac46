/*
 * Holds two shared on/off flags for versioning and check-out enforcement, plus a filter provider
 * for file-system and SharePoint sources. The provider tells a caller which filter attributes each
 * source offers and which comparison conditions each attribute accepts. It also checks whether an
 * entered value suits the attribute. GetAttributeList supplies attribute-to-label pairs, and
 * ValidateCondition and ValidateFilterValue judge a condition and a value separately, sharing no
 * state. Extension values may be a comma-separated list, which is checked before the plain-string
 * test.
 */
using System;
using System.Collections.Generic;
using System.IO;


using log4net;

using static Migrator.LicenseUtil.Configuration;




using Migrator.LicenseUtil;


namespace Migrator.Connectors
	{
	/// <summary>
	/// Both backing fields are static, so every caller reads and writes one shared value, and each
	/// is false until set.
	/// </summary>
	public class VersionSettings{
		private static bool versioningEnabled;
		private static bool enforceCheckOut;
		public static bool VersioningEnabled{
		get{
		return versioningEnabled;
		}
		set{
		versioningEnabled=value;
		}
		}
		public static bool EnforceCheckOut{
		get{
		return enforceCheckOut;
		}
		set{
		enforceCheckOut=value;
		}
		}
	}
	
	
	public class FSSPFilterProvider:AbstractFilterProvider{
		public FSSPFilterProvider()
			{
			m_pAttMapper = SharePointSystemMapper.GetInstance();
			}

		//  uses Migrator.LicenseUtil.Configuration.SOLRIFENType instead of SOLRIFENSystemType!
		// because this is the namespace with which Settings are exchanged 
		public override Dictionary<FilterAttributes , string> GetAttributeList(SOLRIFENType solrifenType)
			{
			Dictionary<FilterAttributes , string> attributes = new Dictionary<FilterAttributes , string >();
			// Any source type other than these two gets an empty dictionary.
			if (solrifenType == SOLRIFENType.FileSystem)
				{			  
				attributes.Add( FilterAttributes.FS_FILE_NAME, "File Name");								 
				attributes.Add( FilterAttributes.FS_FILE_EXTENSION, "File Extension");
				attributes.Add( FilterAttributes.FS_FILE_CREATED_DATE, "Created Date");
				attributes.Add( FilterAttributes.FS_FILE_MOD_DATE, "Modification Date");
				attributes.Add( FilterAttributes.FS_FILE_SIZE, "File Size");
				}
				else if (solrifenType == SOLRIFENType.SharePoint)
				{			  
				attributes.Add( FilterAttributes.SP_DOC_TITLE, "Document Title");								 
				attributes.Add( FilterAttributes.SP_FILE_NAME, "File Name");
				attributes.Add( FilterAttributes.SP_FILE_EXTENSION, "File Extension");
				attributes.Add( FilterAttributes.SP_DOC_CREATED_DATE, "Created Date");
				attributes.Add( FilterAttributes.SP_DOC_MOD_DATE, "Modification Date");
				attributes.Add( FilterAttributes.SP_DOC_AUTHOR, "Document Author");
				attributes.Add( FilterAttributes.SP_CUSTOM_FIELD, "Custom Column");
				}
			return attributes;	  	
			}



		public override bool ValidateCondition(FilterConditions fCondition , FilterAttributes fAttribute)
			{
			// Ordering conditions pass only for dates and file size, and text matching passes only
			// for name-like fields. Equality passes for every attribute, and list conditions pass
			// only for extensions and the custom column. Any condition not listed falls through to
			// false.
			switch (fCondition)
				{	
				case FilterConditions.BIGGER:
				case FilterConditions.LESS:
					{
					if (FilterAttributes.FS_FILE_CREATED_DATE == fAttribute ||
						FilterAttributes.FS_FILE_MOD_DATE == fAttribute ||
						FilterAttributes.FS_FILE_SIZE == fAttribute ||
						FilterAttributes.SP_DOC_CREATED_DATE == fAttribute ||
						FilterAttributes.SP_DOC_MOD_DATE == fAttribute)
						{
						return true;
						}
					break;
					}
				case FilterConditions.CONTAINS:
				case FilterConditions.CONTAINSNOT:
					{
					if (FilterAttributes.FS_FILE_NAME == fAttribute ||
						FilterAttributes.FS_FILE_EXTENSION == fAttribute ||
						FilterAttributes.SP_DOC_TITLE == fAttribute ||
						FilterAttributes.SP_FILE_EXTENSION == fAttribute ||
						FilterAttributes.SP_FILE_NAME == fAttribute ||
						FilterAttributes.SP_DOC_AUTHOR == fAttribute ||
						FilterAttributes.SP_CUSTOM_FIELD == fAttribute)
						{
						return true;
						}
					break;
					}	
				case FilterConditions.EQUAL:
				case FilterConditions.NOTEQUAL:
					{			
					return true;
					}

				case FilterConditions.IS_IN_LIST:
					{
					if (FilterAttributes.FS_FILE_EXTENSION == fAttribute ||
						FilterAttributes.SP_FILE_EXTENSION == fAttribute ||
						FilterAttributes.SP_CUSTOM_FIELD == fAttribute)
						{
						return true;
						}
					break;
					}
				case FilterConditions.IS_NOT_IN_LIST:
					{
					if (FilterAttributes.FS_FILE_EXTENSION == fAttribute ||
						FilterAttributes.SP_FILE_EXTENSION == fAttribute ||
						FilterAttributes.SP_CUSTOM_FIELD == fAttribute)
						{
						return true;
						}
					break;
					}
				}
			return false;
			}

		public override bool ValidateFilterValue(FilterAttributes fAttribute , object value)
			{
			switch (fAttribute)
				{
				case FilterAttributes.FS_FILE_CREATED_DATE:
				case FilterAttributes.FS_FILE_MOD_DATE:
				case FilterAttributes.SP_DOC_CREATED_DATE:
				case FilterAttributes.SP_DOC_MOD_DATE:
					{
					try
						{
						// The converted value is discarded; only whether the conversion throws
						// matters, so "abc" is rejected.
						Convert.ToDateTime(value);
						}
					catch (Exception)
						{
						return false;
						}
					return true;
					}
				case FilterAttributes.FS_FILE_SIZE:
					{
					try
						{
						// Sizes must fit in an Int32, so a string such as "3000000000" overflows
						// and is rejected, and a string such as "1.5" fails to parse.
						Convert.ToInt32(value);
						}
					catch (Exception)
						{
						return false;
						}
					return true;
					}
				case FilterAttributes.FS_FILE_NAME:
				case FilterAttributes.SP_FILE_NAME:
				case FilterAttributes.SP_DOC_TITLE:
				case FilterAttributes.SP_DOC_AUTHOR:
				case FilterAttributes.SP_CUSTOM_FIELD:
					{
					return ValidateString(value);
					}
				case FilterAttributes.FS_FILE_EXTENSION:
				case FilterAttributes.SP_FILE_EXTENSION:
					{
					 // A list such as "pdf,docx" is accepted here, while a single extension falls
					 // through to the plain-string check.
					 if (CheckIfListValue(value))
						{
						return true;
						}
					return ValidateString(value);
					}
				default:
					{
					return false;
					}
				}
			}





		private bool ValidateString(object value)
			{
			try
				{
				// Convert.ToString turns null into an empty string and whitespace trims away, so
				// both cases return false.
				string val = Convert.ToString(value).Trim();
				if (string.IsNullOrEmpty(val))
					{
					return false;
					}
				}
			catch (Exception)
				{
				return false;
				}
			return true;
			}

		private bool CheckIfListValue(object value)
			{
			try
				{
				string sVal = Convert.ToString(value).Trim();
				if (string.IsNullOrEmpty(sVal))
					{
					return false;
					}
				// A value counts as a list only when splitting on commas yields at least two
				// parts: "pdf,docx" gives two and passes, and "pdf" gives one and fails.
				string[] vec = sVal.Split(new char[]{','});
				if (vec.Length <= 1)
					{
					return false;
					}
				}
			catch (Exception)
				{
				return false;
				}
			return true;
			}
		}
	}
