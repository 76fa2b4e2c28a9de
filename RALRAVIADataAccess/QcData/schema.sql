-- Schema of the report service's MySQL database (MariaDB 10.11, utf8mb4), loaded by ./db.sh into a
-- freshly created database. Table names are case-sensitive on this server: they are spelled as the
-- SQL in RALRAVIAService names them.
--
-- Organised in sections, one per job. A later section adds its own tables with CREATE TABLE and
-- the columns its named SQL needs on an existing table with ALTER TABLE ... ADD COLUMN; it does not
-- edit an earlier section. Scores and data values are text (the SQL compares them with '' and tests
-- them with REGEXP, and MySQL turns them into numbers in arithmetic); ranks, counts, flags and
-- statuses are signed integers (the SQL subtracts ranks from each other).

-- =====================================================================================
-- Section: data access (the tables and columns that the inline SQL in RALRAVIAService names)
-- =====================================================================================

-- Report rounds: a round and the round it is compared with.
CREATE TABLE TB_REPORT (
  RID     VARCHAR(64) NOT NULL,
  LASTRID VARCHAR(64) NULL
) DEFAULT CHARSET=utf8mb4;

-- Score of a province (CITY_NO; '全网' is the whole network) per dimension in a round; SDimID
-- '0000' is the overall score.
CREATE TABLE TB_DIM_SCORE (
  RID      VARCHAR(64)  NOT NULL,
  CITY_NO  VARCHAR(64)  NOT NULL,
  SDimID   VARCHAR(64)  NOT NULL,
  DimName  VARCHAR(200) NULL,
  SCORE100 VARCHAR(32)  NULL,
  `RANK`   INT          NULL
) DEFAULT CHARSET=utf8mb4;

-- Value of a province per indicator in a round, with its standard and the previous value.
CREATE TABLE TB_IN_SCORE (
  RID              VARCHAR(64)  NOT NULL,
  CITY_NO          VARCHAR(64)  NOT NULL,
  SDimID           VARCHAR(64)  NULL,
  DimName          VARCHAR(200) NULL,
  SDIId            VARCHAR(64)  NOT NULL,
  SDIName          VARCHAR(200) NULL,
  IData            VARCHAR(64)  NULL,
  LAST_SCORE       VARCHAR(64)  NULL,
  SDIStandardScore VARCHAR(64)  NULL,
  `RANK`           INT          NULL
) DEFAULT CHARSET=utf8mb4;

-- Indicators: IISPositive 1 or 0 gives the direction in which a value is worse than its standard.
CREATE TABLE TB_Indicator (
  Indicatorid            VARCHAR(64)  NOT NULL,
  Indicatorname_noneunit VARCHAR(200) NULL,
  IISPositive            INT          NULL
) DEFAULT CHARSET=utf8mb4;

-- Dimensions: DimField 1..4 is the field a dimension belongs to.
CREATE TABLE TB_Dimension (
  DimID    VARCHAR(64) NOT NULL,
  DimField INT         NULL
) DEFAULT CHARSET=utf8mb4;

-- Data period and source of an indicator in a round.
CREATE TABLE TB_D_I_TABLE (
  RID             VARCHAR(64)  NOT NULL,
  SDIId           VARCHAR(64)  NOT NULL,
  NOP_NUMBER      VARCHAR(64)  NULL,
  LAST_NOP_NUMBER VARCHAR(64)  NULL,
  SOURCENAME      VARCHAR(200) NULL
) DEFAULT CHARSET=utf8mb4;

-- Provinces (and '全网').
CREATE TABLE CITY (
  CITYNAME VARCHAR(64) NOT NULL
) DEFAULT CHARSET=utf8mb4;

-- Indicator-deviation checks of a round; STATUS 3 is left out by the reports.
CREATE TABLE DEVIATE_TASK (
  TASKID VARCHAR(64) NOT NULL,
  RID    VARCHAR(64) NOT NULL,
  STATUS INT         NULL
) DEFAULT CHARSET=utf8mb4;

