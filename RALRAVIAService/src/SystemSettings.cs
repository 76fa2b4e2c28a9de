using System.Configuration;

namespace RALRAVIA.Service
{
    /// <summary>
    /// Exported-spreadsheet layout settings. Fields stay zero until loadIndicators runs, and config
    /// must be assigned before GetValue is called.
    /// </summary>
    class SystemSettings
    {
        public Configuration config;
        public int excelBeginRow;
        public int excelBeginCol;
        public int provinceBeginRow;
        public int numberOfNetIndicator;
        public int radarBeginARow;
        public int radarBeginPRow;
        public int radarBeginCol;
        public int radarNumOfNetIndicator;
        public int tableColNum;
        public int tableBeginRow;
        public int tableBeginCol;
        public int appendixTableRowNum;
        public int appendixTableColNum;

        public string GetValue(string key)
        {
            // A missing key yields an empty string rather than null, so callers cannot tell an
            // absent key from one set to empty.
            if (config.AppSettings.Settings[key] == null)
            {
                return "";
            }
            else
            {
                return config.AppSettings.Settings[key].Value;
            }
        }
        /// <summary>
        /// Reads from ConfigurationManager.AppSettings, not from the config field, so the two
        /// sources can differ. int.Parse throws on a missing key (null) or non-numeric text,
        /// leaving earlier fields already assigned.
        /// </summary>
        public void loadIndicators()
        {
            this.excelBeginRow = int.Parse(ConfigurationManager.AppSettings["excelBeginRow"]);
            this.excelBeginCol= int.Parse(ConfigurationManager.AppSettings["excelBeginCol"]);
            this.provinceBeginRow = int.Parse(ConfigurationManager.AppSettings["provinceBeginRow"]);
            this.numberOfNetIndicator = int.Parse(ConfigurationManager.AppSettings["numberOfNetIndicator"]);
            this.radarBeginARow = int.Parse(ConfigurationManager.AppSettings["radarBeginARow"]);
            this.radarBeginPRow = int.Parse(ConfigurationManager.AppSettings["radarBeginPRow"]);
            this.radarBeginCol = int.Parse(ConfigurationManager.AppSettings["radarBeginCol"]);
            this.radarNumOfNetIndicator = int.Parse(ConfigurationManager.AppSettings["radarNumOfNetIndicator"]);
            this.tableColNum = int.Parse(ConfigurationManager.AppSettings["tableColNum"]);
            this.tableBeginRow = int.Parse(ConfigurationManager.AppSettings["tableBeginRow"]);
            this.tableBeginCol = int.Parse(ConfigurationManager.AppSettings["tableBeginCol"]);
            this.appendixTableRowNum = int.Parse(ConfigurationManager.AppSettings["appendixTableRowNum"]);
            this.appendixTableColNum = int.Parse(ConfigurationManager.AppSettings["appendixTableColNum"]);
        }
    }
}
