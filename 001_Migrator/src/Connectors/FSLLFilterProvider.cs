/*
 * Lists, for a file system or LiveLink source, which filter attributes a user can pick, and checks
 * that a chosen comparison and a typed value fit the chosen attribute. GetAttributeList supplies
 * the display names for a picker. ValidateCondition checks an operator against the attribute.
 * ValidateFilterValue checks that the value can be converted to the attribute's kind: date, whole
 * number or text.
 */
using System;
using System.Collections.Generic;
using static Migrator.LicenseUtil.Configuration;

namespace Migrator.Connectors
{
	public class FSLLFilterProvider : AbstractFilterProvider
	{
		#region Public Methods
		public FSLLFilterProvider()
		{
			// The mapper comes from a shared GetInstance call instead of being built per provider.
			m_pAttMapper = LiveLinkFileSystemMapper.GetInstance();
		}

		/// <summary>
		/// Returns a new dictionary on each call, keyed by attribute with its display text; any
		/// other SOLRIFEN type gives an empty dictionary.
		/// </summary>
		public override Dictionary<FilterAttributes, string> GetAttributeList(SOLRIFENType solrifenType)
		{
			Dictionary<FilterAttributes, string> attMapper = new Dictionary<FilterAttributes, string>();

			if (solrifenType == SOLRIFENType.FileSystem)
			{
				attMapper.Add(FilterAttributes.FS_FILE_NAME, "File Name");
				attMapper.Add(FilterAttributes.FS_FILE_EXTENSION, "File Extension");
				attMapper.Add(FilterAttributes.FS_FILE_CREATED_DATE, "Created Date");
				attMapper.Add(FilterAttributes.FS_FILE_MOD_DATE, "Modification Date");
				attMapper.Add(FilterAttributes.FS_FILE_SIZE, "File Size");	
			}
			else if (solrifenType == SOLRIFENType.LiveLink)
			{
				attMapper.Add(FilterAttributes.LL_OBJECT_NAME, "Document Name");
				attMapper.Add(FilterAttributes.LL_FILE_NAME, "File Name");
				attMapper.Add(FilterAttributes.LL_FILE_EXTENSION, "File Extension");
				attMapper.Add(FilterAttributes.LL_FILE_SIZE, "File Size");
				attMapper.Add(FilterAttributes.LL_DOC_CREATED_DATE, "Created Date");
				attMapper.Add(FilterAttributes.LL_DOC_MOD_DATE, "Modification Date");
			}
			return attMapper;
		}

		/// <summary>
		/// Ordering operators fit only date and size attributes, and text operators only name,
		/// extension, author and owner attributes. Equality fits any attribute. Any other operator,
		/// or a mismatch, falls through to false.
		/// </summary>
		public override bool ValidateCondition(FilterConditions fCondition, FilterAttributes fAttribute)
		{
			switch (fCondition)
			{	
				case FilterConditions.BIGGER:
				case FilterConditions.LESS:
					if (FilterAttributes.FS_FILE_CREATED_DATE == fAttribute ||
						FilterAttributes.FS_FILE_MOD_DATE == fAttribute ||
						FilterAttributes.FS_FILE_SIZE == fAttribute ||
						FilterAttributes.LL_DOC_CREATED_DATE == fAttribute ||
						FilterAttributes.LL_DOC_MOD_DATE == fAttribute ||
						FilterAttributes.LL_FILE_SIZE == fAttribute)
						return true;
					break;
				
				case FilterConditions.CONTAINS:
				case FilterConditions.CONTAINSNOT:
					if (FilterAttributes.FS_FILE_NAME == fAttribute ||
						FilterAttributes.FS_FILE_EXTENSION == fAttribute ||
						FilterAttributes.LL_DOC_AUTHOR == fAttribute ||
						FilterAttributes.LL_DOC_OWNER == fAttribute ||
						FilterAttributes.LL_OBJECT_NAME == fAttribute ||
						FilterAttributes.LL_FILE_NAME == fAttribute ||
						FilterAttributes.LL_FILE_EXTENSION == fAttribute)
						return true;
					break;

				case FilterConditions.EQUAL:
				case FilterConditions.NOTEQUAL:
						return true;
			}
			return false;
		}

		/// <summary>
		/// Each check tries the conversion and reports false if it throws. For example, "2048"
		/// passes as a size, but "2.5" and "3000000000" fail because Convert.ToInt32 rejects
		/// fractions and values beyond Int32. Attributes not listed return false.
		/// </summary>
		public override bool ValidateFilterValue(FilterAttributes fAttribute, object value)
		{
			switch (fAttribute)
			{
				case FilterAttributes.FS_FILE_CREATED_DATE:
				case FilterAttributes.FS_FILE_MOD_DATE:
				case FilterAttributes.LL_DOC_CREATED_DATE:
				case FilterAttributes.LL_DOC_MOD_DATE:
					try
					{
						Convert.ToDateTime(value);
					}
					catch (Exception)
					{
						return false;
					}
					return true;

				case FilterAttributes.FS_FILE_SIZE:
				case FilterAttributes.LL_FILE_SIZE:
					try
					{
						Convert.ToInt32(value);
					}
					catch (Exception)
					{
						return false;
					}
					return true;

				case FilterAttributes.FS_FILE_NAME:
				case FilterAttributes.FS_FILE_EXTENSION:
				case FilterAttributes.LL_FILE_NAME:
				case FilterAttributes.LL_OBJECT_NAME:
				case FilterAttributes.LL_FILE_EXTENSION:
				case FilterAttributes.LL_DOC_AUTHOR:
				case FilterAttributes.LL_DOC_OWNER:
					try
					{
						// Convert.ToString turns null into an empty string, so this branch accepts
						// null as well as any other value.
						Convert.ToString(value).Trim();
					}
					catch (Exception)
					{
						return false;
					}
					return true;
			}
			return false;
		}
		#endregion
	}
}
