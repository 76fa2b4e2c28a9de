using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.IO;
using RALRAVIA.Model;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.XWPF.UserModel;

namespace RALRAVIA.Service
{
    public partial class QuarterReport
    {
        /// <summary>
        /// 处理背离指标信息
        /// </summary>
        /// <param name="strDetail"></param>
        /// <returns></returns>
        public string deviateDetailHandle(string strDetail)
        {
            string strTemp = "";

            // Any string shorter than one character makes Remove throw, so the input must end with
            // one trailing character, which is always dropped before splitting.
            strTemp = strDetail.Remove(strDetail.Length - 1, 1).Trim();
            // Each run of whitespace becomes a separator, so "A,B C,D" becomes "A,B;C,D". Existing
            // semicolons also split.
            strTemp = System.Text.RegularExpressions.Regex.Replace(strTemp, @"\s{1,}", ";");
            string[] strList = strTemp.Split(';');
            strTemp = "";
            for (int i = 0; i < strList.Length; i++)
            {
                string strContent = strList[i];
                strContent = strContent.Replace(",", "，");
                strContent += "，两季指标变化存在背离。";
                strTemp += strContent;
            }

            return strTemp;
        }


        /// <summary>
        /// 处理背离指标信息（反馈）
        /// </summary>
        /// <param name="strDetail"></param>
        /// <returns></returns>
        public List<string[]> deviateDetailHandleForFeedback(string strDetail)
        {
            List<string[]> list = new List<string[]>();

            string strTemp = "";

            strTemp = strDetail.Remove(strDetail.Length - 1, 1).Trim();
            strTemp = System.Text.RegularExpressions.Regex.Replace(strTemp, @"\s{1,}", ";");
            string[] strList = strTemp.Split(';');
            for (int i = 0; i < strList.Length; i++)
            {
                string[] strs = new string[2]; 

                string strContent = strList[i];
                // The two words become one-character markers so Split can cut at them. "X改善，Y劣化"
                // becomes "X@,Y#", which yields "X" and "Y".
                strContent = strContent.Replace("，", ",").Replace("改善", "@").Replace("劣化", "#");
                string[] oriPhaseList = strContent.Split(',');
                string oriPhase = oriPhaseList[0].Split('@')[0];
                // Every item needs at least one comma, or indexing the second part throws.
                string endPhase = oriPhaseList[1].Split('#')[0];

                strs[0] = oriPhase;
                strs[1] = endPhase;

                list.Add(strs);
            }
 

            return list;
        }


        private void writeToTxt(string msg, string fileName)
        {
            StreamWriter sw;
            if (File.Exists(fileName))
            {

                sw = File.AppendText(fileName);

            }
            else
            {
                FileStream fs = File.Create(fileName);
                sw = new StreamWriter(fs);
            }
            sw.WriteLine(msg);

            sw.Flush();
            // Closing the writer also closes the underlying file stream.
            sw.Close();
        }

        /// <summary>
        /// 数字转汉字
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private string NumericToChinese(int index)
        {
            // Valid indexes are 0 to 10; anything else throws IndexOutOfRangeException. Index 2
            // gives "两", the form used before a measure word.
            string[] numeric = { "零", "一", "两", "三", "四", "五", "六", "七", "八", "九", "十" };
            return numeric[index];
        }
        /// <summary>
        /// 数字转方面
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private string NumericToChinese1(int index)
        {
            // Counts 0 and 1 map to empty strings so no count word is printed.
            string[] numeric = { "", "", "两", "三", "四", "五", "六", "七", "八", "九", "十" };
            return numeric[index];
        }

        /// <summary>
        /// 格式化小数为2位,处理四舍五入
        /// </summary>
        /// <param name="origData"></param>
        /// <returns></returns>
        private string HandleDecimal(String origData)
        {
            try
            {
                Double allValue = Convert.ToDouble(origData);
                string tableContent = string.Empty;
                Double absolutevalue = Math.Abs(allValue);

                // Magnitudes under 0.005 would round to 0.00, and those just under 100 would round
                // to 100.00, so four places are kept. For example, 0.0042 stays "0.0042".
                if (absolutevalue < 0.005 || (absolutevalue > 99.995 && absolutevalue < 100))
                {
                    decimal f  = Math.Round((decimal)allValue, 4, MidpointRounding.AwayFromZero);
                    tableContent = f.ToString();
                }
                else if (absolutevalue == Convert.ToDouble(100) || absolutevalue == Convert.ToDouble(0))
                {
                    decimal f = Math.Round((decimal)allValue, 0, MidpointRounding.AwayFromZero);
                    tableContent = f.ToString(); 
                }
                else
                {
                    // Rounding goes through decimal with AwayFromZero, so 2.345 gives 2.35.
                    Double d2value = Convert.ToDouble((Math.Round((decimal)allValue, 2, MidpointRounding.AwayFromZero)).ToString());
                    // Whole results drop the fraction, so 3.00 displays as "3". Convert.ToInt32
                    // throws on values outside the int range, which sends them to the catch block.
                    if (d2value == Convert.ToDouble(Convert.ToInt32(d2value)))
                    {
                        tableContent = Convert.ToInt32(d2value).ToString();
                    }
                    else
                    {
                        tableContent = d2value.ToString();
                    }
                }
                return tableContent;
            }
            catch (Exception)
            {
            }
            // Input that does not parse, or that decimal cannot hold (NaN, very large values),
            // comes back unchanged.
            return origData;
        }

