// Stand-in for Microsoft Word (Microsoft.Office.Interop.Word), which cannot run here: only the members
// that RALRAVIA.Utils.WordHelper and the report files use. This file: the enums, the program, its
// document list and the cursor (Selection). The document model is in WordDocument.cs, the .docx
// reading and writing (NPOI XWPF) in WordDocx.cs.
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public enum WdColor { wdColorAutomatic = -16777216, wdColorRed = 255 }

    public enum WdLineSpacing { wdLineSpaceSingle = 0, wdLineSpace1pt5 = 1 }

    public enum WdParagraphAlignment { wdAlignParagraphLeft = 0, wdAlignParagraphCenter = 1 }

    /// <summary>大纲级别 1..9 为标题级别（按数值转换），10 为正文</summary>
    public enum WdOutlineLevel { wdOutlineLevelBodyText = 10 }

    public enum WdUnderline { wdUnderlineNone = 0, wdUnderlineSingle = 1 }

    public enum WdBreakType { wdSectionBreakNextPage = 2 }

    public enum WdGoToItem { wdGoToPage = 1 }

    public enum WdGoToDirection { wdGoToAbsolute = 1 }

    public enum WdUnits { wdStory = 6 }

    public enum WdHeaderFooterIndex { wdHeaderFooterPrimary = 1 }

    public enum WdPageNumberAlignment { wdAlignPageNumberCenter = 1 }

    /// <summary>
    /// Word 程序：打开的文档与活动文档的光标
    /// </summary>
    public class Application
    {
        public Application()
        {
            Documents = new Documents();
        }

        public Documents Documents { get; private set; }

        /// <summary>活动文档（最后新建或打开、尚未关闭的）的光标</summary>
        public Selection Selection
        {
            get { return Documents.Active == null ? null : Documents.Active.Selection; }
        }

        /// <summary>退出：关闭全部文档，不保存</summary>
        public void Quit()
        {
            foreach (Document doc in Documents.Items.ToList())
            {
                doc.Close();
            }
        }
    }

    /// <summary>
    /// 打开的文档
    /// </summary>
    public class Documents
    {
        internal readonly List<Document> Items = new List<Document>();

        internal Document Active
        {
            get { return Items.Count == 0 ? null : Items[Items.Count - 1]; }
        }

        /// <summary>新建空文档（一个空段落，光标在其中）</summary>
        public Document Add()
        {
            Document doc = new Document(this);
            Items.Add(doc);
            return doc;
        }

        /// <summary>打开 .docx：读入段落（文字、字体、对齐、大纲级别、图片）与表格（单元格文字），光标在文首</summary>
        public Document Open(string FileName)
        {
            Document doc = new Document(this);
            WordDocx.Read(doc, FileName);
            Items.Add(doc);
            return doc;
        }
    }

    /// <summary>
    /// 光标：一个段落中的位置（段内第几个文字块之前）。输入的文字带 Font 的当前设置；
    /// ParagraphFormat 是光标所在段落的格式，分段时新段落沿用。
    /// </summary>
    public class Selection
    {
        private readonly Document doc;
        internal Para Para;
        internal int Index;

        internal Selection(Document doc, Para para)
        {
            this.doc = doc;
            Para = para;
            Font = new Font();
        }

        public Font Font { get; private set; }

        public ParagraphFormat ParagraphFormat
        {
            get { return Para.Format; }
        }

        /// <summary>光标处的（空）区域</summary>
        public Range Range
        {
            get { return new Range(doc, Para, Index); }
        }

        /// <summary>在光标处输入文字；文字中的换行（\n、\r）分段</summary>
        public void TypeText(string Text)
        {
            string[] parts = (Text ?? "").Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
            for (int i = 0; i < parts.Length; i++)
            {
                if (i > 0)
                {
                    TypeParagraph();
                }
                if (parts[i].Length > 0)
                {
                    doc.InsertRun(Para, Index, new TextRun { Text = parts[i], Font = Font.Copy() });
                }
            }
        }

        /// <summary>在光标处分段，光标移到新段落开头</summary>
        public void TypeParagraph()
        {
            doc.Split(Para, Index);
        }

        /// <summary>在光标处插入分页（下一页分节符），随后分段</summary>
        public void InsertBreak(WdBreakType Type)
        {
            // Type is ignored. This stub writes a plain page break and keeps a single section,
            // unlike Word, which starts a new section for wdSectionBreakNextPage.
            doc.InsertRun(Para, Index, new TextRun { PageBreak = true });
            TypeParagraph();
        }

        /// <summary>
        /// 光标移到第 Count 页开头：第 Count - 1 个分页之后的第一个段落；页数不够时移到文末
        /// </summary>
        public Range GoTo(WdGoToItem What, WdGoToDirection Which, int Count)
        {
            // What and Which are ignored here, and the cursor always moves by absolute page. Word
            // uses them to pick the item and the direction.
            int page = 1;
            foreach (Para p in doc.Blocks.OfType<Para>())
            {
                if (page >= Count)
                {
                    Para = p;
                    Index = 0;
                    return Range;
                }
                if (p.Runs.Any(r => r.PageBreak))
                {
                    page++;
                }
            }
            EndKey(WdUnits.wdStory);
            return Range;
        }

        /// <summary>光标移到文末</summary>
        public void EndKey(WdUnits Unit)
        {
            // Unit is ignored: the cursor always goes to the end of the document.
            Para = doc.Blocks.OfType<Para>().Last();
            Index = Para.Runs.Count;
        }
    }
}
