using Microsoft.Office.Interop.Word;

namespace RALRAVIA.Utils
{
    /// <summary>
    /// 字体样式：报告封面、各级标题与正文所用的字体、字号、颜色、加粗、斜体、下划线、删除线
    /// </summary>
    public class fontStyle
    {
        /// <summary>字体名称</summary>
        public string Font { get; set; }

        /// <summary>字号（磅）</summary>
        public float FontSize { get; set; }

        /// <summary>文字颜色</summary>
        public WdColor Color { get; set; }

        /// <summary>加粗</summary>
        public bool Font_Bold { get; set; }

        /// <summary>斜体</summary>
        public bool Font_italic { get; set; }

        /// <summary>下划线</summary>
        public bool Underline { get; set; }

        /// <summary>删除线</summary>
        public bool Delline { get; set; }
    }
}
