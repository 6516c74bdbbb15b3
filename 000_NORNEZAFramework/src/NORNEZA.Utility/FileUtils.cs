/*
 * Reads an xls or xlsx file through NPOI into a DataSet, one DataTable per dictionary entry, added
 * in the dictionary's enumeration order and named after its sheet. The file stream is held only
 * while the sheets are read, and one DataFormatter renders every cell.
 */
using System.Data;
using System.IO;
using NPOI.SS.UserModel;

namespace NORNEZA.Utility
{
    /// <summary>
    /// 文件读取
    /// </summary>
    public static class FileUtils
    {
        /// <summary>
        /// 读取 Excel（xls/xlsx）：sheetStartRows 的键为工作表序号，值为数据起始行（其上为表头）；
        /// 每个工作表一张表，单元格按显示文本读取
        /// </summary>
        public static DataSet ReadExcelByOledb(string filePath, Dictionary<int, int> sheetStartRows)
        {
            var dataSet = new DataSet();
            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                var workbook = WorkbookFactory.Create(stream);
                var formatter = new DataFormatter();
                foreach (var sheetStart in sheetStartRows)
                {
                    var sheet = workbook.GetSheetAt(sheetStart.Key);
                    var table = new DataTable(sheet.SheetName);
                    // Rows above the start index are never read, so no header text reaches the
                    // table.
                    for (var r = sheetStart.Value; r <= sheet.LastRowNum; r++)
                    {
                        var row = sheet.GetRow(r);
                        if (row == null || row.LastCellNum <= 0)
                            continue;
                        // Columns widen to the widest row so far: a 5-cell row after a 3-cell one
                        // adds Column3 and Column4.
                        while (table.Columns.Count < row.LastCellNum)
                            table.Columns.Add("Column" + table.Columns.Count);
                        var values = new object[table.Columns.Count];
                        for (var c = 0; c < row.LastCellNum; c++)
                            values[c] = formatter.FormatCellValue(row.GetCell(c)) ?? string.Empty;
                        // Narrower rows are padded with empty strings up to the table width.
                        for (var c = row.LastCellNum; c < values.Length; c++)
                            values[c] = string.Empty;
                        table.Rows.Add(values);
                    }
                    dataSet.Tables.Add(table);
                }
            }
            return dataSet;
        }
    }
}
