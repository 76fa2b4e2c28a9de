using System.Collections.Generic;
using System.Xml.Serialization;

namespace Maticsoft.Model
{
    /// <summary>
    /// 命名SQL配置文件（QcData\Config\*.config）的根节点
    /// </summary>
    [XmlRoot("Report")]
    public class Report
    {
        /// <summary>
        /// Each TAB element directly under Report becomes one entry, with no wrapping list element.
        /// </summary>
        [XmlElement("TAB")]
        public List<Dimention> TABList { get; set; }
    }

    /// <summary>
    /// 一条命名SQL：TabId为编号，Sql为语句
    /// </summary>
    public class Dimention
    {
        [XmlAttribute("TabId")]
        public string TabId { get; set; }

        /// <summary>
        /// The element text is the SQL, so '&lt;' and '&amp;' in a statement must be escaped or put
        /// in CDATA in the file.
        /// </summary>
        [XmlText]
        public string Sql { get; set; }
    }
}
