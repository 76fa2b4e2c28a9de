// Stand-in for Microsoft Excel (Microsoft.Office.Interop.Excel). Excel is a host program that cannot
// run here, so this file models only the interop members that the project's code calls. Cells are read
// from and written to real .xls/.xlsx workbooks through NPOI (Workbooks.Open reads the file, SaveAs
// writes it). A chart is found by its name in the sheet's drawing, records what it is given, and its
// Export writes a blank placeholder picture (PNG).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using NPOI.OpenXmlFormats.Dml.Spreadsheet;
using NPOI.SS;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// 图表类型（取值同 Excel）
    /// </summary>
    public enum XlChartType
    {
        xlRadar = -4151
    }

    /// <summary>
    /// 图表数据按行或按列取系列（取值同 Excel）
    /// </summary>
    public enum XlRowCol
    {
        xlRows = 1
    }

    /// <summary>
    /// 另存为时的访问方式（取值同 Excel）
    /// </summary>
    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1
    }

    /// <summary>
    /// Excel 应用程序的成员（互操作中的 _Application 接口）
    /// </summary>
    public abstract class _Application
    {
        private readonly Workbooks workbooks = new Workbooks();

        public bool Visible { get; set; }

        public bool UserControl { get; set; }

        /// <summary>
        /// 应用程序本身
        /// </summary>
        public Application Application
        {
            get { return (Application)this; }
        }

        public Workbooks Workbooks
        {
            get { return workbooks; }
        }

        /// <summary>
        /// 退出：关闭所有打开的工作簿（不保存）
        /// </summary>
        public void Quit()
        {
            workbooks.CloseAll();
        }
    }

    /// <summary>
    /// Excel 应用程序
    /// </summary>
    public class Application : _Application
    {
    }

    /// <summary>
    /// 打开的工作簿集合
    /// </summary>
    public class Workbooks
    {
        private readonly List<Workbook> opened = new List<Workbook>();

        internal Workbooks()
        {
        }

        /// <summary>
        /// 新建空白工作簿：一个工作表 Sheet1，按 Excel 的默认格式（.xlsx）保存
        /// </summary>
        public Workbook Add([Optional] object Template)
        {
            IWorkbook book = new XSSFWorkbook();
            book.CreateSheet("Sheet1");
            Workbook workbook = new Workbook(this, book);
            opened.Add(workbook);
            return workbook;
        }

        /// <summary>
        /// 打开工作簿：把文件读入内存，文件本身不被占用；保存只通过 SaveAs
        /// </summary>
        public Workbook Open(string Filename, [Optional] object UpdateLinks, [Optional] object ReadOnly, [Optional] object Format,
            [Optional] object Password, [Optional] object WriteResPassword, [Optional] object IgnoreReadOnlyRecommended,
            [Optional] object Origin, [Optional] object Delimiter, [Optional] object Editable, [Optional] object Notify,
            [Optional] object Converter, [Optional] object AddToMru, [Optional] object Local, [Optional] object CorruptLoad)
        {
            IWorkbook book;
            // Only Filename is used here; ReadOnly, Password and the other options are ignored,
            // whereas Excel applies them.
            using (FileStream stream = new FileStream(Filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                book = WorkbookFactory.Create(stream);
            }
            Workbook workbook = new Workbook(this, book);
            opened.Add(workbook);
            return workbook;
        }

        internal void Remove(Workbook workbook)
        {
            opened.Remove(workbook);
        }

        internal void CloseAll()
        {
            opened.Clear();
        }
    }

    /// <summary>
    /// 工作簿
    /// </summary>
    public class Workbook
    {
        internal readonly IWorkbook book;
        private readonly Workbooks owner;
        private readonly Sheets sheets;
        private readonly Dictionary<ISheet, Worksheet> wrappers = new Dictionary<ISheet, Worksheet>();

        internal Workbook(Workbooks owner, IWorkbook book)
        {
            this.owner = owner;
            this.book = book;
            this.sheets = new Sheets(this);
        }

        public Sheets Sheets
        {
            get { return sheets; }
        }

        public Sheets Worksheets
        {
            get { return sheets; }
        }

        /// <summary>
        /// 当前活动的工作表
        /// </summary>
        public object ActiveSheet
        {
            get { return Wrap(book.GetSheetAt(book.ActiveSheetIndex)); }
        }

        /// <summary>
        /// 另存为：把工作簿按其自身格式（新建的为 .xlsx）写到 Filename，已有文件被覆盖
        /// </summary>
        public void SaveAs([Optional] object Filename, [Optional] object FileFormat, [Optional] object Password,
            [Optional] object WriteResPassword, [Optional] object ReadOnlyRecommended, [Optional] object CreateBackup,
            [Optional, DefaultParameterValue(XlSaveAsAccessMode.xlNoChange)] XlSaveAsAccessMode AccessMode, [Optional] object ConflictResolution,
            [Optional] object AddToMru, [Optional] object TextCodepage, [Optional] object TextVisualLayout, [Optional] object Local)
        {
            // FileFormat is ignored, so the workbook is written in its own format whatever the
            // extension. Excel converts to the requested format.
            using (FileStream stream = new FileStream(Convert.ToString(Filename), FileMode.Create, FileAccess.Write))
            {
                book.Write(stream);
            }
        }

        /// <summary>
        /// 关闭工作簿；未另存的修改被丢弃（调用方传 false，或在 SaveAs 之后传缺省值）
        /// </summary>
        public void Close([Optional] object SaveChanges, [Optional] object Filename, [Optional] object RouteWorkbook)
        {
            // SaveChanges is ignored and nothing is saved here, unlike Excel, which saves when it
            // is true.
            owner.Remove(this);
        }

        internal Worksheet Wrap(ISheet sheet)
        {
            Worksheet worksheet;
            if (!wrappers.TryGetValue(sheet, out worksheet))
            {
                worksheet = new Worksheet(this, sheet);
                wrappers[sheet] = worksheet;
            }
            return worksheet;
        }
    }

    /// <summary>
    /// 工作簿的工作表集合
    /// </summary>
    public class Sheets
    {
        private readonly Workbook parent;

        internal Sheets(Workbook parent)
        {
            this.parent = parent;
        }

        public int Count
        {
            get { return parent.book.NumberOfSheets; }
        }

        /// <summary>
        /// 按名称或从 1 开始的序号取工作表，不存在时抛出异常
        /// </summary>
        public Worksheet this[object Index]
        {
            get
            {
                ISheet sheet = null;
                if (Index is string)
                {
                    sheet = parent.book.GetSheet((string)Index);
                }
                else
                {
                    int i = Convert.ToInt32(Index);
                    if (i >= 1 && i <= Count)
                    {
                        sheet = parent.book.GetSheetAt(i - 1);
                    }
                }
                if (sheet == null)
                {
                    throw new COMException("下标越界：" + Convert.ToString(Index));
                }
                return parent.Wrap(sheet);
            }
        }

        /// <summary>
        /// 新建工作表（名为 SheetN），放在 Before 之前或 After 之后，都未给出时放在活动工作表之前
        /// </summary>
        public Worksheet Add([Optional] object Before, [Optional] object After, [Optional] object Count, [Optional] object Type)
        {
            // Count and Type are ignored and one sheet is always added, while Excel adds Count
            // sheets.
            IWorkbook book = parent.book;
            int n = book.NumberOfSheets + 1;
            string name = "Sheet" + n;
            while (book.GetSheet(name) != null)
            {
                n++;
                name = "Sheet" + n;
            }
            int position = book.ActiveSheetIndex;
            if (Before is Worksheet)
            {
                position = book.GetSheetIndex(((Worksheet)Before).sheet);
            }
            else if (After is Worksheet)
            {
                position = book.GetSheetIndex(((Worksheet)After).sheet) + 1;
            }
            ISheet sheet = book.CreateSheet(name);
            book.SetSheetOrder(name, position);
            return parent.Wrap(sheet);
        }
    }

    /// <summary>
    /// 工作表
    /// </summary>
    public class Worksheet
    {
        internal readonly Workbook parent;
        internal readonly ISheet sheet;
        private readonly Dictionary<string, ChartObject> chartObjects = new Dictionary<string, ChartObject>();

        internal Worksheet(Workbook parent, ISheet sheet)
        {
            this.parent = parent;
            this.sheet = sheet;
        }

        /// <summary>
        /// 整张表的单元格，Cells[行, 列] 从 1 开始
        /// </summary>
        public Range Cells
        {
            get
            {
                SpreadsheetVersion version = parent.book is XSSFWorkbook ? SpreadsheetVersion.EXCEL2007 : SpreadsheetVersion.EXCEL97;
                return new Range(this, 0, 0, version.MaxRows, version.MaxColumns, RangeKind.Cells);
            }
        }

        /// <summary>
        /// Range[Cell1, Cell2]（互操作中是带参数的属性）
        /// </summary>
        public SheetRange Range
        {
            get { return new SheetRange(this); }
        }

        /// <summary>
        /// 以两个单元格为对角的区域
        /// </summary>
        public Range get_Range(object Cell1, [Optional] object Cell2)
        {
            // Cell1 must be a Range here, so an address string such as "A1:B2", which Excel
            // accepts, fails the cast.
            Range first = (Range)Cell1;
            Range second = Cell2 as Range ?? first;
            int row = Math.Min(first.row, second.row);
            int col = Math.Min(first.col, second.col);
            int lastRow = Math.Max(first.row + first.rows, second.row + second.rows);
            int lastCol = Math.Max(first.col + first.cols, second.col + second.cols);
            return new Range(this, row, col, lastRow - row, lastCol - col, RangeKind.Cells);
        }

        /// <summary>
        /// 含数据的区域（空表为 A1）
        /// </summary>
        public Range UsedRange
        {
            get
            {
                int firstRow = -1, lastRow = -1, firstCol = -1, lastCol = -1;
                for (int r = sheet.FirstRowNum; r <= sheet.LastRowNum; r++)
                {
                    IRow row = sheet.GetRow(r);
                    if (row == null || row.FirstCellNum < 0)
                    {
                        continue;
                    }
                    if (firstRow < 0)
                    {
                        firstRow = r;
                    }
                    lastRow = r;
                    if (firstCol < 0 || row.FirstCellNum < firstCol)
                    {
                        firstCol = row.FirstCellNum;
                    }
                    if (row.LastCellNum - 1 > lastCol)
                    {
                        lastCol = row.LastCellNum - 1;
                    }
                }
                if (firstRow < 0)
                {
                    return new Range(this, 0, 0, 1, 1, RangeKind.Cells);
                }
                return new Range(this, firstRow, firstCol, lastRow - firstRow + 1, lastCol - firstCol + 1, RangeKind.Cells);
            }
        }

        /// <summary>
        /// 按名称（如“图表 1”）或从 1 开始的序号取表上的图表，不存在时抛出异常
        /// </summary>
        public object ChartObjects([Optional] object Index)
        {
            List<string> names = ChartNames();
            string name = Index as string;
            // Called without an index this throws, whereas Excel returns the collection of all
            // chart objects.
            if (name == null && !(Index is System.Reflection.Missing) && Index != null)
            {
                int i = Convert.ToInt32(Index);
                name = i >= 1 && i <= names.Count ? names[i - 1] : null;
            }
            if (name == null || !names.Contains(name))
            {
                throw new COMException("无法取得 Worksheet 类的 ChartObjects 属性：" + Convert.ToString(Index));
            }
            ChartObject chartObject;
            if (!chartObjects.TryGetValue(name, out chartObject))
            {
                chartObject = new ChartObject();
                chartObjects[name] = chartObject;
            }
            return chartObject;
        }

        /// <summary>
        /// 表上图表框的名称（只有 .xlsx 的图表可读）
        /// </summary>
        private List<string> ChartNames()
        {
            List<string> names = new List<string>();
            XSSFSheet xssfSheet = sheet as XSSFSheet;
            XSSFDrawing drawing = xssfSheet == null ? null : xssfSheet.GetDrawingPatriarch();
            if (drawing == null)
            {
                return names;
            }
            foreach (IEG_Anchor anchor in drawing.GetCTDrawing().CellAnchors)
            {
                CT_TwoCellAnchor twoCellAnchor = anchor as CT_TwoCellAnchor;
                CT_GraphicalObjectFrame frame = twoCellAnchor == null ? null : twoCellAnchor.graphicFrame;
                if (frame != null && frame.nvGraphicFramePr != null && frame.nvGraphicFramePr.cNvPr != null
                    && frame.graphic != null && frame.graphic.graphicData != null
                    && frame.graphic.graphicData.uri == "http://schemas.openxmlformats.org/drawingml/2006/chart")
                {
                    names.Add(frame.nvGraphicFramePr.cNvPr.name);
                }
            }
            return names;
        }
    }

    /// <summary>
    /// Worksheet.Range[Cell1, Cell2] 的取值器
    /// </summary>
    public class SheetRange
    {
        private readonly Worksheet worksheet;

        internal SheetRange(Worksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        public Range this[object Cell1, [Optional] object Cell2]
        {
            get { return worksheet.get_Range(Cell1, Cell2); }
        }
    }

    internal enum RangeKind
    {
        Cells,
        Rows,
        Columns
    }

    /// <summary>
    /// 单元格区域（行列从 0 开始保存，对外从 1 开始）
    /// </summary>
    public class Range
    {
        internal readonly Worksheet worksheet;
        internal readonly int row, col, rows, cols;
        private readonly RangeKind kind;

        internal Range(Worksheet worksheet, int row, int col, int rows, int cols, RangeKind kind)
        {
            this.worksheet = worksheet;
            this.row = row;
            this.col = col;
            this.rows = rows;
            this.cols = cols;
            this.kind = kind;
        }

        /// <summary>
        /// 相对本区域左上角的单元格 [行, 列]（从 1 开始）；赋值即写入单元格的值
        /// </summary>
        public dynamic this[object RowIndex, object ColumnIndex]
        {
            get { return CellAt(RowIndex, ColumnIndex); }
            set
            {
                object cellValue = value;
                CellAt(RowIndex, ColumnIndex).Write(cellValue);
            }
        }

        /// <summary>
        /// 相对左上角的单元格；落在工作表之外（如 Cells[0, 0]）时与 Excel 一样抛出异常
        /// </summary>
        private Range CellAt(object RowIndex, object ColumnIndex)
        {
            int r = row + Convert.ToInt32(RowIndex) - 1;
            int c = col + Convert.ToInt32(ColumnIndex) - 1;
            Range sheetCells = worksheet.Cells;
            if (r < 0 || c < 0 || r >= sheetCells.rows || c >= sheetCells.cols)
            {
                throw new COMException("单元格不在工作表内：[" + Convert.ToString(RowIndex) + ", " + Convert.ToString(ColumnIndex) + "]");
            }
            return new Range(worksheet, r, c, 1, 1, RangeKind.Cells);
        }

        public Range Cells
        {
            get { return new Range(worksheet, row, col, rows, cols, RangeKind.Cells); }
        }

        public Range Rows
        {
            get { return new Range(worksheet, row, col, rows, cols, RangeKind.Rows); }
        }

        public Range Columns
        {
            get { return new Range(worksheet, row, col, rows, cols, RangeKind.Columns); }
        }

        /// <summary>
        /// 单元格数，或 Rows/Columns 的行数/列数
        /// </summary>
        public int Count
        {
            get
            {
                if (kind == RangeKind.Rows)
                {
                    return rows;
                }
                if (kind == RangeKind.Columns)
                {
                    return cols;
                }
                return checked(rows * cols);
            }
        }

        /// <summary>
        /// 左上角单元格按其格式显示的文本
        /// </summary>
        public object Text
        {
            get
            {
                IRow sheetRow = worksheet.sheet.GetRow(row);
                ICell cell = sheetRow == null ? null : sheetRow.GetCell(col);
                if (cell == null)
                {
                    return "";
                }
                IFormulaEvaluator evaluator = worksheet.parent.book.GetCreationHelper().CreateFormulaEvaluator();
                return new DataFormatter().FormatCellValue(cell, evaluator);
            }
        }

        public Font Font
        {
            get { return new Font(this); }
        }

        /// <summary>
        /// 列宽（字符数）
        /// </summary>
        public object ColumnWidth
        {
            get { return worksheet.sheet.GetColumnWidth(col) / 256.0; }
            set
            {
                int width = (int)(Convert.ToDouble(value) * 256);
                for (int c = col; c < col + cols; c++)
                {
                    worksheet.sheet.SetColumnWidth(c, width);
                }
            }
        }

        /// <summary>
        /// 行高（磅）
        /// </summary>
        public object RowHeight
        {
            get
            {
                IRow sheetRow = worksheet.sheet.GetRow(row);
                return sheetRow == null ? worksheet.sheet.DefaultRowHeightInPoints : sheetRow.HeightInPoints;
            }
            set
            {
                float height = (float)Convert.ToDouble(value);
                for (int r = row; r < row + rows; r++)
                {
                    GetRow(r).HeightInPoints = height;
                }
            }
        }

        /// <summary>
        /// 把本区域的值和格式复制到 Destination（左上角对齐）
        /// </summary>
        public object Copy([Optional] object Destination)
        {
            // Destination is required here, while Excel copies to the clipboard when it is
            // omitted.
            Range destination = (Range)Destination;
            for (int r = 0; r < rows; r++)
            {
                IRow sourceRow = worksheet.sheet.GetRow(row + r);
                for (int c = 0; c < cols; c++)
                {
                    ICell source = sourceRow == null ? null : sourceRow.GetCell(col + c);
                    ICell target = destination.GetCell(destination.row + r, destination.col + c);
                    if (source == null)
                    {
                        target.SetCellType(CellType.Blank);
                        continue;
                    }
                    target.CellStyle = source.CellStyle;
                    switch (source.CellType)
                    {
                        case CellType.Numeric:
                            target.SetCellValue(source.NumericCellValue);
                            break;
                        case CellType.String:
                            target.SetCellValue(source.StringCellValue);
                            break;
                        case CellType.Boolean:
                            target.SetCellValue(source.BooleanCellValue);
                            break;
                        case CellType.Formula:
                            target.SetCellFormula(source.CellFormula);
                            break;
                        default:
                            target.SetCellType(CellType.Blank);
                            break;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 像 Excel 一样写入值：空串和 null 清空单元格，数字样式的文本存为数值
        /// </summary>
        internal void Write(object value)
        {
            for (int r = row; r < row + rows; r++)
            {
                for (int c = col; c < col + cols; c++)
                {
                    ICell cell = GetCell(r, c);
                    double number;
                    string text = value as string;
                    if (value == null || text == "")
                    {
                        cell.SetCellType(CellType.Blank);
                    }
                    else if (text != null)
                    {
                        if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number)
                            && !double.IsNaN(number) && !double.IsInfinity(number))
                        {
                            cell.SetCellValue(number);
                        }
                        else
                        {
                            cell.SetCellValue(text);
                        }
                    }
                    else if (value is bool)
                    {
                        cell.SetCellValue((bool)value);
                    }
                    else if (value is DateTime)
                    {
                        cell.SetCellValue((DateTime)value);
                    }
                    else if (value is IConvertible && ((IConvertible)value).GetTypeCode() >= TypeCode.SByte
                        && ((IConvertible)value).GetTypeCode() <= TypeCode.Decimal)
                    {
                        cell.SetCellValue(Convert.ToDouble(value));
                    }
                    else
                    {
                        cell.SetCellValue(value.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// 给区域内每个单元格换字体名或字号，其余格式不变
        /// </summary>
        internal void SetFont(string name, double? size)
        {
            IWorkbook book = worksheet.parent.book;
            Dictionary<short, ICellStyle> styles = new Dictionary<short, ICellStyle>();
            for (int r = row; r < row + rows; r++)
            {
                for (int c = col; c < col + cols; c++)
                {
                    ICell cell = GetCell(r, c);
                    ICellStyle oldStyle = cell.CellStyle;
                    ICellStyle newStyle;
                    if (!styles.TryGetValue(oldStyle.Index, out newStyle))
                    {
                        IFont oldFont = oldStyle.GetFont(book);
                        IFont font = book.CreateFont();
                        font.FontName = name ?? oldFont.FontName;
                        font.FontHeightInPoints = size ?? oldFont.FontHeightInPoints;
                        font.IsBold = oldFont.IsBold;
                        font.IsItalic = oldFont.IsItalic;
                        font.IsStrikeout = oldFont.IsStrikeout;
                        font.Underline = oldFont.Underline;
                        font.Color = oldFont.Color;
                        font.TypeOffset = oldFont.TypeOffset;
                        font.Charset = oldFont.Charset;
                        newStyle = book.CreateCellStyle();
                        newStyle.CloneStyleFrom(oldStyle);
                        newStyle.SetFont(font);
                        styles[oldStyle.Index] = newStyle;
                    }
                    cell.CellStyle = newStyle;
                }
            }
        }

        internal IFont FirstFont()
        {
            IRow sheetRow = worksheet.sheet.GetRow(row);
            ICell cell = sheetRow == null ? null : sheetRow.GetCell(col);
            ICellStyle style = cell == null ? worksheet.parent.book.GetCellStyleAt(0) : cell.CellStyle;
            return style.GetFont(worksheet.parent.book);
        }

        private IRow GetRow(int r)
        {
            return worksheet.sheet.GetRow(r) ?? worksheet.sheet.CreateRow(r);
        }

        private ICell GetCell(int r, int c)
        {
            IRow sheetRow = GetRow(r);
            return sheetRow.GetCell(c) ?? sheetRow.CreateCell(c);
        }
    }

    /// <summary>
    /// 区域的字体
    /// </summary>
    public class Font
    {
        private readonly Range range;

        internal Font(Range range)
        {
            this.range = range;
        }

        /// <summary>
        /// 字体名（左上角单元格的；赋值作用于整个区域）
        /// </summary>
        public object Name
        {
            get { return range.FirstFont().FontName; }
            set { range.SetFont(Convert.ToString(value), null); }
        }

        /// <summary>
        /// 字号（磅；左上角单元格的；赋值作用于整个区域）
        /// </summary>
        public object Size
        {
            get { return range.FirstFont().FontHeightInPoints; }
            set { range.SetFont(null, Convert.ToDouble(value)); }
        }
    }

    /// <summary>
    /// 工作表上的图表框
    /// </summary>
    public class ChartObject
    {
        private readonly Chart chart = new Chart();

        internal ChartObject()
        {
        }

        public Chart Chart
        {
            get { return chart; }
        }
    }

    /// <summary>
    /// 图表：记录调用方给出的数据区域和设置；Export 写出空白占位图片
    /// </summary>
    public class Chart
    {
        /// <summary>
        /// 480×288 的白色 PNG
        /// </summary>
        private static readonly byte[] placeholderPng =
        {
            0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0x00, 0x00, 0x00, 0x0D, 0x49, 0x48, 0x44, 0x52,
            0x00, 0x00, 0x01, 0xE0, 0x00, 0x00, 0x01, 0x20, 0x01, 0x00, 0x00, 0x00, 0x00, 0x44, 0x47, 0x9D,
            0x8C, 0x00, 0x00, 0x00, 0x4E, 0x49, 0x44, 0x41, 0x54, 0x78, 0xDA, 0xED, 0xCB, 0x31, 0x0D, 0x00,
            0x00, 0x0C, 0x03, 0xA0, 0xFA, 0x37, 0xDD, 0x8A, 0xD8, 0xB7, 0xC0, 0x4F, 0x7A, 0x10, 0x59, 0x96,
            0x65, 0x59, 0x96, 0x65, 0x59, 0x96, 0x65, 0x59, 0x96, 0x65, 0x59, 0x96, 0x65, 0x59, 0x96, 0x65,
            0x59, 0x96, 0x65, 0x59, 0x96, 0x65, 0x59, 0x96, 0x65, 0x59, 0x96, 0x65, 0x59, 0x96, 0x65, 0x59,
            0x96, 0x65, 0x59, 0x96, 0x65, 0x59, 0x96, 0x65, 0x59, 0x96, 0x65, 0x59, 0x96, 0x65, 0x59, 0x96,
            0x3F, 0xE7, 0x01, 0x62, 0x3D, 0x40, 0x6E, 0xB6, 0x7B, 0xA5, 0xFB, 0x00, 0x00, 0x00, 0x00, 0x49,
            0x45, 0x4E, 0x44, 0xAE, 0x42, 0x60, 0x82
        };

        private readonly ChartTitle chartTitle = new ChartTitle();
        private Range sourceData;
        private object plotBy;

        internal Chart()
        {
        }

        public XlChartType ChartType { get; set; }

        public bool HasLegend { get; set; }

        public ChartTitle ChartTitle
        {
            get { return chartTitle; }
        }

        /// <summary>
        /// 设置图表的数据区域（PlotBy 为 XlRowCol 或缺省）
        /// </summary>
        public void SetSourceData(Range Source, [Optional] object PlotBy)
        {
            sourceData = Source;
            plotBy = PlotBy;
        }

        /// <summary>
        /// 导出图表图片：在 Filename 写一张空白占位 PNG（不论 FilterName）
        /// </summary>
        public bool Export(string Filename, [Optional] object FilterName, [Optional] object Interactive)
        {
            // Excel renders the chart in the format chosen by FilterName. This always writes the
            // same blank PNG, and the recorded source data, type, legend and title are not drawn.
            File.WriteAllBytes(Filename, placeholderPng);
            return true;
        }
    }

    /// <summary>
    /// 图表标题
    /// </summary>
    public class ChartTitle
    {
        public string Text { get; set; }
    }
}
