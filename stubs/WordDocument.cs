// Stand-in for Microsoft Word (Microsoft.Office.Interop.Word), which cannot run here: the document
// model behind the members that RALRAVIA.Utils.WordHelper and the report files use. A document is an
// ordered list of paragraphs, tables and tables of contents; a paragraph holds text runs (each with
// its font), pictures and page breaks. A Range is paragraph-wide: a position in a paragraph, or the
// whole paragraph of a table cell, header, footer or table of contents. There is one section.
// SaveAs2 writes the model as .docx through NPOI XWPF (WordDocx.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>段落中的一块：文字（带字体）、图片（PNG 字节）或分页</summary>
    internal class TextRun
    {
        internal string Text = "";
        internal Font Font;
        internal byte[] Picture;
        internal bool PageBreak;
    }

    /// <summary>段落：文字块、段落格式、段落字体（单元格、页眉页脚、目录的文字用它）、是否编号</summary>
    internal class Para
    {
        internal readonly List<TextRun> Runs = new List<TextRun>();
        internal ParagraphFormat Format = new ParagraphFormat();
        internal Font Font = new Font();
        internal bool Numbered;

        internal string Text
        {
            get { return string.Concat(Runs.Select(r => r.Text)); }
        }
    }

    public class Font
    {
        internal Font()
        {
            Size = 10.5f;
            Color = WdColor.wdColorAutomatic;
        }

        public string Name { get; set; }
        public float Size { get; set; }
        public WdColor Color { get; set; }
        public int Bold { get; set; }
        public int Italic { get; set; }
        public WdUnderline Underline { get; set; }
        public int StrikeThrough { get; set; }

        internal Font Copy()
        {
            return (Font)MemberwiseClone();
        }
    }

    public class ParagraphFormat
    {
        internal ParagraphFormat()
        {
            OutlineLevel = WdOutlineLevel.wdOutlineLevelBodyText;
        }

        public WdParagraphAlignment Alignment { get; set; }
        /// <summary>首行缩进（字符数）</summary>
        public float CharacterUnitFirstLineIndent { get; set; }
        public WdLineSpacing LineSpacingRule { get; set; }
        public WdOutlineLevel OutlineLevel { get; set; }

        internal ParagraphFormat Copy()
        {
            return (ParagraphFormat)MemberwiseClone();
        }
    }

    /// <summary>
    /// 区域：段落 Para 中第 Start 块之前的位置；Font、ParagraphFormat 是该段落的
    /// </summary>
    public class Range
    {
        private readonly Document doc;
        internal readonly Para Para;
        internal readonly int Start;

        internal Range(Document doc, Para para, int start)
        {
            this.doc = doc;
            Para = para;
            Start = start;
        }

        public Font Font
        {
            get { return Para.Font; }
        }

        public ParagraphFormat ParagraphFormat
        {
            get { return Para.Format; }
        }

        /// <summary>段落文字；赋值时整段换成这段文字（段落字体）</summary>
        public string Text
        {
            get { return Para.Text; }
            set
            {
                // Setting Text here replaces the whole paragraph, even when the range is empty. In
                // Word it replaces only the range's own text, so on an empty range the text is
                // inserted.
                Para.Runs.Clear();
                Para.Runs.Add(new TextRun { Text = value ?? "", Font = Para.Font });
            }
        }

        public InlineShapes InlineShapes
        {
            get { return new InlineShapes(doc, this); }
        }

        public ListFormat ListFormat
        {
            get { return new ListFormat(Para); }
        }

        /// <summary>在区域处插入文字（字体同该处的文字），其中的换行保留为段内换行</summary>
        public void InsertAfter(string Text)
        {
            TextRun near = Start < Para.Runs.Count ? Para.Runs[Start] : Para.Runs.LastOrDefault();
            Font font = near != null && near.Font != null ? near.Font.Copy() : Para.Font.Copy();
            doc.InsertRun(Para, Start, new TextRun { Text = Text ?? "", Font = font });
        }
    }

    public class ListFormat
    {
        private readonly Para para;

        internal ListFormat(Para para)
        {
            this.para = para;
        }

        /// <summary>段落加默认编号（1. 2. …，全文连续）</summary>
        public void ApplyNumberDefault()
        {
            // This stub only ever turns numbering on. Word removes the numbers when the paragraph
            // is already numbered.
            para.Numbered = true;
        }
    }

    public class InlineShapes
    {
        private readonly Document doc;
        private readonly Range range;

        internal InlineShapes(Document doc, Range range)
        {
            this.doc = doc;
            this.range = range;
        }

        /// <summary>在区域处插入图片（读入文件内容；PNG 按原尺寸写入，其他格式保存时写成标记文字）</summary>
        public void AddPicture(string FileName)
        {
            doc.InsertRun(range.Para, range.Start, new TextRun { Picture = File.ReadAllBytes(FileName), Text = "", Font = range.Para.Font });
        }

        /// <summary>在区域处插入嵌入对象：替身写一段标记文字“[ClassType：IconLabel]”；文件须存在</summary>
        public void AddOLEObject(string ClassType, string FileName, bool DisplayAsIcon, string IconLabel)
        {
            if (!File.Exists(FileName))
            {
                throw new FileNotFoundException("嵌入对象的文件不存在", FileName);
            }
            doc.InsertRun(range.Para, range.Start, new TextRun { Text = "[" + ClassType + "：" + IconLabel + "]", Font = range.Para.Font });
        }
    }

    public class Bookmark
    {
        private readonly Document doc;
        internal Para Para;
        internal int Index;

        internal Bookmark(Document doc, Para para, int index)
        {
            this.doc = doc;
            Para = para;
            Index = index;
        }

        public Range Range
        {
            get { return new Range(doc, Para, Index); }
        }
    }

    public class Bookmarks
    {
        private readonly Document doc;
        internal readonly Dictionary<string, Bookmark> Items = new Dictionary<string, Bookmark>();

        internal Bookmarks(Document doc)
        {
            this.doc = doc;
        }

        /// <summary>在区域处加书签；同名书签被替换</summary>
        public Bookmark Add(string Name, Range Range)
        {
            Bookmark bookmark = new Bookmark(doc, Range.Para, Range.Start);
            Items[Name] = bookmark;
            return bookmark;
        }

        public Bookmark this[string Name]
        {
            get { return Items[Name]; }
        }
    }

    public class Cell
    {
        private readonly Table table;
        internal readonly int Row;
        internal readonly int Column;
        internal readonly Para Para = new Para();

        internal Cell(Table table, int row, int column)
        {
            this.table = table;
            Row = row;
            Column = column;
        }

        public Range Range
        {
            get { return new Range(table.Doc, Para, 0); }
        }

        /// <summary>
        /// 与 MergeTo 合并为一个矩形单元格：文字留在左上格，其余格中的文字接在其后。
        /// 替身中合并后各格的行列号不变。
        /// </summary>
        public void Merge(Cell MergeTo)
        {
            int r1 = Math.Min(Row, MergeTo.Row), r2 = Math.Max(Row, MergeTo.Row);
            int c1 = Math.Min(Column, MergeTo.Column), c2 = Math.Max(Column, MergeTo.Column);
            Para first = table.Cells[r1, c1].Para;
            for (int r = r1; r <= r2; r++)
            {
                for (int c = c1; c <= c2; c++)
                {
                    Para other = table.Cells[r, c].Para;
                    if (other != first && other.Text.Length > 0)
                    {
                        first.Runs.Add(new TextRun { Text = "\n" + other.Text, Font = first.Font });
                        other.Runs.Clear();
                    }
                }
            }
            table.Merges.Add(new[] { r1, c1, r2, c2 });
        }
    }

    public class Table
    {
        internal readonly Document Doc;
        internal readonly Cell[,] Cells;
        /// <summary>合并区域：起止行、列（从 0 起）</summary>
        internal readonly List<int[]> Merges = new List<int[]>();

        internal Table(Document doc, int rows, int columns)
        {
            Doc = doc;
            Cells = new Cell[rows, columns];
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < columns; c++)
                {
                    Cells[r, c] = new Cell(this, r, c);
                }
            }
        }

        /// <summary>第 Row 行第 Column 列的单元格（从 1 起）</summary>
        public Cell Cell(int Row, int Column)
        {
            return Cells[Row - 1, Column - 1];
        }
    }

    public class Tables
    {
        private readonly Document doc;

        internal Tables(Document doc)
        {
            this.doc = doc;
        }

        /// <summary>在区域处插入 NumRows 行 NumColumns 列的空表格（区域在段中时先分段）</summary>
        public Table Add(Range Range, int NumRows, int NumColumns)
        {
            Table table = new Table(doc, NumRows, NumColumns);
            doc.InsertBlock(Range, table);
            return table;
        }
    }

    /// <summary>
    /// 目录：列出大纲级别在 UpperHeadingLevel..LowerHeadingLevel 的段落文字；
    /// Range 的字体和段落格式用于全部目录项
    /// </summary>
    public class TableOfContents
    {
        private readonly Document doc;
        internal readonly int UpperHeadingLevel;
        internal readonly int LowerHeadingLevel;
        internal readonly Para Holder = new Para();
        /// <summary>目录项：级别、文字</summary>
        internal readonly List<KeyValuePair<int, string>> Entries = new List<KeyValuePair<int, string>>();

        internal TableOfContents(Document doc, int upperHeadingLevel, int lowerHeadingLevel)
        {
            this.doc = doc;
            UpperHeadingLevel = upperHeadingLevel;
            LowerHeadingLevel = lowerHeadingLevel;
        }

        public Range Range
        {
            get { return new Range(doc, Holder, 0); }
        }

        /// <summary>按文档当前的标题重新生成目录项</summary>
        public void Update()
        {
            Entries.Clear();
            foreach (Para p in doc.Blocks.OfType<Para>())
            {
                int level = (int)p.Format.OutlineLevel;
                if (level >= UpperHeadingLevel && level <= LowerHeadingLevel && p.Text.Trim().Length > 0)
                {
                    Entries.Add(new KeyValuePair<int, string>(level, p.Text.Trim()));
                }
            }
        }
    }

    public class TablesOfContents
    {
        private readonly Document doc;
        private readonly List<TableOfContents> items = new List<TableOfContents>();

        internal TablesOfContents(Document doc)
        {
            this.doc = doc;
        }

        /// <summary>在区域处插入目录并生成目录项</summary>
        public TableOfContents Add(Range Range, int UpperHeadingLevel, int LowerHeadingLevel)
        {
            TableOfContents toc = new TableOfContents(doc, UpperHeadingLevel, LowerHeadingLevel);
            doc.InsertBlock(Range, toc);
            items.Add(toc);
            toc.Update();
            return toc;
        }

        /// <summary>第 Index 个目录（从 1 起）</summary>
        public TableOfContents this[int Index]
        {
            get { return items[Index - 1]; }
        }
    }

    public class PageNumbers
    {
        internal bool Added;
        internal WdPageNumberAlignment Alignment;

        /// <summary>页脚加页码（替身的首页与其他页同一页脚）</summary>
        public void Add(WdPageNumberAlignment PageNumberAlignment, bool FirstPage)
        {
            // FirstPage is ignored, so the number also shows on the first page. Word leaves it off
            // there when FirstPage is false.
            Added = true;
            Alignment = PageNumberAlignment;
        }
    }

    public class HeaderFooter
    {
        private readonly Document doc;
        internal readonly Para Para = new Para();

        internal HeaderFooter(Document doc)
        {
            this.doc = doc;
            PageNumbers = new PageNumbers();
        }

        public Range Range
        {
            get { return new Range(doc, Para, 0); }
        }

        public PageNumbers PageNumbers { get; private set; }
    }

    /// <summary>页眉或页脚集合：替身只有主页眉/主页脚</summary>
    public class HeadersFooters
    {
        private readonly HeaderFooter primary;

        internal HeadersFooters(Document doc)
        {
            primary = new HeaderFooter(doc);
        }

        public HeaderFooter this[WdHeaderFooterIndex Index]
        {
            // Index is ignored, and every index gives the primary header or footer. Word keeps
            // separate first-page and even-page ones.
            get { return primary; }
        }
    }

    public class Section
    {
        internal Section(Document doc)
        {
            Headers = new HeadersFooters(doc);
            Footers = new HeadersFooters(doc);
        }

        public HeadersFooters Headers { get; private set; }
        public HeadersFooters Footers { get; private set; }
    }

    /// <summary>节：替身全文只有一节，Sections[1]</summary>
    public class Sections
    {
        private readonly Section section;

        internal Sections(Document doc)
        {
            section = new Section(doc);
        }

        public Section this[int Index]
        {
            get
            {
                if (Index != 1)
                {
                    throw new ArgumentOutOfRangeException("Index", "替身文档只有一节");
                }
                return section;
            }
        }
    }

    public class Document
    {
        private readonly Documents owner;
        /// <summary>正文：Para、Table、TableOfContents，按文中顺序；最后一块总是段落</summary>
        internal readonly List<object> Blocks = new List<object>();
        internal Selection Selection;

        internal Document(Documents owner)
        {
            this.owner = owner;
            Para first = new Para();
            Blocks.Add(first);
            Selection = new Selection(this, first);
            Tables = new Tables(this);
            Bookmarks = new Bookmarks(this);
            TablesOfContents = new TablesOfContents(this);
            Sections = new Sections(this);
        }

        public Tables Tables { get; private set; }
        public Bookmarks Bookmarks { get; private set; }
        public TablesOfContents TablesOfContents { get; private set; }
        public Sections Sections { get; private set; }

        /// <summary>写成 .docx（NPOI XWPF）</summary>
        public void SaveAs2(string FileName)
        {
            WordDocx.Write(this, FileName);
        }

        /// <summary>关闭，不保存</summary>
        public void Close()
        {
            owner.Items.Remove(this);
        }

        /// <summary>在段落 p 的第 index 块前插入；其后的书签与光标随之后移</summary>
        internal void InsertRun(Para p, int index, TextRun run)
        {
            p.Runs.Insert(index, run);
            foreach (Bookmark b in Bookmarks.Items.Values.Where(b => b.Para == p && b.Index > index))
            {
                b.Index++;
            }
            if (Selection.Para == p && Selection.Index >= index)
            {
                Selection.Index++;
            }
        }

        /// <summary>段落 p 在第 index 块处分成两段，返回后一段；其中的书签与光标随之移动</summary>
        internal Para Split(Para p, int index)
        {
            Para next = new Para { Format = p.Format.Copy(), Font = p.Font.Copy() };
            next.Runs.AddRange(p.Runs.Skip(index));
            p.Runs.RemoveRange(index, p.Runs.Count - index);
            Blocks.Insert(Blocks.IndexOf(p) + 1, next);
            foreach (Bookmark b in Bookmarks.Items.Values.Where(b => b.Para == p && b.Index > index))
            {
                b.Para = next;
                b.Index -= index;
            }
            if (Selection.Para == p && Selection.Index >= index)
            {
                Selection.Para = next;
                Selection.Index -= index;
            }
            return next;
        }

        /// <summary>在区域处插入表格或目录：区域在段中时先分段，插在区域所在段落之前</summary>
        internal void InsertBlock(Range range, object block)
        {
            Para at = range.Start > 0 ? Split(range.Para, range.Start) : range.Para;
            Blocks.Insert(Blocks.IndexOf(at), block);
        }
    }
}
