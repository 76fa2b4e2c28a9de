using System;
using System.IO;

namespace RALRAVIA.Service
{
    /// <summary>
    /// 各报告共用的文字输出工具：数值格式化、排名/得分变化描述、文件处理
    /// </summary>
    public static class WordOutputUtil
    {
        /// <summary>
        /// 清空目录下的文件，目录不存在时创建
        /// </summary>
        /// <param name="path"></param>
        public static void ClearDirectory(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            FileInfo fileInfo;
            // Only files at the top level are deleted; subdirectories and their contents stay.
            foreach (string entry in Directory.GetFileSystemEntries(path))
            {
                if (File.Exists(entry))
                {
                    fileInfo = new FileInfo(entry);
                    // File.Delete refuses a read-only file, so that flag is cleared first.
                    // Attributes.ToString lists every set flag, and the text search finds ReadOnly
                    // among them.
                    if (fileInfo.Attributes.ToString().IndexOf("ReadOnly") != -1)
                    {
                        fileInfo.Attributes = FileAttributes.Normal;
                    }
                    File.Delete(entry);
                }
            }
        }

        /// <summary>
        /// 将信息追加写入文本文件，文件不存在时创建
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="fileName"></param>
        public static void writeToTxt(string msg, string fileName)
        {
            // The file is opened and closed on every call, so each line is flushed before
            // returning.
            StreamWriter writer;
            if (File.Exists(fileName))
            {
                // Both branches write UTF-8 without a byte-order mark, so created and appended
                // lines share one encoding.
                writer = File.AppendText(fileName);
            }
            else
            {
                FileStream fs = File.Create(fileName);
                writer = new StreamWriter(fs);
            }
            writer.WriteLine(msg);
            writer.Flush();
            writer.Close();
        }

        /// <summary>
        /// 数值转换中文
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public static string NumericToChinese(int index)
        {
            // index must be 0..10, or IndexOutOfRangeException is thrown. 2 reads as 两.
            string[] Chinese = { "零", "一", "两", "三", "四", "五", "六", "七", "八", "九", "十" };
            return Chinese[index];
        }

        /// <summary>
        /// 指标完成率例外情况:数值转换中文
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public static string NumericToChinese1(int index)
        {
            // 0 and 1 give empty text, 2..10 match NumericToChinese, and other indexes throw.
            string[] Chinese = { "", "", "两", "三", "四", "五", "六", "七", "八", "九", "十" };
            return Chinese[index];
        }

        /// <summary>
        /// 将origData格式化为：保留两位小数+四舍五入+去除数小数位为0的情况
        /// </summary>
        /// <param name="origData"></param>
        /// <returns></returns>
        public static string HandleDecimal(string origData)
        {
            try
            {
                // Parsing uses the current culture. A null input converts to 0 and yields "0".
                // Empty or non-numeric input, and values the decimal cast cannot hold (NaN,
                // infinity, beyond decimal range), reach the catch and are returned unchanged.
                double doubledata = Convert.ToDouble(origData);
                // Anything under 1e-7 in magnitude, of either sign, prints as "0".
                bool isApprox0 = Math.Abs(doubledata) < 0.0000001;
                if (isApprox0)
                {
                    return "0";
                }

                string result = string.Empty;
                double absData = Math.Abs(doubledata);
                // 100 and -100 print without decimals.
                if (absData == Convert.ToDouble(100) || absData == Convert.ToDouble(0))//满意率为100%、0%时不需要显示小数
                {
                    result = Math.Round((decimal)doubledata, 0, MidpointRounding.AwayFromZero).ToString();
                }
                else if(absData < 0.005 || (absData > 99.995 && absData < 100))////是否approx0.005
                {
                    // Near 0 and just below 100, two decimals would round to 0 or 100, so four
                    // places are kept instead; for example, 0.00345 gives 0.0035.
                    result = Math.Round((decimal)doubledata, 4, MidpointRounding.AwayFromZero).ToString();//小于0.005和99.995之间的保留4位有效小数
                }
                else
                {
                    // Rounding to two places and going back to double drops trailing zeros: 12.345
                    // gives 12.35, 12.301 gives 12.3, and 12.999 gives 13.
                    double resultTemp = Convert.ToDouble(Math.Round((decimal)doubledata, 2, MidpointRounding.AwayFromZero).ToString());

                    // Convert.ToInt32 throws OverflowException beyond the int range, so such
                    // values fall to the catch and come back unformatted.
                    if (resultTemp == Convert.ToDouble(Convert.ToInt32(resultTemp)))
                    {
                        result = Convert.ToInt32(resultTemp).ToString();
                    }
                    else
                    {
                        result = resultTemp.ToString();
                    }
                }
                return result;
            }
            catch (Exception)
            {
                return origData;
            }
        }

