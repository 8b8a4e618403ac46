/*
 * Turns the used cells of one worksheet column into numeric cells for report subclasses,
 * optionally with a two-decimal thousands format.
 */
using System;
using Migrator.Common;
using Migrator.Connectors;
using Migrator.Dialogs;
using Migrator.Properties;
using System.Windows.Forms;
using Migrator.Settings;
using System.Xml.Serialization;
using log4net.Repository.Hierarchy;
using ClosedXML.Excel;

namespace Migrator.Commands.Reports
{
    public class AbstractReport
    {
        protected void ConvertToNumber(IXLColumn column, FormatType formatCell)
        {
            foreach (IXLCell item in column.CellsUsed())
            {
                try
                {
                    if (formatCell == FormatType.CommaDigit) item.Style.NumberFormat.Format = "#,##0.00";
                    // With CommaDigit, 1234.5 displays as 1,234.50; any other format type only
                    // changes the data type.
                    item.DataType = XLDataType.Number;
                }
                catch (Exception) { }
            }
        }
    }
}
