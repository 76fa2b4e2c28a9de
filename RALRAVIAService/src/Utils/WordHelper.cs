using System;
using System.IO;
using Microsoft.Office.Interop.Word;

namespace RALRAVIA.Utils
{
    /// <summary>
    /// Word 报告输出：新建或打开文档，在光标处写标题、正文、表格、图表、嵌入的 Excel，
    /// 加页眉页脚、页码和目录，保存到构造时给出的路径
    /// </summary>
    public class WordHelper
    {
        /// <summary>相对短板的名次：与调用方（双月报、第三月报）判定“相对短板”的名次相同</summary>
        private const int ShortBoardRank = 20;

        /// <summary>Word 程序；关闭后为 null</summary>
        private Application myWordApp;

        /// <summary>当前文档；关闭后为 null</summary>
        public Document myWordDoc;

        /// <summary>文档路径</summary>
        private string filePath;

        /// <summary>行距（setLineSpacing 设置，正文与目录使用）</summary>
        private WdLineSpacing lineSpacing = WdLineSpacing.wdLineSpaceSingle;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="filePath">Word 文件的保存路径</param>
        public WordHelper(string filePath)
        {
            this.filePath = filePath;
        }

        #region 文档
        /// <summary>
        /// 生成或打开 Word 文件：文件已存在时打开并把光标移到文末，否则新建
        /// </summary>
        public void buildWordFile()
        {
            // Each call starts a separate Word instance. Only CloseWithoutSave, also reached
            // through SaveAndClose, quits it, so every build needs one of those calls or Quit is
            // never called.
            myWordApp = new Application();
            if (File.Exists(filePath))
            {
                myWordDoc = myWordApp.Documents.Open(filePath);
                // An opened document starts with the cursor at its beginning; moving to the end
                // makes every later write append after the existing content.
                myWordApp.Selection.EndKey(WdUnits.wdStory);
            }
            else
            {
                myWordDoc = myWordApp.Documents.Add();
            }
        }

        /// <summary>
        /// 设置行距，用于此后写入的段落和目录
        /// </summary>
        public void setLineSpacing(WdLineSpacing lineSpacing)
        {
            this.lineSpacing = lineSpacing;
            // Also applied to the paragraph at the cursor right away; the stored value is
            // reapplied by every WriteText and by ParagraphFormat.
            myWordApp.Selection.ParagraphFormat.LineSpacingRule = lineSpacing;
        }

        /// <summary>
        /// 保存到文档路径并关闭
        /// </summary>
        public void SaveAndClose()
        {
            // Saving to the construction path overwrites a file that buildWordFile opened for
            // appending.
            myWordDoc.SaveAs2(filePath);
            CloseWithoutSave();
        }

        /// <summary>
        /// 保存到文档路径，不关闭
        /// </summary>
        public void SaveWithoutClose()
        {
            myWordDoc.SaveAs2(filePath);
        }

        /// <summary>
        /// 不保存，关闭文档并退出 Word
        /// </summary>
        public void CloseWithoutSave()
        {
            // The document is closed before Word quits. Both fields become null, so any later call
            // needs buildWordFile first.
            myWordDoc.Close();
            myWordDoc = null;
            myWordApp.Quit();
            myWordApp = null;
        }
        #endregion

        #region 文字
        /// <summary>
        /// 在光标处按给定字体写文字（文字中的换行分段）
        /// </summary>
        /// <param name="firstLineIndent">首行缩进字符数</param>
        /// <param name="outlineLevel">大纲级别，1..9 为标题，10 为正文</param>
        private void WriteText(string strContent, WdColor color, string font, bool underline, bool delline, bool bold, bool italic,
            float fontSize, bool addListNum, bool isCenter, float firstLineIndent, int outlineLevel)
        {
            // Font, alignment, indent, spacing and outline level are all set on each call, so none
            // of them carries over from the previous write.
            Selection selection = myWordApp.Selection;
            selection.Font.Name = font;
            selection.Font.Size = fontSize;
            selection.Font.Color = color;
            selection.Font.Bold = bold ? 1 : 0;
            selection.Font.Italic = italic ? 1 : 0;
            selection.Font.Underline = underline ? WdUnderline.wdUnderlineSingle : WdUnderline.wdUnderlineNone;
            selection.Font.StrikeThrough = delline ? 1 : 0;
            selection.ParagraphFormat.Alignment = isCenter ? WdParagraphAlignment.wdAlignParagraphCenter : WdParagraphAlignment.wdAlignParagraphLeft;
            selection.ParagraphFormat.CharacterUnitFirstLineIndent = firstLineIndent;
            selection.ParagraphFormat.LineSpacingRule = lineSpacing;
            // Cast without a check; only 1..10 are members of WdOutlineLevel.
            selection.ParagraphFormat.OutlineLevel = (WdOutlineLevel)outlineLevel;
            if (addListNum)
            {
                selection.Range.ListFormat.ApplyNumberDefault();
            }
            selection.TypeText(strContent);
        }

