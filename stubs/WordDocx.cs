// Stand-in for Microsoft Word (Microsoft.Office.Interop.Word), which cannot run here: writes the
// document model of WordDocument.cs to .docx and reads a .docx back, through NPOI XWPF.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPOI.OpenXmlFormats.Wordprocessing;
using NPOI.XWPF.Model;
using NPOI.XWPF.UserModel;

namespace Microsoft.Office.Interop.Word
{
    internal static class WordDocx
    {
        /// <summary>图片最宽 15 厘米（EMU）</summary>
        private const long MaxPictureWidth = 5400000;

        internal static void Write(Document doc, string fileName)
        {
            XWPFDocument x = new XWPFDocument();
            string numId = null;
            foreach (object block in doc.Blocks)
            {
                Para p = block as Para;
                Table t = block as Table;
                TableOfContents toc = block as TableOfContents;
                if (p != null)
                {
                    WritePara(x, x.Document.body.AddNewP(), x, p, ref numId);
                }
                else if (t != null)
                {
                    WriteTable(x, t, ref numId);
                }
                else
                {
                    foreach (var entry in toc.Entries)
                    {
                        Para e = new Para { Format = toc.Holder.Format.Copy(), Font = toc.Holder.Font };
                        e.Format.CharacterUnitFirstLineIndent = 0;
                        e.Runs.Add(new TextRun { Text = entry.Value, Font = toc.Holder.Font });
                        CT_P ctp = x.Document.body.AddNewP();
                        WritePara(x, ctp, x, e, ref numId);
                        ctp.pPr.AddNewInd().leftChars = ((entry.Key - toc.UpperHeadingLevel) * 200).ToString();
                    }
                }
            }

            HeaderFooter header = doc.Sections[1].Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary];
            HeaderFooter footer = doc.Sections[1].Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary];
            CT_SectPr sectPr = x.Document.body.sectPr ?? (x.Document.body.sectPr = new CT_SectPr());
            sectPr.headerReference = sectPr.headerReference ?? new List<CT_HdrFtrRef>();
            sectPr.footerReference = sectPr.footerReference ?? new List<CT_HdrFtrRef>();
            XWPFHeaderFooterPolicy policy = new XWPFHeaderFooterPolicy(x, sectPr);
            if (header.Para.Runs.Count > 0)
            {
                XWPFParagraph hp = WritePara(x, new CT_P(), x, header.Para, ref numId);
                policy.CreateHeader(XWPFHeaderFooterPolicy.DEFAULT, new[] { hp });
            }
            if (footer.Para.Runs.Count > 0 || footer.PageNumbers.Added)
            {
                CT_P ctp = new CT_P();
                XWPFParagraph fp = WritePara(x, ctp, x, footer.Para, ref numId);
                if (footer.PageNumbers.Added)
                {
                    fp.Alignment = ParagraphAlignment.CENTER;
                    ctp.AddNewR().AddNewFldChar().fldCharType = ST_FldCharType.begin;
                    ctp.AddNewR().AddNewInstrText().Value = " PAGE ";
                    ctp.AddNewR().AddNewFldChar().fldCharType = ST_FldCharType.end;
                }
                policy.CreateFooter(XWPFHeaderFooterPolicy.DEFAULT, new[] { fp });
            }

