using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace RALRAVIA.Service
{
    /// <summary>
    /// 第一部分的配置信息
    /// </summary>
    public class QRPart1
    {
        /// <summary>
        /// 是否上移一行
        /// </summary>
        public bool If_UpSpace { get; set; }
        /// <summary>
        /// 第二、第三维度是否同一张表
        /// </summary>
        public bool If_DimTable { get; set; }
        /// <summary>
        /// 是否四字段模板
        /// </summary>
        public bool If_FourField { get; set; }
        /// <summary>
        /// 是否包含雷达图
        /// </summary>
        public bool If_Radar { get; set; }
        /// <summary>
        /// 是否明示短板较差
        /// </summary>
        public bool If_Short { get; set; }
        /// <summary>
        /// 是否明示细项较差
        /// </summary>
        public bool If_Worse { get; set; }
        /// <summary>
        /// 是否明示各单位
        /// </summary>
        public bool If_Depart { get; set; }
        /// <summary>
        /// 八维总体最大限制
        /// </summary>
        public string TotalRanklimit { get; set; }
        /// <summary>
        /// 八维单维最大限制
        /// </summary>
        public string DimRanklimit { get; set; }
        /// <summary>
        /// 八维总体较差最大限制
        /// </summary>
        public string TotalRankWorselimit { get; set; }
        /// <summary>
        /// 八维单维较差最大限制
        /// </summary>
        public string DimRankWorselimit { get; set; }
        /// <summary>
        /// 八维综合指数最大限制
        /// </summary>
        public string IndRanklimit { get; set; }
        /// <summary>
        /// 八维综合指数较差最大限制
        /// </summary>
        public string IndRankWorselimit { get; set; }
        /// <summary>
        /// 短板弱项最大限制
        /// </summary>
        public string ShortBoardlimit { get; set; }
        /// <summary>
        /// 月度趋势分析平均月数
        /// </summary>
        public string Monthlimit { get; set; }
    }
}