        /// <summary>
        /// 插入标题（独占一段）
        /// </summary>
        /// <param name="OutlineLevel">大纲级别（1..3 进目录）；不给时为 2</param>
        /// <param name="IsCenter">是否居中；不给时居中</param>
        public void InsertTitle(string strContent, WdColor Color, string Font, bool Underline, bool Delline, bool Font_Bold, bool Font_italic,
            float FontSize, int OutlineLevel = 2, bool IsCenter = true)
        {
            // Titles never get list numbering or a first-line indent.
            WriteText(strContent, Color, Font, Underline, Delline, Font_Bold, Font_italic, FontSize, false, IsCenter, 0, OutlineLevel);
            myWordApp.Selection.TypeParagraph();
        }

        /// <summary>
        /// 写一段正文（首行缩进两字）并换段
        /// </summary>
        /// <param name="AddListNum">是否加编号（编号段落不缩进）</param>
        public void ExportTxt(string strContent, WdColor Color, string Font, bool Underline, bool Delline, bool Font_Bold, bool Font_italic,
            float FontSize, bool AddListNum = false)
        {
            // Outline level 10 keeps body text out of the table of contents. Numbered paragraphs
            // get indent 0; others get two characters.
            WriteText(strContent, Color, Font, Underline, Delline, Font_Bold, Font_italic, FontSize, AddListNum, false, AddListNum ? 0 : 2, 10);
            myWordApp.Selection.TypeParagraph();
        }

        /// <summary>
        /// 写正文不换段：下一次写入接在同一段
        /// </summary>
        public void ExportTxtWithoutChangeline(string strContent, WdColor Color, string Font, bool Underline, bool Delline, bool Font_Bold,
            bool Font_italic, float FontSize, bool AddListNum)
        {
            // No paragraph break follows, so the next write joins this paragraph. Because
            // paragraph settings cover the whole paragraph, the last write's alignment and indent
            // apply to all of it.
            WriteText(strContent, Color, Font, Underline, Delline, Font_Bold, Font_italic, FontSize, AddListNum, false, AddListNum ? 0 : 2, 10);
        }

        /// <summary>
        /// 写一段首行不缩进的正文并换段
        /// </summary>
        public void ExportTxtWithoutFirstLineIndent(string strContent, WdColor Color, string Font, bool Underline, bool Delline, bool Font_Bold,
            bool Font_italic, float FontSize, bool AddListNum)
        {
            // Same as ExportTxt, except the first-line indent is 0 even without numbering.
            WriteText(strContent, Color, Font, Underline, Delline, Font_Bold, Font_italic, FontSize, AddListNum, false, 0, 10);
            myWordApp.Selection.TypeParagraph();
        }

        /// <summary>
        /// 在书签处插入文字
        /// </summary>
        public void insertTxt(string strContent, string bookmarkName)
        {
            // The bookmark must already exist (see insertBookMark). The text goes in after the
            // bookmark's range, not at the cursor.
            myWordDoc.Bookmarks[bookmarkName].Range.InsertAfter(strContent);
        }

        /// <summary>
        /// 在光标处插入书签，之后可在此处插入文字或图表
        /// </summary>
        public void insertBookMark(string bookmarkName)
        {
            // Records the cursor position now; later inserts at this bookmark land here, wherever
            // the cursor has moved since.
            myWordDoc.Bookmarks.Add(bookmarkName, myWordApp.Selection.Range);
        }