            using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                x.Write(fs);
            }
        }

        /// <summary>把段落 p 写进 ctp（所在正文为 body），返回其 XWPF 段落</summary>
        private static XWPFParagraph WritePara(XWPFDocument x, CT_P ctp, IBody body, Para p, ref string numId)
        {
            XWPFParagraph xp = new XWPFParagraph(ctp, body);
            CT_PPr ppr = ctp.pPr ?? ctp.AddNewPPr();
            // Only centred alignment is written; any other alignment of the model is saved as the
            // default left, whereas Word saves right and justified alignment too.
            if (p.Format.Alignment == WdParagraphAlignment.wdAlignParagraphCenter)
            {
                xp.Alignment = ParagraphAlignment.CENTER;
            }
            if (p.Format.CharacterUnitFirstLineIndent != 0)
            {
                CT_Ind ind = ppr.AddNewInd();
                ind.firstLineChars = ((int)(p.Format.CharacterUnitFirstLineIndent * 100)).ToString();
                ind.firstLine = (long)(p.Format.CharacterUnitFirstLineIndent * FirstFont(p).Size * 20);
            }
            // Only 1.5-line spacing is written and any other rule leaves the default spacing,
            // whereas Word saves every line spacing rule.
            if (p.Format.LineSpacingRule == WdLineSpacing.wdLineSpace1pt5)
            {
                CT_Spacing spacing = ppr.AddNewSpacing();
                spacing.line = "360";
                spacing.lineRule = ST_LineSpacingRule.auto;
            }
            int level = (int)p.Format.OutlineLevel;
            if (level >= 1 && level <= 9)
            {
                ppr.outlineLvl = new CT_DecimalNumber { val = (level - 1).ToString() };
            }
            if (p.Numbered)
            {
                if (numId == null)
                {
                    XWPFNumbering numbering = x.CreateNumbering();
                    CT_AbstractNum decimalList = new CT_AbstractNum { abstractNumId = "0" };
                    decimalList.lvl = new List<CT_Lvl>
                    {
                        new CT_Lvl
                        {
                            ilvl = "0",
                            start = new CT_DecimalNumber { val = "1" },
                            numFmt = new CT_NumFmt { val = ST_NumberFormat.@decimal },
                            lvlText = new CT_LevelText { val = "%1." }
                        }
                    };
                    numId = numbering.AddNum(numbering.AddAbstractNum(new XWPFAbstractNum(decimalList, numbering)));
                }
                xp.SetNumID(numId);
            }
            foreach (TextRun run in p.Runs)
            {
                WriteRun(xp, run);
            }
            return xp;
        }

        private static Font FirstFont(Para p)
        {
            TextRun first = p.Runs.FirstOrDefault(r => r.Font != null);
            return first == null ? p.Font : first.Font;
        }

        private static void WriteRun(XWPFParagraph xp, TextRun run)
        {
            if (run.PageBreak)
            {
                xp.CreateRun().AddBreak(BreakType.PAGE);
                return;
            }
            if (run.Picture != null)
            {
                byte[] png = run.Picture;
                bool isPng = png.Length > 24 && png[1] == 'P' && png[2] == 'N' && png[3] == 'G';
                if (isPng)
                {
                    long width = ((png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]) * 9525L;
                    long height = ((png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23]) * 9525L;
                    if (width > MaxPictureWidth)
                    {
                        height = height * MaxPictureWidth / width;
                        width = MaxPictureWidth;
                    }
                    using (MemoryStream ms = new MemoryStream(png))
                    {
                        xp.CreateRun().AddPicture(ms, (int)PictureType.PNG, "chart.png", (int)width, (int)height);
                    }
                    return;
                }
                // A picture that is not PNG is saved as the text "[图片]" in this stub, whereas Word
                // saves the image itself.
                run = new TextRun { Text = "[图片]", Font = run.Font };
            }
            string[] lines = run.Text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                XWPFRun xr = xp.CreateRun();
                Font f = run.Font ?? new Font();
                if (f.Name != null)
                {
                    xr.FontFamily = f.Name;
                }
                CT_RPr rpr = xr.GetCTR().rPr ?? xr.GetCTR().AddNewRPr();
                rpr.AddNewSz().val = (ulong)Math.Round(f.Size * 2);
                rpr.AddNewSzCs().val = (ulong)Math.Round(f.Size * 2);
                if (f.Bold != 0)
                {
                    xr.IsBold = true;
                }
                if (f.Italic != 0)
                {
                    xr.IsItalic = true;
                }
                if (f.Underline != WdUnderline.wdUnderlineNone)
                {
                    xr.SetUnderline(UnderlinePatterns.Single);
                }
                if (f.StrikeThrough != 0)
                {
                    xr.IsStrikeThrough = true;
                }
                if (f.Color != WdColor.wdColorAutomatic)
                {
                    // WdColor 按 0xBBGGRR 存放
                    int bgr = (int)f.Color;
                    xr.SetColor(string.Format("{0:X2}{1:X2}{2:X2}", bgr & 0xFF, (bgr >> 8) & 0xFF, (bgr >> 16) & 0xFF));
                }
                if (i > 0)
                {
                    xr.AddBreak();
                }
                xr.SetText(lines[i]);
            }
        }

        private static void WriteTable(XWPFDocument x, Table t, ref string numId)
        {
            int rows = t.Cells.GetLength(0), cols = t.Cells.GetLength(1);
            XWPFTable xt = x.CreateTable(rows, cols);
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < cols; c++)
                {
                    XWPFTableCell cell = xt.GetRow(r).GetCell(c);
                    WritePara(x, cell.GetCTTc().GetPArray(0), cell, t.Cells[r, c].Para, ref numId);
                }
            }
            // 合并：左上格跨列（gridSpan）、跨行（vMerge），先标记再删去被跨过的格
            bool[,] covered = new bool[rows, cols];
            foreach (int[] m in t.Merges)
            {
                for (int r = m[0]; r <= m[2]; r++)
                {
                    CT_Tc tc = xt.GetRow(r).GetCell(m[1]).GetCTTc();
                    CT_TcPr pr = tc.tcPr ?? tc.AddNewTcPr();
                    if (m[3] > m[1])
                    {
                        pr.gridSpan = new CT_DecimalNumber { val = (m[3] - m[1] + 1).ToString() };
                    }
                    if (m[2] > m[0])
                    {
                        pr.vMerge = new CT_VMerge { val = r == m[0] ? ST_Merge.restart : ST_Merge.@continue };
                    }
                    for (int c = m[1] + 1; c <= m[3]; c++)
                    {
                        covered[r, c] = true;
                    }
                }
            }
            for (int r = 0; r < rows; r++)
            {
                for (int c = cols - 1; c >= 0; c--)
                {
                    if (covered[r, c])
                    {
                        xt.GetRow(r).RemoveCell(c);
                    }
                }
            }
        }

        internal static void Read(Document doc, string fileName)
        {
            XWPFDocument x;
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                x = new XWPFDocument(fs);
            }
            doc.Blocks.Clear();
            foreach (object item in x.Document.body.Items)
            {
                CT_P ctp = item as CT_P;
                XWPFTable xt = item is CT_Tbl ? x.GetTable((CT_Tbl)item) : null;
                if (ctp != null)
                {
                    doc.Blocks.Add(ReadPara(x.GetParagraph(ctp), ctp));
                }
                else if (xt != null)
                {
                    Table t = new Table(doc, xt.Rows.Count, xt.Rows.Max(row => row.GetTableCells().Count));
                    for (int r = 0; r < xt.Rows.Count; r++)
                    {
                        var cells = xt.Rows[r].GetTableCells();
                        for (int c = 0; c < cells.Count; c++)
                        {
                            // Only the text of each cell is read back in this stub, whereas Word
                            // keeps the cell formatting and merges of the file.
                            t.Cells[r, c].Range.Text = cells[c].GetText();
                        }
                    }
                    doc.Blocks.Add(t);
                }
            }
            if (!(doc.Blocks.LastOrDefault() is Para))
            {
                doc.Blocks.Add(new Para());
            }
            doc.Selection.Para = (Para)doc.Blocks.First(b => b is Para);
            doc.Selection.Index = 0;
        }

        private static Para ReadPara(XWPFParagraph xp, CT_P ctp)
        {
            Para p = new Para();
            if (xp.Alignment == ParagraphAlignment.CENTER)
            {
                p.Format.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
            }
            CT_PPr ppr = ctp.pPr;
            if (ppr != null && ppr.outlineLvl != null)
            {
                p.Format.OutlineLevel = (WdOutlineLevel)(int.Parse(ppr.outlineLvl.val) + 1);
            }
            foreach (XWPFRun xr in xp.Runs)
            {
                foreach (XWPFPicture pic in xr.GetEmbeddedPictures())
                {
                    p.Runs.Add(new TextRun { Picture = pic.GetPictureData().Data, Font = p.Font });
                }
                string text = xr.ToString();
                if (text.Length == 0)
                {
                    continue;
                }
                CT_RPr rpr = xr.GetCTR().rPr;
                Font f = new Font { Name = xr.FontFamily, Bold = xr.IsBold ? 1 : 0, Italic = xr.IsItalic ? 1 : 0 };
                if (rpr != null && rpr.sz != null)
                {
                    f.Size = rpr.sz.val / 2f;
                }
                p.Runs.Add(new TextRun { Text = text, Font = f });
            }
            return p;
        }
    }
}
