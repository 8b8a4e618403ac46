/*
 * Names the kinds of item query; All is zero, the default.
 */
namespace Migrator.Common.Extensions
{
    public class QueryTypes
    {
        public enum QueryType
        {
            All = 0,
            View,
			Transfer,
			DeleteVersion,
			Preview
		}
    }
}