        /// <summary>
        /// 插入分页（下一页分节符）
        /// </summary>
        public void InsertBreakNextPage()
        {
            // This is a section break, not a plain page break. Headers, footers and page numbers
            // below are set on section 1 only.
            myWordApp.Selection.InsertBreak(WdBreakType.wdSectionBreakNextPage);
        }
        #endregion

        #region 页眉页脚、页码、目录
        /// <summary>
        /// 设置页眉和页脚文字（宋体小五）
        /// </summary>
        /// <param name="headerCenter">页眉是否居中</param>
        /// <param name="footerCenter">页脚是否居中</param>
        public void ExportHeaderFooter(string headerText, bool headerCenter, string footerText, bool footerCenter)
        {
            // Only section 1 is written.
            Section section = myWordDoc.Sections[1];
            SetHeaderFooter(section.Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range, headerText, headerCenter);
            SetHeaderFooter(section.Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range, footerText, footerCenter);
        }

        private void SetHeaderFooter(Range range, string text, bool isCenter)
        {
            // Assigning Text replaces whatever the header or footer held before, so a second call
            // overwrites the first.
            range.Text = text;
            range.Font.Name = "宋体";
            range.Font.Size = 9;
            range.ParagraphFormat.Alignment = isCenter ? WdParagraphAlignment.wdAlignParagraphCenter : WdParagraphAlignment.wdAlignParagraphLeft;
        }

        /// <summary>
        /// 页脚居中加页码
        /// </summary>
        public void InsertPageNumber()
        {
            // The second argument shows the number on the first page as well.
            myWordDoc.Sections[1].Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary].PageNumbers.Add(WdPageNumberAlignment.wdAlignPageNumberCenter, true);
        }

        /// <summary>
        /// 光标移到第 pageNum 页开头
        /// </summary>
        public void GoToPage(int pageNum)
        {
            // Page numbers are absolute and 1-based.
            myWordApp.Selection.GoTo(WdGoToItem.wdGoToPage, WdGoToDirection.wdGoToAbsolute, pageNum);
        }

        /// <summary>
        /// 在光标处插入目录（大纲级别 1..3 的标题）
        /// </summary>
        public void AddContent()
        {
            // The table is built from the headings present at this point; headings written
            // afterwards appear only once the table is updated.
            myWordDoc.TablesOfContents.Add(myWordApp.Selection.Range, 1, 3);
        }

        /// <summary>
        /// 目录的段落格式：左对齐，行距同正文
        /// </summary>
        public void ParagraphFormat()
        {
            // Uses the first table of contents in the document, so AddContent must run before this
            // method and before formatContent.
            Range range = myWordDoc.TablesOfContents[1].Range;
            range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
            range.ParagraphFormat.LineSpacingRule = lineSpacing;
        }

        /// <summary>
        /// 目录的字体：宋体小四
        /// </summary>
        public void formatContent()
        {
            Range range = myWordDoc.TablesOfContents[1].Range;
            range.Font.Name = "宋体";
            range.Font.Size = 12;
        }
        #endregion

        #region 图表、嵌入对象
        /// <summary>
        /// 把 Excel 图表导出为图片，插入到书签处（该段居中）
        /// </summary>
        public void insertXlChart(Microsoft.Office.Interop.Excel.Chart chart, string bookmarkName)
        {
            // A fresh GUID name per chart keeps concurrent reports and repeated charts from
            // overwriting each other's temporary image.
            string picPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            chart.Export(picPath, "PNG", false);
            try
            {
                Range range = myWordDoc.Bookmarks[bookmarkName].Range;
                range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                // Body paragraphs carry a two-character first-line indent; clearing it keeps the
                // picture centred.
                range.ParagraphFormat.CharacterUnitFirstLineIndent = 0;
                // AddPicture embeds the image by default, so deleting the temporary file
                // afterwards leaves the picture in the document.
                range.InlineShapes.AddPicture(picPath);
            }
            finally
            {
                // The temporary image is removed even when the bookmark is missing or the
                // insertion fails.
                File.Delete(picPath);
            }
        }