        /// <summary>
        /// 将double型数据按指定位数四舍五入
        /// </summary>
        /// <param name="origData">原始数据</param>
        /// <returns></returns>
        public static string HandleDecimal(string origData, int num)
        {
            try
            {
                double doubleData = Convert.ToDouble(origData);
                string decimalData = string.Empty;
                // decimal keeps the input's own scale when it has fewer places: "1.5" with num 2
                // gives "1.5", not "1.50". A num outside 0..28 throws inside, and the input is
                // returned unchanged.
                decimalData = Math.Round((decimal)doubleData, num, MidpointRounding.AwayFromZero).ToString();
                return decimalData;
            }
            catch (Exception)
            {
                return origData;
            }
        }

        /// <summary>
        /// 判断是否为数字
        /// </summary>
        /// <param name="origData"></param>
        /// <returns></returns>
        public static bool IsNumber(string origData)
        {
            try
            {
                // A null string counts as a number because it converts to 0. Parsing follows the
                // current culture.
                Convert.ToDouble(origData);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 去除最后字符
        /// </summary>
        /// <param name="oriString"></param>
        /// <returns></returns>
        public static string DeleteLastCharacter(string oriString)
        {
            // Removes the last UTF-16 char; a null string throws.
            if (oriString.Length <= 0)
            {
                return "";
            }
            return oriString.Remove(oriString.Length - 1, 1);
        }

        /// <summary>
        /// Excel中的“\”“-”视为空值
        /// </summary>
        /// <param name="excelData"></param>
        /// <returns></returns>
        public static string transformExcelData(string excelData)
        {
            string excelValue = "";
            // Only these exact strings map to empty; strings with surrounding spaces, and null,
            // pass through unchanged.
            if (excelData == "\\" || excelData == "-")
            {
                excelValue = "";
            }
            else
            {
                excelValue = excelData;
            }
            return excelValue;
        }

        /// <summary>
        /// 根据参评数量和排名给出排名区间描述
        /// </summary>
        /// <param name="pro_num">参评数量</param>
        /// <param name="rank">排名</param>
        /// <returns></returns>
        public static string ORDER_REL(int pro_num, int rank)
        {
            string rankDis = "";
            // The bands depend on the number of entrants. With 26 or more: 1-5 突出, 6-10 好, 11-15
            // 较好, 16-21 中等, 22-25 中下, and anything else (26 and beyond, 0 or negative) 较低. Smaller
            // fields have fewer bands and return an empty string for a rank outside them; for
            // example, rank 18 is 中等 with 31 entrants but 中下 with 22.
            if (pro_num >= 26)
            {
                if (rank >= 1 && rank <= 5)
                {
                    rankDis = "突出";
                }
                else if (rank >= 6 && rank <= 10)
                {
                    rankDis = "好";
                }
                else if (rank >= 11 && rank <= 15)
                {
                    rankDis = "较好";
                }
                else if (rank >= 16 && rank <= 21)
                {
                    rankDis = "中等";
                }
                else if (rank >= 22 && rank <= 25)
                {
                    rankDis = "中下";
                }
                else
                {
                    rankDis = "较低";
                }

            }
            else if (pro_num < 26 && pro_num >= 20)
            {
                if (rank >= 1 && rank <= 4)
                {
                    rankDis = "较好";
                }
                else if (rank >= 5 && rank <= 9)
                {
                    rankDis = "中上";
                }
                else if (rank >= 10 && rank <= 16)
                {
                    rankDis = "中等";
                }
                else if (rank >= 17 && rank <= 21)
                {
                    rankDis = "中下";
                }
                else if (rank >= 22 && rank <= 25)
                {
                    rankDis = "较低";
                }
            }
            else if (pro_num < 20 && pro_num >= 14)
            {
                if (rank >= 1 && rank <= 4)
                {
                    rankDis = "较好";
                }
                else if (rank >= 5 && rank <= 10)
                {
                    rankDis = "中等";
                }
                else if (rank >= 11 && rank <= 15)
                {
                    rankDis = "中下";
                }
                else if (rank >= 16 && rank <= 19)
                {
                    rankDis = "较低";
                }

            }
            else if (pro_num < 14)
            {
                // This last tier also covers zero or negative counts.
                if (rank >= 1 && rank <= 4)
                {
                    rankDis = "较好";
                }
                else if (rank >= 5 && rank <= 9)
                {
                    rankDis = "中等";
                }
                else if (rank >= 10 && rank <= 13)
                {
                    rankDis = "较低";
                }
            }
            return rankDis;
        }

        /// <summary>
        /// 判断指标的优劣变化
        /// </summary>
        /// <param name="sdiName">指标名称</param>
        /// <param name="changE_LIMIT">变化门限</param>
        /// <param name="score">本期值</param>
        /// <param name="lasT_SCORE">上期值</param>
        /// <param name="IISPositive">指标方向</param>
        /// <param name="rankChangeFlag">描述方式</param>
        /// <returns></returns>
        public static string CHANGE_DIS(string sdiName, string changE_LIMIT, double score, double lasT_SCORE, string IISPositive, int rankChangeFlag)
        {
            double change_data = 0;
            string change_des = "";
            // rankChangeFlag 1 picks the 明显 wording; any other value picks 劣化, 提升 and 持平.
            string sing1 = rankChangeFlag == 1 ? "劣化明显" : "劣化"; 
            string sing2 = rankChangeFlag == 1 ? "改善明显" : "提升";
            string sing3 = rankChangeFlag == 1 ? "变化不大" : "持平";
            // There are three ways to judge. Names with 满意度, 万用户投诉比 or 万投比 compare the absolute
            // difference to the limit (default 0.01). Other names containing "%" compare
            // percentage points, where a supplied limit is a fraction (0.02 means 2pp; default
            // 1pp). All other names compare the relative change score / lasT_SCORE - 1 to the
            // limit (default 0.01, i.e. 1%).
            if (sdiName.Contains("%") | sdiName.Contains("满意度") | sdiName.Contains("万用户投诉比") | sdiName.Contains("万投比"))
            {
                if (sdiName.Contains("满意度") | sdiName.Contains("万用户投诉比") | sdiName.Contains("万投比"))
                {
                    if (changE_LIMIT == string.Empty)
                    {
                        change_data = 0.01;
                    }
                    else
                    {
                        // A non-numeric limit throws FormatException here, and nothing in this
                        // method catches it.
                        change_data = Convert.ToDouble(changE_LIMIT);
                    }
                }
                else
                {
                    if (changE_LIMIT == string.Empty)
                    {
                        change_data = 1;
                    }
                    else
                    {
                        change_data = Convert.ToDouble(changE_LIMIT) * 100;
                    }
                }

                // "0" means higher is better and "1" means lower is better; any other value
                // returns an empty string.
                if (IISPositive == "0")
                {
                    // Example: a "%" name with limit "0.02", score 95.1 against 92.8. The rise of
                    // about 2.3pp is at least 2, so the result is an improvement.
                    if (score - lasT_SCORE <= -change_data)
                    {
                        change_des = sing1; //劣化明显
                    }
                    else if (score - lasT_SCORE >= change_data)
                    {
                        change_des = sing2; //改善明显
                    }
                    else
                    {
                        change_des = sing3; //变化不大
                    }
                }
                else if (IISPositive == "1")
                {
                    if (score - lasT_SCORE <= -change_data)
                    {
                        change_des = sing2; //改善明显
                    }
                    else if (score - lasT_SCORE >= change_data)
                    {
                        change_des = sing1; //劣化明显
                    }
                    else
                    {
                        change_des = sing3; //变化不大
                    }
                }
            }
            else
            {
                if (changE_LIMIT == string.Empty)
                {
                    change_data = 0.01;
                }
                else
                {
                    change_data = Convert.ToDouble(changE_LIMIT);
                }
                if (IISPositive == "0")
                {
                    // A previous value of 0 would divide by zero, so the check falls back to the
                    // absolute difference and prefixes "(0)" to a reported change.
                    if (lasT_SCORE != 0)
                    {
                        // Example: score 105 against 100 with the default limit gives 105 / 100 -
                        // 1 = 0.05, which is at least 0.01, so the result is an improvement.
                        if (score / lasT_SCORE - 1 <= -change_data)
                        {
                            change_des = sing1;
                        }
                        else if (score / lasT_SCORE - 1 >= change_data)
                        {
                            change_des = sing2; //改善明显
                        }
                        else
                        {
                            change_des = sing3;
                        }
                    }
                    else
                    {
                        if (score - lasT_SCORE <= -change_data)
                        {
                            change_des = "(0)" + sing1;//劣化明显
                        }
                        else if (score - lasT_SCORE >= change_data)
                        {
                            change_des = "(0)" + sing2;//改善明显
                        }
                        else
                        {
                            change_des = sing3;//变化不大
                        }
                    }
                }
                else if (IISPositive == "1")
                {
                    if (lasT_SCORE != 0)
                    {
                        if (score / lasT_SCORE - 1 <= -change_data)
                        {
                            change_des = sing2; //改善明显
                        }
                        else if (score / lasT_SCORE - 1 >= change_data)
                        {
                            change_des = sing1;
                        }
                        else
                        {
                            change_des = sing3;
                        }
                    }
                    else
                    {
                        if (score - lasT_SCORE <= -change_data)
                        {
                            change_des = "(0)" + sing2;//改善明显
                        }
                        else if (score - lasT_SCORE >= change_data)
                        {
                            change_des = "(0)" + sing1;//劣化明显
                        }
                        else
                        {
                            change_des = sing3;//变化不大
                        }
                    }
                }
            }
            return change_des;
        }

        /// <summary>
        /// 判断指标的变化幅度
        /// </summary>
        /// <param name="sdiName"></param>
        /// <param name="score"></param>
        /// <param name="lasT_SCORE"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static string CHANGE_MARGIN1(string sdiName, double score, double lasT_SCORE, string unit)
        {
            string marginStr = "";
            // The absolute difference is rounded to two places, half away from zero; a difference
            // of 2.345 shows as 2.35.
            decimal temp = Math.Round((decimal)Math.Abs(score - lasT_SCORE), 2, MidpointRounding.AwayFromZero);

            // Uses the same name classification as CHANGE_DIS: satisfaction and complaint ratios
            // get no suffix, other "%" names get "pp", and everything else gets unit.
            if (sdiName.Contains("%") | sdiName.Contains("满意度") | sdiName.Contains("万用户投诉比") | sdiName.Contains("万投比"))
            {
                if (sdiName.Contains("满意度") | sdiName.Contains("万用户投诉比") | sdiName.Contains("万投比"))
                {
                    marginStr = temp.ToString();
                }
                else
                {
                    marginStr = temp.ToString() + "pp";
                }
            }
            else
            {
                marginStr = temp.ToString() + unit;
            }
            return marginStr;
        }

        /// <summary>
        /// 四轮基础数据排名区间划分
        /// </summary>
        /// <param name="rank"></param>
        /// <returns></returns>
        public static string Rank_Disc(int rank)
        {
            string rankDis = "";
            // Same bands as ORDER_REL with 26 or more entrants, except that rank 26 is 中下 here
            // rather than 较低. 0, negatives and ranks from 27 on are 较低.
            if (rank >= 1 && rank <= 5)
            {
                rankDis = "突出";
            }
            else if (rank >= 6 && rank <= 10)
            {
                rankDis = "好";
            }
            else if (rank >= 11 && rank <= 15)
            {
                rankDis = "较好";
            }
            else if (rank >= 16 && rank <= 21)
            {
                rankDis = "中等";
            }
            else if (rank >= 22 && rank <= 26)
            {
                rankDis = "中下";
            }
            else
            {
                rankDis = "较低";
            }
            return rankDis;
        }

        /// <summary>
        /// 排名变化
        /// </summary>
        /// <param name="rank"></param>
        /// <param name="lastrank"></param>
        /// <returns></returns>
        public static string Rank_Change(int rank, int lastrank)
        {
            string changeStr = "";
            // A smaller rank number is better, so a negative difference reads as 提升: rank 3 after
            // rank 7 gives 提升4名.
            int rankSub = rank - lastrank;
            if (rankSub == 0)
            {
                changeStr = "持平";
            }
            else if (rankSub <= 0)
            {
                changeStr = "提升" + Convert.ToString(Math.Abs(rankSub)) + "名";
            }
            else if (rankSub > 0)
            {
                changeStr = "下降" + Convert.ToString(rankSub) + "名";
            }
            return changeStr;
        }

        /// <summary>
        /// 综合指数变化
        /// </summary>
        /// <param name="score"></param>
        /// <param name="lastscore"></param>
        /// <returns></returns>
        public static string Score_Change(double score, double lastscore)
        {
            string changeStr = "";
            // Only exact equality reads 持平. A nonzero gap under 0.005 still reads 提升 or 下降,
            // followed by 0.00.
            double scoreSub = score - lastscore;
            if (scoreSub == 0)
            {
                changeStr = "持平";
            }
            else if (scoreSub > 0)
            {
                changeStr = "提升" + HandleDecimal(Convert.ToString(scoreSub), 2);
            }
            else
            {
                changeStr = "下降" + HandleDecimal(Convert.ToString(Math.Abs(scoreSub)), 2);
            }
            return changeStr;
        }

        /// <summary>
        /// 排名变化（已算好的名次差：本期名次-上期名次）
        /// </summary>
        /// <param name="rankChange">本期名次-上期名次，负数为提升</param>
        /// <returns></returns>
        public static string Rank_Change(int rankChange)
        {
            // With lastrank 0 the difference is rankChange itself, so the sign convention is
            // unchanged.
            return Rank_Change(rankChange, 0);
        }

        /// <summary>
        /// 简报：排名区间描述（与四轮基础数据的排名区间相同）
        /// </summary>
        /// <param name="rank"></param>
        /// <returns></returns>
        public static string Rank_Disc1(int rank)
        {
            return Rank_Disc(rank);
        }

        /// <summary>
        /// 简报：排名区间相比上期的变化，区间未变时为空
        /// </summary>
        /// <param name="rank">本期名次</param>
        /// <param name="rankChange">本期名次-上期名次，负数为提升</param>
        /// <returns></returns>
        public static string Rank_Disc2(int rank, int rankChange)
        {
            // The previous rank is rebuilt as rank - rankChange. Rank 8 with rankChange -4 means
            // 12 before, giving 相比上期由较好提升至好.
            string lastDisc = Rank_Disc(rank - rankChange);
            string disc = Rank_Disc(rank);
            // A move within one band, or no move at all, produces an empty string.
            if (lastDisc == disc)
            {
                return "";
            }
            return "相比上期由" + lastDisc + (rankChange < 0 ? "提升至" : "下降至") + disc;
        }

        /// <summary>
        /// 综合得分变化（带“分”）
        /// </summary>
        /// <param name="score"></param>
        /// <param name="lastscore"></param>
        /// <returns></returns>
        public static string Score_Change1(double score, double lastscore)
        {
            string changeStr = Score_Change(score, lastscore);
            // 持平 gets no 分 suffix; other results read like 提升1.5分.
            return changeStr == "持平" ? changeStr : changeStr + "分";
        }

        /// <summary>
        /// 简报：综合得分变化（带“分”）
        /// </summary>
        /// <param name="score"></param>
        /// <param name="lastscore"></param>
        /// <returns></returns>
        public static string Score_Change2(double score, double lastscore)
        {
            return Score_Change1(score, lastscore);
        }
    }

    /// <summary>
    /// HandleDecimal 的字符串扩展写法："12.345".HandleDecimal()
    /// （using static 不导入扩展方法作普通调用，故扩展另放一类）
    /// </summary>
    public static class WordOutputUtilExtension
    {
        /// <summary>
        /// 见 WordOutputUtil.HandleDecimal(string)
        /// </summary>
        public static string HandleDecimal(this string origData)
        {
            // A null receiver is allowed for an extension call and comes back as "0", as in
            // HandleDecimal(string).
            return WordOutputUtil.HandleDecimal(origData);
        }

        /// <summary>
        /// 见 WordOutputUtil.HandleDecimal(string, int)
        /// </summary>
        public static string HandleDecimal(this string origData, int num)
        {
            return WordOutputUtil.HandleDecimal(origData, num);
        }
    }
}