-- Result of a deviation check per province: hits and details per rule.
CREATE TABLE DEVIATE_TASK_RESULTEXPORT (
  TASKID         VARCHAR(64) NOT NULL,
  CITY_NO        VARCHAR(64) NOT NULL,
  RULE1_COUNT    INT         NULL,
  RULE2_COUNT    INT         NULL,
  RULE3_COUNT    INT         NULL,
  RULEALL_COUNT  INT         NULL,
  RULE1_DETAIL   TEXT        NULL,
  RULE2_DETAIL   TEXT        NULL,
  RULE3_DETAIL   TEXT        NULL,
  RULEALL_DETAIL TEXT        NULL
) DEFAULT CHARSET=utf8mb4;

-- Feedback of a quarter report per province: number and names per problem category, as
-- QuarterReportFeedback_NPOI reads them (SELECT *, by column name). A count that a writer leaves
-- out (the quarterly report names only some) is 0, as the collection converts each count.
CREATE TABLE TB_QREPORT_FeedbackCollect (
  QId                 VARCHAR(64) NOT NULL,
  RID                 VARCHAR(64) NULL,
  CITY_NO             VARCHAR(64) NOT NULL,
  ShortboardIndNum    INT         NULL DEFAULT 0,
  ShortboardIndNames  TEXT        NULL,
  ShortboardDimNum    INT         NULL DEFAULT 0,
  ShortboardDimNames  TEXT        NULL,
  ShortboardBusiNum   INT         NULL DEFAULT 0,
  ShortboardBusiNames TEXT        NULL,
  WorserDimNum        INT         NULL DEFAULT 0,
  WorserDimNames      TEXT        NULL,
  WorserBusiNum       INT         NULL DEFAULT 0,
  WorserBusiNames     TEXT        NULL
) DEFAULT CHARSET=utf8mb4;

-- =====================================================================================
-- Section: shared report statements (the named SQL in QcData/Config/Common.config)
-- =====================================================================================

-- A province's value of an indicator: the scoring run (QId) it came from, its data period
-- (NOP_NUMBER, '' when the province reported no value this round) and its weight in the
-- dimension (SDIWeights, '0.00' when the indicator is not weighted).
ALTER TABLE TB_IN_SCORE
  ADD COLUMN QId        VARCHAR(64) NULL,
  ADD COLUMN NOP_NUMBER VARCHAR(64) NULL,
  ADD COLUMN SDIWeights VARCHAR(32) NULL;

-- Indicators: full name, the change below which a value counts as unchanged, and for a
-- competitor's indicator the own indicator it is compared with (BIndicatorid) and the
-- competitor (CompType 2 联通, 3 电信; NULL for an own indicator).
ALTER TABLE TB_Indicator
  ADD COLUMN Indicatorname VARCHAR(200) NULL,
  ADD COLUMN CHANGE_LIMIT  VARCHAR(32)  NULL,
  ADD COLUMN BIndicatorid  VARCHAR(64)  NULL,
  ADD COLUMN CompType      INT          NULL;

-- Dimensions: the business (四轮) a dimension belongs to, its order within its field
-- (SDimSortCode) and its order in the whole report (ID).
ALTER TABLE TB_Dimension
  ADD COLUMN SBusiId      VARCHAR(64) NULL,
  ADD COLUMN SDimSortCode INT         NULL,
  ADD COLUMN ID           INT         NULL;

-- The region flag of a province in the major-event tables ('全网' is written as '0').
ALTER TABLE CITY
  ADD COLUMN Flag VARCHAR(16) NULL;

-- Businesses (四轮: B05..B08); names carry the prefix '四轮十维-'.
CREATE TABLE TB_BUSINESS (
  SBusiId      VARCHAR(64)  NOT NULL,
  BusinessName VARCHAR(200) NULL
) DEFAULT CHARSET=utf8mb4;

-- Score and rank of a province per business in a round; SBUSIID '0000' is the overall score.
CREATE TABLE TB_BUSI_SCORE (
  RID      VARCHAR(64) NOT NULL,
  CITY_NO  VARCHAR(64) NOT NULL,
  SBUSIID  VARCHAR(64) NOT NULL,
  SCORE100 VARCHAR(32) NULL,
  `RANK`   INT         NULL
) DEFAULT CHARSET=utf8mb4;

-- Value of a competitor's indicator (TB_Indicator.CompType 2 or 3) in a province and round.
CREATE TABLE TB_COMP_IN_SCORE (
  RID         VARCHAR(64) NOT NULL,
  CITY_NO     VARCHAR(64) NOT NULL,
  Indicatorid VARCHAR(64) NOT NULL,
  IData       VARCHAR(64) NULL
) DEFAULT CHARSET=utf8mb4;