        /// <summary>
        /// 在光标处嵌入 Excel 文件，显示为图标
        /// </summary>
        /// <param name="excelPath">Excel 文件路径</param>
        /// <param name="iconLabel">图标下的文字</param>
        public void InsertExcelObject(string excelPath, string iconLabel)
        {
            myWordApp.Selection.Range.InlineShapes.AddOLEObject("Excel.Sheet.12", excelPath, true, iconLabel);
        }
        #endregion

        #region 表格
        /// <summary>
        /// 表格共用版式：在光标处插入 rowNum 行、colNum - hiddenCols 列的表格（末尾 hiddenCols 列不输出，只供标色），
        /// 单元格文字居中，字体字号统一，前 headRows 行为加粗表头。
        /// 表头中的空格：上方的格不是向左合并的，与上方合并；否则与左侧合并。表体首列的空格与上方合并。
        /// </summary>
        private Table LayoutTable(string[,] tableStr, string font, float fontSize, int rowNum, int colNum, int headRows, int hiddenCols)
        {
            // The hidden columns are the last hiddenCols of tableStr. They are read by
            // MarkShortBoard but never written, so tableStr keeps colNum columns while the table
            // gets cols.
            int cols = colNum - hiddenCols;
            Table table = myWordDoc.Tables.Add(myWordApp.Selection.Range, rowNum, cols);
            bool[,] toLeft = new bool[rowNum, cols];
            bool[,] toUp = new bool[rowNum, cols];
            for (int r = 0; r < rowNum; r++)
            {
                for (int c = 0; c < cols; c++)
                {
                    Range range = table.Cell(r + 1, c + 1).Range;
                    // A null entry is written as an empty cell.
                    range.Text = tableStr[r, c] ?? "";
                    range.Font.Name = font;
                    range.Font.Size = fontSize;
                    range.Font.Bold = r < headRows ? 1 : 0;
                    range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                    if (range.Text.Length > 0)
                    {
                        continue;
                    }
                    if (r < headRows)
                    {
                        // A blank header cell is marked to merge upward unless the cell above is
                        // itself marked to merge left. In row 0 it can only merge left, and a
                        // blank at row 0, column 0 gets no mark. Example with two header rows, row
                        // 0 "省份 | 得分 | blank" and row 1 "blank | 本期 | 上期": (0,2) is marked left
                        // into 得分 and (1,0) up into 省份.
                        if (r > 0 && !toLeft[r - 1, c])
                        {
                            toUp[r, c] = true;
                        }
                        else if (c > 0)
                        {
                            toLeft[r, c] = true;
                        }
                    }
                    else if (c == 0 && r > headRows)
                    {
                        // Body blanks are marked only in column 0 and only from the second body
                        // row on, so the first body row never merges into the header.
                        toUp[r, c] = true;
                    }
                }
            }
            // Every mark is decided in the first pass, before any cell is merged, so the marking
            // rules always read the unmerged grid.
            for (int r = 0; r < rowNum; r++)
            {
                for (int c = 0; c < cols; c++)
                {
                    // Acts only at the rightmost cell of a run of left-merge marks, so each run is
                    // merged once, from its anchor through this cell.
                    if (toLeft[r, c] && (c + 1 == cols || !toLeft[r, c + 1]))
                    {
                        int first = c;
                        // toLeft is never set in column 0, so this walk always stops at column 0
                        // or later, on the cell the run merges into.
                        while (toLeft[r, first])
                        {
                            first--;
                        }
                        table.Cell(r + 1, first + 1).Merge(table.Cell(r + 1, c + 1));
                    }
                    // Same rule for vertical runs: only the lowest marked cell of a run triggers
                    // the merge.
                    if (toUp[r, c] && (r + 1 == rowNum || !toUp[r + 1, c]))
                    {
                        int first = r;
                        // toUp is never set in row 0 (header marks need r > 0, body marks need r >
                        // headRows), so this walk stops at row 0 at the latest.
                        while (toUp[first, c])
                        {
                            first--;
                        }
                        table.Cell(first + 1, c + 1).Merge(table.Cell(r + 1, c + 1));
                    }
                }
            }
            return table;
        }

