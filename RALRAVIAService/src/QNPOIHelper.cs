using System;
using System.IO;
using System.Web;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.DDF;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
namespace RALRAVIA.Service
{
    /// <summary>
    /// NPOI操作工具，定义了常用的读取excel几种方法
    /// </summary>
    public class QNPOIHelper
    {
        Stream excelFileInstance = null;//excel
        public IWorkbook workbook = null;//excel工作薄
        String filePath = "";//本地绝对路径
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="filePath">excel所在地址</param>
        public QNPOIHelper(String filePath)
        {
            this.filePath = filePath;
        }
        #region 操作Excel文件的方法
        /// <summary>
        /// 打开已存在的excel文件
        /// </summary>
        public void OpenExcel()
        {
            // The stream stays open after this method returns because the workbook is read from
            // it; CloseExcel is what releases it, so every OpenExcel needs a matching CloseExcel.
            excelFileInstance = new FileStream(filePath, FileMode.Open, FileAccess.Read);//打开本地excel
            // ".xlsx" must be tested before ".xls", since any path containing ".xlsx" also
            // contains ".xls". A path with neither leaves workbook null, and every later call then
            // throws.
            if (filePath.Contains(".xlsx"))
            {
                workbook = new XSSFWorkbook(excelFileInstance);  //XSSFWorkbook 适用XLSX格式，HSSFWorkbook 适用XLS格式
            }
            else if (filePath.Contains(".xls"))
            {
                workbook = new HSSFWorkbook(excelFileInstance);
            }
        }
        /// <summary>
        /// 创建新的excel文件
        /// </summary>
        public void CreateExcel()
        {
            // Same order as in OpenExcel: ".xlsx" first, because ".xls" also matches it. With
            // neither extension, workbook stays null.
            if (filePath.Contains(".xlsx"))
            {
                workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
            }
            else if (filePath.Contains(".xls"))
            {
                workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
            }
        }
        /// <summary>
        /// 获取excel的工作表数量
        /// </summary>
        /// <returns></returns>
        public int getSheetNum()
        {
            return workbook.NumberOfSheets;
        }
        /// <summary>
        /// 创建一个工作表
        /// </summary>
        /// <param name="sheetName">工作表名称</param>
        public void createSheetByName(string sheetName)
        {
            workbook.CreateSheet(sheetName);
        }
        /// <summary>
        /// 设置表格的值
        /// </summary>
        /// <param name="sheetName">工作表名称</param>
        /// <param name="cellValue">需要设置的单元格的值</param>
        /// <param name="rowNum">行数（注意起始行是0）</param>
        /// <param name="colNum">列数（注意起始列是0）</param>
        public void setWorksheetCellValue(string sheetName, string cellValue, int rowNum, int colNum)
        {
            ISheet sheet = workbook.GetSheet(sheetName);
            IRow row = null;
            if (sheet != null)
            {
                if (sheet.GetRow(rowNum) != null)
                {
                    row = sheet.GetRow(rowNum);
                }
                else
                {
                    row = sheet.CreateRow(rowNum);
                }

                // CreateCell replaces any cell already at colNum, so its earlier value and style
                // are lost. Set the value first and the style afterwards.
                row.CreateCell(colNum).SetCellValue(cellValue);
            }
        }