-- Pairs of reports: the central (Type 0) and the regional (Type 1) report of one ID.
CREATE TABLE TB_REPORT_MAP (
  ID       VARCHAR(64) NOT NULL,
  RID      VARCHAR(64) NOT NULL,
  QID      VARCHAR(64) NULL,
  Type     VARCHAR(8)  NOT NULL,
  MonthDes VARCHAR(64) NULL
) DEFAULT CHARSET=utf8mb4;

-- Business volume per city of a round, read from the basic-data workbook.
CREATE TABLE APP_CITY_BUSI (
  RID          VARCHAR(64)  NOT NULL,
  CITYNAME     VARCHAR(64)  NULL,
  PROVINCENAME VARCHAR(64)  NULL,
  BUSIID       VARCHAR(64)  NULL,
  BUSINAME     VARCHAR(200) NULL,
  DINAME       VARCHAR(200) NULL,
  SDIVALUE     VARCHAR(64)  NULL
) DEFAULT CHARSET=utf8mb4;

-- International benchmark: one row per benchmarked city (CITYNAME) and indicator (INDEXNAME),
-- columns in the order the report writes them.
CREATE TABLE APP_INTER_COMP (
  `RANK`      VARCHAR(32)  NULL,
  RID         VARCHAR(64)  NOT NULL,
  CITYNAME    VARCHAR(200) NULL,
  DIMSCORE    VARCHAR(64)  NULL,
  BUSINAME    VARCHAR(200) NULL,
  INDEXNAME   VARCHAR(200) NULL,
  PERIODNAME  VARCHAR(64)  NULL,
  WEIGHT      VARCHAR(64)  NULL,
  SCORE       VARCHAR(64)  NULL,
  INATION     VARCHAR(64)  NULL,
  IDATA       VARCHAR(64)  NULL,
  IMAX        VARCHAR(64)  NULL,
  LAST_SCORE  VARCHAR(64)  NULL,
  LAST_IDATA  VARCHAR(64)  NULL,
  LAST_RANK   VARCHAR(32)  NULL,
  ICHANGE     VARCHAR(64)  NULL,
  RANK_CHANGE VARCHAR(32)  NULL,
  BUSIID      VARCHAR(64)  NULL,
  IMIN        VARCHAR(64)  NULL,
  IOP         VARCHAR(64)  NULL,
  RIDTYPE     VARCHAR(64)  NULL
) DEFAULT CHARSET=utf8mb4;

-- Home-broadband comparison per indicator: dimension score and the three operators' scores.
CREATE TABLE APP_HOME_COMP (
  RID          VARCHAR(64)  NOT NULL,
  CITY_NO      VARCHAR(64)  NULL,
  INDEXNAME    VARCHAR(200) NULL,
  DimSCORE     VARCHAR(64)  NULL,
  DISCORE_CMCC VARCHAR(64)  NULL,
  DISCORE_CUCC VARCHAR(64)  NULL,
  DISCORE_CTCC VARCHAR(64)  NULL
) DEFAULT CHARSET=utf8mb4;

-- Business comparison: score, value and best value of an item (SDIName) of a business in a
-- dimension (DIMNAME).
CREATE TABLE APP_BUSI_COMP (
  RID      VARCHAR(64)  NOT NULL,
  CITY_NO  VARCHAR(64)  NULL,
  SDIName  VARCHAR(200) NULL,
  DIMNAME  VARCHAR(200) NULL,
  BUSINAME VARCHAR(200) NULL,
  SCORE    VARCHAR(64)  NULL,
  IDATA    VARCHAR(64)  NULL,
  BEST_DI  VARCHAR(64)  NULL
) DEFAULT CHARSET=utf8mb4;

-- In-network score benchmark per area (AREANAME), city (CITYNAME) and benchmarked unit (CITY_NO).
CREATE TABLE APP_INTER_NEI_IN_SCORE (
  RID      VARCHAR(64)  NOT NULL,
  AREANAME VARCHAR(200) NULL,
  CITYNAME VARCHAR(200) NULL,
  CITY_NO  VARCHAR(200) NULL,
  SCORE    VARCHAR(64)  NULL,
  IData    VARCHAR(64)  NULL,
  `RANK`   VARCHAR(32)  NULL
) DEFAULT CHARSET=utf8mb4;