        /// <summary>
        /// 表体各行：隐藏列 rankCol 中的本期排名满足 isShort 时，第 markCol 列的文字标红
        /// </summary>
        private void MarkShortBoard(Table table, string[,] tableStr, int headRows, int rowNum, int rankCol, int markCol, Func<int, bool> isShort)
        {
            // Header rows are never coloured. rankCol indexes tableStr and may be a hidden column;
            // markCol is a zero-based output column and must stay below the visible column count.
            for (int r = headRows; r < rowNum; r++)
            {
                int rank;
                // A blank or non-numeric rank is skipped rather than failing, so such rows stay
                // uncoloured.
                if (int.TryParse(tableStr[r, rankCol], out rank) && isShort(rank))
                {
                    table.Cell(r + 1, markCol + 1).Range.Font.Color = WdColor.wdColorRed;
                }
            }
        }

        /// <summary>
        /// 业务各维度排名表（两行表头）：末列为本期排名，不输出；排名达到相对短板名次的，本期排名标红
        /// </summary>
        /// <param name="isDaily">true：排名在“总部+省报数据”列（第 4 列），否则在“总部数据”列（第 3 列）</param>
        /// <param name="type">1 相对 2 绝对：只决定调用方写入的排名文字</param>
        public void ExportBusiDimisionTable1(string[,] tableStr, string font, float fontSize, int rowNum, int colNum, bool isDaily, int type)
        {
            Table table = LayoutTable(tableStr, font, fontSize, rowNum, colNum, 2, 1);
            // rankCol is the single hidden last column. markCol 3 or 2 is zero-based, i.e. the
            // fourth or third column. Rank 20 itself is already red.
            MarkShortBoard(table, tableStr, 2, rowNum, colNum - 1, isDaily ? 3 : 2, rank => rank >= ShortBoardRank);
        }

        /// <summary>
        /// 业务各维度排名表（三行表头）：末两列为本期、上期排名，不输出；排名达到相对短板名次的，本期排名标红
        /// </summary>
        /// <param name="isDaily">true：排名在“总部+省报数据排名”列（第 6 列起），否则在“总部数据排名”列（第 3 列起）</param>
        /// <param name="type">1 相对 2 绝对：只决定调用方写入的排名文字</param>
        public void ExportBusiDimisionTable2(string[,] tableStr, string font, float fontSize, int rowNum, int colNum, bool isDaily, int type)
        {
            Table table = LayoutTable(tableStr, font, fontSize, rowNum, colNum, 3, 2);
            // The second-to-last hidden column holds the current rank; the last one (previous
            // rank) is not read here. markCol 5 or 2 is the sixth or third column.
            MarkShortBoard(table, tableStr, 3, rowNum, colNum - 2, isDaily ? 5 : 2, rank => rank >= ShortBoardRank);
        }

        /// <summary>
        /// 业务各维度得分与排名表（三行表头）：末两列为本期、上期排名，不输出；本期排名在 shortBoardLimit 名之后的标红
        /// </summary>
        /// <param name="isDaily">true：总部及省报数据，排名列为空，不标色</param>
        /// <param name="type">1 相对 2 绝对：只决定调用方写入的排名文字</param>
        public void ExportBusiDimisionTable3(string[,] tableStr, string font, float fontSize, int rowNum, int colNum, bool isDaily, int type, int shortBoardLimit)
        {
            Table table = LayoutTable(tableStr, font, fontSize, rowNum, colNum, 3, 2);
            if (!isDaily)
            {
                // Strictly after the limit: with a limit of 20, rank 20 stays black, unlike the
                // two tables above, where 20 is red.
                MarkShortBoard(table, tableStr, 3, rowNum, colNum - 2, 4, rank => rank > shortBoardLimit);
            }
        }

        /// <summary>
        /// 全网各维度得分表（一行表头），末行“综合指数”占前两列
        /// </summary>
        public void ExportCountryPartOneTable1(string[,] tableStr, string font, float fontSize, int rowNum, int colNum)
        {
            Table table = LayoutTable(tableStr, font, fontSize, rowNum, colNum, 1, 0);
            // Runs after the shared layout. rowNum is the 1-based last row, and the table needs at
            // least two columns.
            table.Cell(rowNum, 1).Merge(table.Cell(rowNum, 2));
        }

        /// <summary>
        /// 全网指标变化及达标情况表（标题行与列名行两行表头）
        /// </summary>
        public void ExportCountryPartOneTable2(string[,] tableStr, string font, float fontSize, int rowNum, int colNum)
        {
            LayoutTable(tableStr, font, fontSize, rowNum, colNum, 2, 0);
        }

