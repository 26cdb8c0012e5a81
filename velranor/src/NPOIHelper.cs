/*
 * Builds one sheet named BOM in an in-memory .xlsx workbook. Cells are set by row and column in
 * any order; ExportToExcel then writes the workbook, and Dispose closes it, so export must come
 * first.
 */
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.IO;

namespace velranor
{
    /// <summary>
    /// One sheet of an Excel workbook (.xlsx), filled cell by cell and written to a file.
    /// </summary>
    public class NPOIHelper : IDisposable
    {
        private readonly XSSFWorkbook workbook = new XSSFWorkbook();
        private readonly ISheet sheet;

        public NPOIHelper()
        {
            sheet = workbook.CreateSheet("BOM");
        }

        private ICell Cell(int row, int col)
        {
            // GetRow and GetCell return null where nothing exists yet, so rows and cells are made
            // on first use and reused after that.
            IRow r = sheet.GetRow(row) ?? sheet.CreateRow(row);
            return r.GetCell(col) ?? r.CreateCell(col);
        }

        public void SetValue(int row, int col, string value)
        {
            Cell(row, col).SetCellValue(value);
        }

        public void SetValue1(int row, int col, int value)
        {
            Cell(row, col).SetCellValue(value);
        }

        /// <summary>
        /// The column's width in characters.
        /// </summary>
        public void SetCollumWdith(int col, int width)
        {
            // NPOI measures width in 1/256 of a character, so a width of 20 becomes 5120.
            sheet.SetColumnWidth(col, width * 256);
        }

        public void ExportToExcel(string path)
        {
            // FileMode.Create replaces any file already at path.
            using (var file = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(file);
            }
        }

        public void Dispose()
        {
            workbook.Close();
        }
    }
}