-- =====================================================================================
-- Section: quarter feedback collection (QuarterReportFeedback_NPOI; named SQL in
-- QcData/Config/QuarterReportFeedback.config; Select_reportRid reads TB_REPORT_MAP of the
-- shared section)
-- =====================================================================================

-- Feedback collection of a report version (QId) per province, as ExportCollectExcelWithoutTB
-- counts it from the province feedback workbooks: per problem category (质量短板指标, 质量短板维度,
-- 质量短板业务, 质量劣化维度, 质量劣化业务) the problems listed (number, names joined by '，') and
-- those the province has not analysed yet (NotReported). Named like TB_QREPORT_FeedbackCollect,
-- whose numbers the other job compares with the workbooks.
CREATE TABLE APP_FeedbackCollect (
  QId                            VARCHAR(64) NOT NULL,
  RID                            VARCHAR(64) NULL,
  CITY_NO                        VARCHAR(64) NOT NULL,
  ShortboardIndNum               INT         NULL,
  ShortboardIndNames             TEXT        NULL,
  ShortboardIndNotReportedNum    INT         NULL,
  ShortboardIndNotReportedNames  TEXT        NULL,
  ShortboardDimNum               INT         NULL,
  ShortboardDimNames             TEXT        NULL,
  ShortboardDimNotReportedNum    INT         NULL,
  ShortboardDimNotReportedNames  TEXT        NULL,
  ShortboardBusiNum              INT         NULL,
  ShortboardBusiNames            TEXT        NULL,
  ShortboardBusiNotReportedNum   INT         NULL,
  ShortboardBusiNotReportedNames TEXT        NULL,
  WorserDimNum                   INT         NULL,
  WorserDimNames                 TEXT        NULL,
  WorserDimNotReportedNum        INT         NULL,
  WorserDimNotReportedNames      TEXT        NULL,
  WorserBusiNum                  INT         NULL,
  WorserBusiNames                TEXT        NULL,
  WorserBusiNotReportedNum       INT         NULL,
  WorserBusiNotReportedNames     TEXT        NULL
) DEFAULT CHARSET=utf8mb4;

-- =====================================================================================
-- Section: short report (the named SQL in QcData/Config/ShortReport.config)
-- =====================================================================================

-- The challenge value (优秀) of an indicator in a province and round (also added by the quarter
-- report section; IF NOT EXISTS lets either come first).
ALTER TABLE TB_IN_SCORE ADD COLUMN IF NOT EXISTS SDIChallengeScore VARCHAR(64) NULL;

-- Short-report data per round and province, all text (the code writes '' for what it lacks).
-- ShortReport.InsertDataToDB writes the report's columns (RelRankDes .. LowerStandardDes, MonthDes
-- is the month of the round pair); InsertExcelDataToDB writes the imported workbook's columns
-- (EXT_DATA1..8 are its columns 1..8, LowerStandardNum the number of indicators under standard,
-- VAR49..VAR55 values the code always leaves empty, Short_DimName the weak dimensions) and the
-- same short-board columns of the four businesses.
CREATE TABLE APP_ShortReport (
  RID              VARCHAR(64) NOT NULL,
  CITY_NO          VARCHAR(64) NOT NULL,
  RelRankDes       VARCHAR(64) NULL,
  RelRankDes1      TEXT        NULL,
  Total_score      VARCHAR(32) NULL,
  Last_score       VARCHAR(32) NULL,
  Score_Des        VARCHAR(64) NULL,
  MonthDes         VARCHAR(64) NULL,
  `Rank`           VARCHAR(16) NULL,
  Rank_Des         VARCHAR(64) NULL,
  Compare_Remak    TEXT        NULL,
  Short_BusiName   TEXT        NULL,
  Short_BusiDes    TEXT        NULL,
  Short_B05Name    TEXT        NULL,
  Short_B05Des     TEXT        NULL,
  Worser_B05Name   TEXT        NULL,
  Worser_B05Des    TEXT        NULL,
  Short_B06Name    TEXT        NULL,
  Short_B06Des     TEXT        NULL,
  Worser_B06Name   TEXT        NULL,
  Worser_B06Des    TEXT        NULL,
  Short_B07Name    TEXT        NULL,
  Short_B07Des     TEXT        NULL,
  Worser_B07Name   TEXT        NULL,
  Worser_B07Des    TEXT        NULL,
  Short_B08Name    TEXT        NULL,
  Short_B08Des     TEXT        NULL,
  Worser_B08Name   TEXT        NULL,
  Worser_B08Des    TEXT        NULL,
  LowerStandardDes TEXT        NULL,
  EXT_DATA1        TEXT        NULL,
  EXT_DATA2        TEXT        NULL,
  EXT_DATA3        TEXT        NULL,
  EXT_DATA4        TEXT        NULL,
  EXT_DATA5        TEXT        NULL,
  EXT_DATA6        TEXT        NULL,
  EXT_DATA7        TEXT        NULL,
  EXT_DATA8        TEXT        NULL,
  LowerStandardNum VARCHAR(16) NULL,
  VAR49            TEXT        NULL,
  VAR50            TEXT        NULL,
  VAR51            TEXT        NULL,
  VAR52            TEXT        NULL,
  VAR53            TEXT        NULL,
  VAR54            TEXT        NULL,
  VAR55            TEXT        NULL,
  Short_DimName    TEXT        NULL
) DEFAULT CHARSET=utf8mb4;

