using System.IO;
using System.Data;
using NPOI.SS.UserModel;

namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 文件读取
    /// </summary>
    public static class FileUtils
    {
        /// <summary>
        /// 读取 Excel（xls/xlsx）：sheets 的键为工作表序号，值为其表头行数；
        /// 每个工作表成为一张 DataTable（列按序号，行从表头之后开始，空行跳过）
        /// </summary>
        public static DataSet ReadExcelByOledb(string path, Dictionary<int, int> sheets)
        {
            var dataSet = new DataSet();
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                var workbook = WorkbookFactory.Create(stream);
                var formatter = new DataFormatter();
                foreach (var item in sheets.OrderBy(t => t.Key))
                {
                    var sheet = workbook.GetSheetAt(item.Key);
                    var table = new DataTable(sheet.SheetName);
                    var rows = new List<List<string>>();
                    for (int r = sheet.FirstRowNum + item.Value; r <= sheet.LastRowNum; r++)
                    {
                        var row = sheet.GetRow(r);
                        if (row == null || row.LastCellNum <= 0) continue;
                        var values = Enumerable.Range(0, row.LastCellNum).Select(c => formatter.FormatCellValue(row.GetCell(c))).ToList();
                        if (values.All(string.IsNullOrWhiteSpace)) continue;
                        rows.Add(values);
                    }
                    var columns = rows.Count == 0 ? 0 : rows.Max(t => t.Count);
                    for (int c = 0; c < columns; c++)
                        table.Columns.Add("F" + (c + 1));
                    foreach (var values in rows)
                        table.Rows.Add(values.Concat(Enumerable.Repeat(string.Empty, columns - values.Count)).ToArray<object>());
                    dataSet.Tables.Add(table);
                }
            }
            return dataSet;
        }
    }
}