        /// <summary>
        /// 查找工作窗口是否存在
        /// </summary>
        /// <param name="sheetName">工作表名称</param>
        /// <returns>存在返回true,不存在返回false</returns>
        public bool findWorksheet(string sheetName)
        {
            if (workbook.GetSheet(sheetName) != null)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 设置表格字体样式
        /// </summary>
        /// <param name="sheetName">工作表名称</param>
        /// <param name="rowNum">行数</param>
        /// <param name="colNum">列数</param>
        public void setWorksheetCellStyle(string sheetName, int rowNum, int colNum)
        {
            ISheet sheet = workbook.GetSheet(sheetName);
            IRow row = null;//行
            ICell cell = null;
            if (sheet != null)
            {
                if (sheet.GetRow(rowNum) != null)
                {
                    row = sheet.GetRow(rowNum);
                }
                else
                {
                    row = sheet.CreateRow(rowNum);
                }
                if (row.GetCell(colNum) != null)
                {
                    cell = row.GetCell(colNum);
                }
                else
                {
                    // The cell is looked up before it is created, so a value written earlier is
                    // kept and only its style changes.
                    cell = row.CreateCell(colNum);
                }

                // Each call adds a new style and font to the workbook, and files in the old .xls
                // format have a fixed cap on the number of styles. Styling many cells one by one
                // this way can run past that cap.
                ICellStyle style = workbook.CreateCellStyle();//单元格格式
                IFont font = workbook.CreateFont();//字体
                font.FontHeightInPoints = 11;
                font.FontName = "微软雅黑";
                font.Boldweight = (short)FontBoldWeight.Bold;
                style.SetFont(font);
                style.WrapText = true;
                style.VerticalAlignment = VerticalAlignment.Center;
                cell.CellStyle = style;
            }
        }
        /// <summary>
        /// 设置表格字体样式
        /// </summary>
        /// <param name="sheetName">工作表名称</param>
        /// <param name="rowNum">行数</param>
        /// <param name="colNum">列数</param>
        public void setWorksheetTitleCellStyle(string sheetName, int rowNum, int colNum, int colCount)
        {
            ISheet sheet = workbook.GetSheet(sheetName);
            IRow row = null;//行
            ICell cell = null;
            if (sheet != null)
            {
                if (sheet.GetRow(rowNum) != null)
                {
                    row = sheet.GetRow(rowNum);
                }
                else
                {
                    row = sheet.CreateRow(rowNum);
                }
                if (row.GetCell(colNum) != null)
                {
                    cell = row.GetCell(colNum);
                }
                else
                {
                    cell = row.CreateCell(colNum);
                }

                // This adds a new style and font on every call, just as in setWorksheetCellStyle.
                // colCount is never read, so the title is only centred inside its own cell and
                // does not span colCount columns.
                ICellStyle style = workbook.CreateCellStyle();//单元格格式
                IFont font = workbook.CreateFont();//字体
                font.FontHeightInPoints = 14;
                font.FontName = "宋体";
                font.Boldweight = (short)FontBoldWeight.Bold;
                style.SetFont(font);
                style.VerticalAlignment = VerticalAlignment.Center;
                style.Alignment = HorizontalAlignment.Center;
                cell.CellStyle = style;
            }
        }

        /// <summary>
        /// 给单元格赋值（所有类型）
        /// </summary>
        /// <param name="sheetName">工作表名称</param>
        /// <param name="dataType">需要设置的单元格的值的类型</param>
        /// <param name="cellValue">需要设置的单元格的值</param>
        /// <param name="rowNum">行数（注意起始行是0）</param>
        /// <param name="colNum">列数（注意起始列是0）</param>
        public void setWorksheetCellValueForAllType(string sheetName, string dataType, string cellValue, int rowNum, int colNum)
        {
            ISheet sheet = workbook.GetSheet(sheetName);
            IRow row = null;
            if (sheet != null)
            {
                if (sheet.GetRow(rowNum) != null)
                {
                    row = sheet.GetRow(rowNum);
                }
                else
                {
                    row = sheet.CreateRow(rowNum);
                }
                // dataType is matched against the full .NET type name, as in "System.Int32". A
                // short name like "int" goes to default and writes an empty string.
                switch (dataType)
                {
                    case "System.String":
                        row.CreateCell(colNum).SetCellValue(cellValue);
                        break;
                    case "System.DateTime":
                        DateTime dateV;
                        // If parsing fails, dateV stays DateTime.MinValue and that value is still
                        // written, not a blank cell.
                        DateTime.TryParse(cellValue, out dateV);
                        row.CreateCell(colNum).SetCellValue(dateV);
                        break;
                    case "System.Boolean":
                        bool boolV = false;
                        bool.TryParse(cellValue, out boolV);
                        row.CreateCell(colNum).SetCellValue(boolV);
                        break;
                    case "System.Int16":
                    case "System.Int32":
                    case "System.Int64":
                    case "System.Byte":
                        // All integer types are parsed as long, so Int64 values keep their range.
                        // A failed parse writes 0.
                        long intV = 0;
                        long.TryParse(cellValue, out intV);
                        row.CreateCell(colNum).SetCellValue(intV);
                        break;
                    case "System.Decimal":
                    case "System.Double":
                        double doubV = 0;
                        // Decimal is parsed as double, so digits past about 15 significant figures
                        // are rounded. A failed parse writes 0.
                        double.TryParse(cellValue, out doubV);
                        row.CreateCell(colNum).SetCellValue(doubV);
                        break;
                    case "System.DBNull":
                        row.CreateCell(colNum).SetCellValue("");
                        break;
                    default:
                        row.CreateCell(colNum).SetCellValue("");
                        break;
                }
            }
        }
        /// <summary>
        /// 获取单元格的值（工作表是第几个）
        /// </summary>
        /// <param name="sheetNum">工作表是第几个（注意从0开始）</param>
        /// <param name="rowNum">行数（注意起始行是0）</param>
        /// <param name="colNum">列数（注意起始列是0）</param>
        /// <returns></returns>
        public string getCellValue(int sheetNum, int rowNum, int colNum)
        {
            // A missing sheet, row or cell gives "". The text comes from the cell's ToString, so a
            // formula cell returns its formula, not its result.
            if (workbook.GetSheetAt(sheetNum) != null && workbook.GetSheetAt(sheetNum).GetRow(rowNum) != null && workbook.GetSheetAt(sheetNum).GetRow(rowNum).GetCell(colNum) != null)
            {
                return workbook.GetSheetAt(sheetNum).GetRow(rowNum).GetCell(colNum).ToString();
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// 获取单元格的值（工作表是第几个）
        /// </summary>
        /// <param name="sheetName">工作表名称</param>
        /// <param name="rowNum">行数（注意起始行是0）</param>
        /// <param name="colNum">列数（注意起始列是0）</param>
        /// <returns></returns>
        public string getCellValue(string sheetName, int rowNum, int colNum)
        {
            if (workbook.GetSheet(sheetName) != null && workbook.GetSheet(sheetName).GetRow(rowNum) != null && workbook.GetSheet(sheetName).GetRow(rowNum).GetCell(colNum) != null)
            {
                return workbook.GetSheet(sheetName).GetRow(rowNum).GetCell(colNum).ToString();
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// 获取工作表的列数
        /// </summary>
        /// <param name="sheetNum">工作表是第几个（注意从0开始）</param>
        /// <returns></returns>
        public int getColNum(int sheetNum)
        {
            // GetSheetAt does not return null for an index out of range, so a bad sheetNum ends
            // here with an exception rather than 0.
            if (workbook.GetSheetAt(sheetNum) == null)
            {
                return 0;
            }
            else if (workbook.GetSheetAt(sheetNum).GetRow(0) == null)
            {
                return 0;
            }
            else
            {
                // LastCellNum is one past the last used column of row 0 (columns A to C give 3).
                // Only the first row is measured, so a longer later row is not counted.
                return workbook.GetSheetAt(sheetNum).GetRow(0).LastCellNum;
            }
        }
        /// <summary>
        /// 获取工作表的列数
        /// </summary>
        /// <param name="sheetName">工作表名称</param>
        /// <returns></returns>
        public int getColNum(string sheetName)
        {
            if (workbook.GetSheet(sheetName) == null)
            {
                return 0;
            }
            else if (workbook.GetSheet(sheetName).GetRow(0) == null)
            {
                return 0;
            }
            else
            {
                return workbook.GetSheet(sheetName).GetRow(0).LastCellNum;
            }
        }

        /// <summary>
        /// 获取工作表的行数
        /// </summary>
        /// <param name="sheetNum">工作表是第几个（注意从0开始）</param>
        /// <returns></returns>
        public int getRowNum(int sheetNum)
        {
            // LastRowNum is the zero-based index of the last row, not a count: rows 0 to 9 give 9,
            // and an empty sheet also gives 0. A missing sheet name throws here instead of
            // returning 0.
            return workbook.GetSheetAt(sheetNum).LastRowNum;
        }
        /// <summary>
        /// 获取工作表的行数
        /// </summary>
        /// <param name="sheetName">工作表名称</param>
        /// <returns></returns>
        public int getRowNum(string sheetName)
        {
            return workbook.GetSheet(sheetName).LastRowNum;
        }
        /// <summary>
        /// 保存excel（创建新的excel用到，编辑过的excel会自动保存）
        /// </summary>
        /// <param name="fileName">保存excel文件名</param>
        public void SaveAsExcel(string fileName)
        {
            // File.Create overwrites an existing file. The using block closes the stream anyway,
            // so the explicit Close adds nothing.
            using (FileStream fs = File.Create(fileName))
            {
                workbook.Write(fs);
                fs.Close();
            }
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public void CloseExcel()
        {
            // The stream may never have been opened, for example after CreateExcel, which is why
            // it is checked for null before closing.
            if (excelFileInstance != null)
            {
                excelFileInstance.Close();
            }
            excelFileInstance = null;
            // Once workbook is set to null, any further call on this instance throws until
            // OpenExcel or CreateExcel runs again.
            workbook = null;
            GC.Collect();
        }
        #endregion
    }
}