-- The indicators under standard shown in a province's short report, with the provinces' average
-- and best value, the previous value and the rank now and before (0 when there is none).
CREATE TABLE APP_ShortReportDetail (
  RID        VARCHAR(64)  NOT NULL,
  CITY_NO    VARCHAR(64)  NOT NULL,
  SDIId      VARCHAR(64)  NOT NULL,
  Busi_Name  VARCHAR(200) NULL,
  Sdi_Name   VARCHAR(200) NULL,
  Idata      VARCHAR(64)  NULL,
  Avg_Idata  VARCHAR(64)  NULL,
  Best_Idata VARCHAR(64)  NULL,
  Last_Idata VARCHAR(64)  NULL,
  `Rank`     INT          NULL,
  Last_Rank  INT          NULL
) DEFAULT CHARSET=utf8mb4;

-- =====================================================================================
-- Section: bimonthly report without the previous period (BimonthlyReport_NoPre; named SQL in
-- QcData/Config/BimonthlyReport_NoPre.config and the shared Common.config)
-- =====================================================================================

-- No tables or columns of its own: its statements and inline SQL read TB_REPORT, TB_DIM_SCORE,
-- TB_BUSI_SCORE, TB_IN_SCORE, TB_D_I_TABLE, TB_COMP_IN_SCORE, TB_Indicator, TB_Dimension and
-- TB_BUSINESS of the sections above.

-- =====================================================================================
-- Section: third-month report (ThirdMonthReport; no named SQL of its own: it runs the shared
-- statements of Common.config and the inline "SELECT LASTRID FROM TB_REPORT", so it reads only the
-- tables of the data-access and shared-report sections and adds none)
-- =====================================================================================

-- =====================================================================================
-- Section: quarterly report (QuarterReport)
-- =====================================================================================

