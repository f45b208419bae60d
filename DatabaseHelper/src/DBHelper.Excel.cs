/*
 * Turns a DataSet into one XML Spreadsheet 2003 document that Excel opens as a workbook.
 * ExportToExcel writes the markup in a single pass through an XmlWriter, opening and closing
 * Workbook, Worksheet, Table and Row elements in strict nesting order. It hands every cell, header
 * or data, to WriteCell, so all cells share one format. Values are written with ToString, so a
 * DBNull field becomes an empty cell.
 */
using System.Data;
using System.Xml;

namespace DatabaseHelper
{
    public partial class DBHelper
    {
        /// <summary>
        /// Every element and every ss-prefixed attribute is written in this namespace; without it
        /// Excel would not recognise the markup as a spreadsheet.
        /// </summary>
        const string SpreadsheetNs = "urn:schemas-microsoft-com:office:spreadsheet";

        /// <summary>
        /// Writes the DataSet to filePath as an Excel workbook (XML Spreadsheet 2003): a worksheet
        /// per table named after it, a header row of column names, then a row per data row.
        /// </summary>
        public void ExportToExcel(DataSet dataSet, string filePath)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter xml = XmlWriter.Create(filePath, settings))
            {
                xml.WriteStartDocument();
                // Marks the document as an Excel sheet so that it opens in Excel rather than as
                // generic XML.
                xml.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                xml.WriteStartElement("", "Workbook", SpreadsheetNs);
                // Declares the ss prefix explicitly so that the later ss:Name and ss:Type
                // attributes bind to the same namespace as the default.
                xml.WriteAttributeString("xmlns", "ss", null, SpreadsheetNs);
                foreach (DataTable table in dataSet.Tables)
                {
                    xml.WriteStartElement("", "Worksheet", SpreadsheetNs);
                    xml.WriteAttributeString("ss", "Name", SpreadsheetNs, table.TableName);
                    xml.WriteStartElement("", "Table", SpreadsheetNs);
                    // The first row of each sheet holds the column names.
                    xml.WriteStartElement("", "Row", SpreadsheetNs);
                    foreach (DataColumn column in table.Columns)
                        WriteCell(xml, column.ColumnName);
                    xml.WriteEndElement();
                    foreach (DataRow row in table.Rows)
                    {
                        xml.WriteStartElement("", "Row", SpreadsheetNs);
                        foreach (object value in row.ItemArray)
                            WriteCell(xml, value.ToString());
                        xml.WriteEndElement();
                    }
                    // Closes Table and then Worksheet; swapping or dropping either breaks the
                    // nesting for the next table.
                    xml.WriteEndElement();
                    xml.WriteEndElement();
                }
                xml.WriteEndElement();
            }
        }

        private static void WriteCell(XmlWriter xml, string text)
        {
            xml.WriteStartElement("", "Cell", SpreadsheetNs);
            xml.WriteStartElement("", "Data", SpreadsheetNs);
            // Every cell is typed String, so numbers and dates arrive in Excel as text.
            xml.WriteAttributeString("ss", "Type", SpreadsheetNs, "String");
            xml.WriteString(text);
            xml.WriteEndElement();
            xml.WriteEndElement();
        }
    }
}