        /// <summary>
        /// 获取具有最低最高得分的方面描述
        /// </summary>
        /// <param name="scoreRows"></param>
        /// <param name="province"></param>
        /// <returns></returns>
        private string GetfourFieldScoreDes(DataRow[] scoreRows, string province)
        {
            // Row 0 is taken as the highest score and the last row as the lowest, so rows must
            // arrive ordered by score in column 1, descending. An empty array throws below, and
            // more than ten rows overflow the count-word tables.
            int len = scoreRows.Length;
            string textDes = string.Empty;
            List<string> maxDim = new List<string>();
            List<string> minDim = new List<string>();

            maxDim.Add(scoreRows[0][0].ToString());
            minDim.Add(scoreRows[len - 1][0].ToString());
            double maxScore = Convert.ToDouble(scoreRows[0][1].ToString());
            double minScore = Convert.ToDouble(scoreRows[len - 1][1].ToString());

            // When the first and last scores are equal, every aspect is listed together as having
            // the same score.
            if (maxScore == minScore)
            {
                string diDes = string.Empty;
                foreach (DataRow row in scoreRows)
                {
                    diDes = diDes + row[0].ToString() + "、";
                }
                diDes = DeleteLastCharacter(diDes);
                // A single row takes this branch, and NumericToChinese1(1) adds no count word.
                textDes = diDes + NumericToChinese1(len) + "方面指数均为" + maxScore.ToString() + "分，";

            }
            else if (len < 3)
            {
                textDes = scoreRows[0][0].ToString() + "方面指数最高" + maxScore.ToString() + "分，" + scoreRows[1][0].ToString() + "方面指数最低" + minScore.ToString() + "分，";
            }
            else if (len >= 3)
            {
                textDes = maxDim[0] + "、";
                // The lowest list starts with the last row, and middle ties are appended after it.
                // Rows A80, B80, C70, D70 give "A、B两方面指数最高80分，D、C两方面指数最低70分，".
                string minString = minDim[0] + "、";

                // Only the middle rows are scanned for ties with the top or bottom score, because
                // the first and last rows are already in the lists.
                for (int i = 1; i < len - 1; i++)
                {
                    double temp = Convert.ToDouble(scoreRows[i][1].ToString());
                    if (maxScore == temp)
                    {
                        maxDim.Add(scoreRows[i][0].ToString());
                        textDes = textDes + scoreRows[i][0].ToString() + "、";
                    }

                    if (minScore == temp)
                    {
                        minDim.Add(scoreRows[i][0].ToString());
                        minString = minString + scoreRows[i][0].ToString() + "、";
                    }
                }

                textDes = DeleteLastCharacter(textDes);
                // NumericToChinese1 yields an empty string for a count of 1, so a single aspect
                // gets no count word; a count of 2 gives "两".
                textDes = textDes + NumericToChinese1(maxDim.Count) + "方面指数最高" + maxScore + "分，";
                minString = DeleteLastCharacter(minString);
                textDes = textDes + minString + NumericToChinese1(minDim.Count) + "方面指数最低" + minScore + "分，";

            }
            textDes = textDes + province + NumericToChinese(len) + "方面及综合指数情况如下：";
            return textDes;
        }




        /// <summary>
        /// 删除字符串尾部最后一位
        /// </summary>
        /// <param name="oriString"></param>
        /// <returns></returns>
        private string DeleteLastCharacter(string oriString)
        {
            // An empty string returns empty instead of letting Remove throw.
            if (oriString.Length > 0)
            {
                return oriString.Remove(oriString.Length - 1, 1);
            }
            else
            {
                return "";
            }
        }
    }
}