-- Settings of an indicator in the quarter report of a scoring run (QId, as in TB_IN_SCORE): its
-- order within the dimension, whether it is a ratio (changes in points), the scene, definition
-- and data source of the appendix, a remark, and the clauses the report writes for it
-- (IF_*: 1 = written; IF_CHN_*, IF_STANDARDCHALLANGE: the whole-network report). Read by
-- Select_QR_Rid_Chn; an indicator without settings gets no optional clause.
CREATE TABLE TB_QREPORT_INDSET (
  QId                      VARCHAR(64)  NOT NULL,
  SDIId                    VARCHAR(64)  NOT NULL,
  SDISortCode              INT          NULL,
  isRatio                  INT          NULL,
  IScene                   VARCHAR(200) NULL,
  Indicator_definition     TEXT         NULL,
  dataOrigin               VARCHAR(200) NULL,
  REMARK                   TEXT         NULL,
  IF_ORDER_ABS             INT          NOT NULL DEFAULT 0,
  IF_ORDER_REL             INT          NOT NULL DEFAULT 0,
  IF_P_NUMBER              INT          NOT NULL DEFAULT 0,
  IF_LASTSCORE             INT          NOT NULL DEFAULT 0,
  IF_CHANGE_DIS1           INT          NOT NULL DEFAULT 0,
  IF_CHANGE_DIS2           INT          NOT NULL DEFAULT 0,
  IF_CHANGE_MARGIN1        INT          NOT NULL DEFAULT 0,
  IF_CHANGE_MARGIN2        INT          NOT NULL DEFAULT 0,
  IF_CHANGE_COMMON_DIS1    INT          NOT NULL DEFAULT 0,
  IF_CHANGE_COMMON_DIS2    INT          NOT NULL DEFAULT 0,
  IF_CHANGE_COMMON_MARGIN1 INT          NOT NULL DEFAULT 0,
  IF_CHANGE_COMMON_MARGIN2 INT          NOT NULL DEFAULT 0,
  IF_ORDER_CHANGE          INT          NOT NULL DEFAULT 0,
  IF_COMPETE               INT          NOT NULL DEFAULT 0,
  IF_STANDARD              INT          NOT NULL DEFAULT 0,
  IF_SCORD_ORDER_DIS       INT          NOT NULL DEFAULT 0,
  IF_CHANGE_COMPARE        INT          NOT NULL DEFAULT 0,
  IF_REMARK                INT          NOT NULL DEFAULT 0,
  IF_CHN_KEYIND            INT          NOT NULL DEFAULT 0,
  IF_CHN_AVG               INT          NOT NULL DEFAULT 0,
  IF_CHN_LASTAVG           INT          NOT NULL DEFAULT 0,
  IF_CHN_BEST5             INT          NOT NULL DEFAULT 0,
  IF_CHN_WORST5            INT          NOT NULL DEFAULT 0,
  IF_STANDARDCHALLANGE     INT          NOT NULL DEFAULT 0,
  IF_CHN_CHANGE            INT          NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

-- Challenge value of an indicator per province (the whole-network report counts the provinces
-- beyond it, as it counts those short of SDIStandardScore); also added by the short report
-- section, IF NOT EXISTS lets either come first.
ALTER TABLE TB_IN_SCORE ADD COLUMN IF NOT EXISTS SDIChallengeScore VARCHAR(64) NULL;

-- The round of the same period a year before (year-on-year clauses of the quarter report).
ALTER TABLE TB_REPORT ADD COLUMN LASTYEARRID VARCHAR(64) NULL;

-- Deviations (指标背离) of a province in the quarter report's feedback list: the number of rule-1
-- deviations and their pairs of indicators (QuarterReport writes this table for the whole-network
-- report: 质量短板 indicators and dimensions together in ShortboardInd*, 质量劣化 dimensions in
-- WorserDim*).
ALTER TABLE TB_QREPORT_FeedbackCollect ADD COLUMN DeviateNum INT NULL, ADD COLUMN DeviateNames TEXT NULL;

-- How many provinces improved, worsened or stayed level on an indicator (p_sdiid) of a round
-- (p_rid) against their previous value (LAST_SCORE): the whole-network report's summary per
-- indicator. The change is judged as QuarterReport.CHANGE_DIS judges it, p_limit being the
-- indicator's CHANGE_LIMIT: names with 满意度/万用户投诉比/万投比 by the difference against
-- p_limit, names with % by the difference against p_limit points (p_limit * 100), others by the
-- relative change (the difference when the previous value is 0); IISPositive 1 means lower is
-- better. Provinces without both values, or whose indicator has no direction, are not counted.
DELIMITER //
CREATE PROCEDURE SP_CHANGE(IN p_rid VARCHAR(64), IN p_sdiid VARCHAR(64), IN p_limit VARCHAR(32),
  OUT p_better INT, OUT p_worse INT, OUT p_keep INT)
BEGIN
  SELECT IFNULL(SUM(d.chg * d.dir >= d.lim), 0), IFNULL(SUM(d.chg * d.dir <= -d.lim), 0),
         IFNULL(SUM(d.chg * d.dir < d.lim AND d.chg * d.dir > -d.lim), 0)
    INTO p_better, p_worse, p_keep
    FROM (SELECT CASE WHEN T2.IISPositive = 1 THEN -1 ELSE 1 END AS dir,
                 CASE WHEN T1.SDIName LIKE '%满意度%' OR T1.SDIName LIKE '%万用户投诉比%' OR T1.SDIName LIKE '%万投比%'
                      THEN p_limit + 0
                      WHEN T1.SDIName LIKE '%\%%' THEN p_limit * 100
                      ELSE p_limit + 0 END AS lim,
                 CASE WHEN T1.SDIName LIKE '%\%%' OR T1.SDIName LIKE '%满意度%' OR T1.SDIName LIKE '%万用户投诉比%'
                        OR T1.SDIName LIKE '%万投比%' OR T1.LAST_SCORE + 0 = 0
                      THEN T1.IData - T1.LAST_SCORE
                      ELSE T1.IData / T1.LAST_SCORE - 1 END AS chg
            FROM TB_IN_SCORE T1 JOIN TB_Indicator T2 ON T1.SDIId = T2.Indicatorid
           WHERE T1.RID = p_rid AND T1.SDIId = p_sdiid AND T1.CITY_NO <> '全网' AND T2.IISPositive IN (0, 1)
             AND T1.IData REGEXP '^-?[0-9.]+$' AND T1.LAST_SCORE REGEXP '^-?[0-9.]+$') d;
END //
DELIMITER ;

-- =====================================================================================
-- Section: May report (MayReportAutoMerge; named SQL in QcData/Config/MayReport.config).
-- The feedback of a province report goes to TB_QREPORT_FeedbackCollect (data-access
-- section). An indicator judged by an interval (the five 区间 indicators of the May report)
-- has its standard written as 'low~high' in TB_IN_SCORE.SDIStandardScore.
-- =====================================================================================

-- Date of a round ('yyyy-MM-dd'), compared as text with the dates of the collection plan.
ALTER TABLE TB_REPORT
  ADD COLUMN ReportDate VARCHAR(32) NULL;

-- Sub-dimension groups of the business dimensions: SubDims lists the indicator-id prefixes of
-- a group, joined by '、'.
CREATE TABLE TB_SubDim_BusiDim (
  SBSubDimID   VARCHAR(64)  NOT NULL,
  SBSubDimName VARCHAR(200) NULL,
  SubDims      TEXT         NULL
) DEFAULT CHARSET=utf8mb4;

-- City indicator set: business and indicator name of a column of the business-volume workbook.
CREATE TABLE TB_CityIndSet (
  INDNAME  VARCHAR(200) NOT NULL,
  BUSIID   VARCHAR(64)  NULL,
  BUSINAME VARCHAR(200) NULL,
  DINAME   VARCHAR(200) NULL
) DEFAULT CHARSET=utf8mb4;

-- Scene scores of a province in a round (IsImportant 1 for an important scene).
CREATE TABLE APP_SCENE_SCORE (
  RID         VARCHAR(64)  NOT NULL,
  CITY_NO     VARCHAR(64)  NOT NULL,
  SceneID     VARCHAR(64)  NOT NULL,
  SceneName   VARCHAR(200) NULL,
  IsImportant INT          NULL,
  SCORE100    VARCHAR(32)  NULL,
  `RANK`      INT          NULL,
  LASTRANK    INT          NULL
) DEFAULT CHARSET=utf8mb4;

-- Indicators of a sub-dimension group per province (and '全网', summed over the provinces):
-- how many there are, how many rank past the short-board limit (ShortIndNum), how many fell
-- more than the worsening limit (WorseIndNum) and whether the group's mean rank is past the
-- overall limit (BackFlag; for '全网' the number of such provinces).
CREATE TABLE APP_BUSIDIM (
  RID          VARCHAR(64)  NOT NULL,
  CITY_NO      VARCHAR(64)  NOT NULL,
  SBSubDimID   VARCHAR(64)  NOT NULL,
  SBSubDimName VARCHAR(200) NULL,
  IndNum       INT          NULL,
  ShortIndNum  INT          NULL,
  WorseIndNum  INT          NULL,
  BackFlag     INT          NULL
) DEFAULT CHARSET=utf8mb4;

-- Feedback tables of a round: one row per province (CITY_NO) and item (a business, dimension,
-- sub-dimension group or scene; FTYPE names the table), with score, rank and the previous
-- period's (none in the '_Prov' variants), and for the groups and scenes the province's count
-- of problem items (RANKCOUNT).
CREATE TABLE APP_Feedback (
  RID          VARCHAR(64)  NOT NULL,
  CITY_NO      VARCHAR(64)  NOT NULL,
  FTYPE        VARCHAR(32)  NOT NULL,
  ITEMID       VARCHAR(64)  NULL,
  ITEMNAME     VARCHAR(200) NULL,
  SCORE100     VARCHAR(32)  NULL,
  LASTSCORE100 VARCHAR(32)  NULL,
  `RANK`       INT          NULL,
  LASTRANK     INT          NULL,
  RANKCHANGE   INT          NULL,
  ShortNum     INT          NULL,
  WorseNum     INT          NULL,
  RANKCOUNT    INT          NULL
) DEFAULT CHARSET=utf8mb4;

-- Indicators of a province (or '全网') in a round with their checks: not reaching the
-- standard (an interval for the 区间 indicators), ranked past the short-board limit, fallen
-- more than the worsening limit (the staff exam indicators are not ranked: NULL).
CREATE TABLE APP_NEI_IN_SCORE (
  RID         VARCHAR(64)  NOT NULL,
  CITY_NO     VARCHAR(64)  NOT NULL,
  SDimID      VARCHAR(64)  NULL,
  SDIId       VARCHAR(64)  NOT NULL,
  SDIName     VARCHAR(200) NULL,
  IData       VARCHAR(64)  NULL,
  LAST_SCORE  VARCHAR(64)  NULL,
  `RANK`      INT          NULL,
  LAST_RANK   INT          NULL,
  NotStandard INT          NULL,
  IsShort     INT          NULL,
  IsWorse     INT          NULL
) DEFAULT CHARSET=utf8mb4;

-- Major support events (重大保障) scores, columns in the order the report writes them: the
-- event's city, round, FLAG (0 item row, 1 the event city's own row), the scored city, item,
-- score and period.
CREATE TABLE APP_SUPPORT_SCORE (
  CITY_NO   VARCHAR(64)  NULL,
  RID       VARCHAR(64)  NOT NULL,
  FLAG      VARCHAR(8)   NULL,
  ITEMCITY  VARCHAR(200) NULL,
  ITEMNAME  VARCHAR(200) NULL,
  ITEMSCORE VARCHAR(64)  NULL,
  TOPICDATE VARCHAR(64)  NULL
) DEFAULT CHARSET=utf8mb4;