        /// <summary>
        /// 各省未达基准值指标个数表（一行表头）
        /// </summary>
        public void ExportCountryPartOneTable3(string[,] tableStr, string font, float fontSize, int rowNum, int colNum)
        {
            LayoutTable(tableStr, font, fontSize, rowNum, colNum, 1, 0);
        }

        /// <summary>
        /// 各省排名变化表（一行表头）
        /// </summary>
        public void ExportCountryPartOneTable4(string[,] tableStr, string font, float fontSize, int rowNum, int colNum)
        {
            LayoutTable(tableStr, font, fontSize, rowNum, colNum, 1, 0);
        }

        /// <summary>
        /// 各省质量短板表（两行表头）
        /// </summary>
        public void ExportCountryPartOneTable5(string[,] tableStr, string font, float fontSize, int rowNum, int colNum)
        {
            LayoutTable(tableStr, font, fontSize, rowNum, colNum, 2, 0);
        }

        /// <summary>
        /// 各省质量劣化表（两行表头）
        /// </summary>
        public void ExportCountryPartOneTable6(string[,] tableStr, string font, float fontSize, int rowNum, int colNum)
        {
            LayoutTable(tableStr, font, fontSize, rowNum, colNum, 2, 0);
        }

        /// <summary>
        /// 各省指标背离表（一行表头）
        /// </summary>
        public void ExportCountryPartOneTable7(string[,] tableStr, string font, float fontSize, int rowNum, int colNum)
        {
            LayoutTable(tableStr, font, fontSize, rowNum, colNum, 1, 0);
        }

        /// <summary>
        /// 各省未达基准值指标表（一行表头）
        /// </summary>
        public void ExportCountryPartOneTable8(string[,] tableStr, string font, float fontSize, int rowNum, int colNum)
        {
            LayoutTable(tableStr, font, fontSize, rowNum, colNum, 1, 0);
        }

        /// <summary>
        /// 各维度全国排名表（两行表头）
        /// </summary>
        public void ExportDimisionTable(string[,] tableStr, string font, float fontSize, int rowNum, int colNum)
        {
            LayoutTable(tableStr, font, fontSize, rowNum, colNum, 2, 0);
        }

        /// <summary>
        /// 指标明细表（两行表头）
        /// </summary>
        public void ExportIndexDetailTable1(string[,] tableStr, string font, float fontSize, int rowNum, int colNum)
        {
            LayoutTable(tableStr, font, fontSize, rowNum, colNum, 2, 0);
        }

        /// <summary>
        /// 指标明细表，含上期与变化（两行表头）
        /// </summary>
        public void ExportIndexDetailTable2(string[,] tableStr, string font, float fontSize, int rowNum, int colNum)
        {
            LayoutTable(tableStr, font, fontSize, rowNum, colNum, 2, 0);
        }

        /// <summary>
        /// 附录：指标定义表（一行表头）
        /// </summary>
        public void ExportLastTable(string[,] tableStr, string font, float fontSize, int rowNum, int colNum)
        {
            LayoutTable(tableStr, font, fontSize, rowNum, colNum, 1, 0);
        }

        /// <summary>
        /// 简报：不达标指标表（两行表头）
        /// </summary>
        public void ExportSRIndTable(string[,] tableStr, string font, float fontSize, int rowNum, int colNum)
        {
            LayoutTable(tableStr, font, fontSize, rowNum, colNum, 2, 0);
        }

        /// <summary>
        /// 附录：指标值与排名表（两行表头）
        /// </summary>
        public void ExportappendixTable2(string[,] tableStr, string font, float fontSize, int rowNum, int colNum)
        {
            LayoutTable(tableStr, font, fontSize, rowNum, colNum, 2, 0);
        }

        /// <summary>
        /// 附录：全网指标值表（一行表头）
        /// </summary>
        public void ExportappendixTable3(string[,] tableStr, string font, float fontSize, int rowNum, int colNum)
        {
            LayoutTable(tableStr, font, fontSize, rowNum, colNum, 1, 0);
        }
        #endregion
    }
}