-- Collection progress per province sheet, columns in the order the report writes them: round,
-- province, business (R3), city, item code (ZB), item name, city value, period rate (ZBZQ) and
-- data month.
CREATE TABLE APP_Collect_Process (
  RID       VARCHAR(64)  NOT NULL,
  CITY_NO   VARCHAR(64)  NULL,
  R3        VARCHAR(16)  NULL,
  CITYID    VARCHAR(64)  NULL,
  ZB        VARCHAR(32)  NULL,
  ITEMNAME  VARCHAR(200) NULL,
  CITYSCORE VARCHAR(64)  NULL,
  ZBZQ      VARCHAR(64)  NULL,
  DATADATE  VARCHAR(16)  NULL
) DEFAULT CHARSET=utf8mb4;

-- Ability scores per city and sub-dimension, columns in the order the report builds them.
CREATE TABLE APP_ABILITY_SCORE (
  RID            VARCHAR(64)  NOT NULL,
  `RANK`         VARCHAR(32)  NULL,
  CITY_NO        VARCHAR(64)  NULL,
  SubDimName     VARCHAR(200) NULL,
  DimScore       VARCHAR(64)  NULL,
  DimScoreChange VARCHAR(64)  NULL,
  DimRankChange  VARCHAR(32)  NULL
) DEFAULT CHARSET=utf8mb4;

-- =====================================================================================
-- Section: bimonthly report (BimonthlyReport)
-- =====================================================================================

-- No tables or columns of its own: every named statement it runs is shared (Common.config), and its
-- inline SQL (TB_REPORT.LASTRID; the WHERE texts of IndRankBed and IndRankWorse on TB_IN_SCORE's
-- NOP_NUMBER, SDIWeights, IData, RID, CITY_NO, SDimID and RANK) reads columns of the sections above.
-- The radar charts' national average and best scores (AVGSCORE, MAXSCORE) are computed by
-- Select_DimScore_ByRid and Select_BusiScore_ByRid from TB_DIM_SCORE and TB_BUSI_SCORE.
