-- Schema of the report service's MySQL database (MariaDB 10.11, utf8mb4), loaded by ./db.sh into a
-- freshly created database. Table names are case-sensitive on this server: they are spelled as the
-- SQL in 003_RALRAVIAService names them.
--
-- Organised in sections, one per issue. A later section adds its own tables with CREATE TABLE and
-- the columns its named SQL needs on an existing table with ALTER TABLE ... ADD COLUMN; it does not
-- edit an earlier section. Scores and data values are text (the SQL compares them with '' and tests
-- them with REGEXP, and MySQL turns them into numbers in arithmetic); ranks, counts, flags and
-- statuses are signed integers (the SQL subtracts ranks from each other).

-- =====================================================================================
-- Section: data access (the tables and columns that the inline SQL in 003 names)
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
-- QuarterReportFeedback_NPOI reads them (SELECT *, by column name).
CREATE TABLE TB_QREPORT_FeedbackCollect (
  QId                 VARCHAR(64) NOT NULL,
  RID                 VARCHAR(64) NULL,
  CITY_NO             VARCHAR(64) NOT NULL,
  ShortboardIndNum    INT         NULL,
  ShortboardIndNames  TEXT        NULL,
  ShortboardDimNum    INT         NULL,
  ShortboardDimNames  TEXT        NULL,
  ShortboardBusiNum   INT         NULL,
  ShortboardBusiNames TEXT        NULL,
  WorserDimNum        INT         NULL,
  WorserDimNames      TEXT        NULL,
  WorserBusiNum       INT         NULL,
  WorserBusiNames     TEXT        NULL
) DEFAULT CHARSET=utf8mb4;

-- =====================================================================================
-- Section: quarterly report (QuarterReport, issue 9)
-- =====================================================================================

-- Indicator figures of a quarter report (QId) per round and province ('全网' for the whole
-- network), one row per indicator, with the display flags (IF_*: 1 = the report writes that
-- clause) set for the report. Read by Select_QR_Rid_Chn; the front end (here the start program)
-- puts a province's rows into HttpRuntime.Cache before the export. RANK/LAST_RANK 0: not ranked.
CREATE TABLE TB_QREPORT_IND (
  QId                      VARCHAR(64)  NOT NULL,
  RID                      VARCHAR(64)  NOT NULL,
  CITY_NO                  VARCHAR(64)  NOT NULL,
  SDimID                   VARCHAR(64)  NOT NULL,
  DimName                  VARCHAR(200) NULL,
  SDimSortCode             INT          NOT NULL DEFAULT 0,
  SDIId                    VARCHAR(64)  NOT NULL,
  SDIName                  VARCHAR(200) NULL,
  SDISortCode              INT          NOT NULL DEFAULT 0,
  IData                    VARCHAR(64)  NULL,
  IDataLT                  VARCHAR(64)  NULL,
  IDataDX                  VARCHAR(64)  NULL,
  LAST_SCORE               VARCHAR(64)  NULL,
  PRE_LAST_SCORE           VARCHAR(64)  NULL,
  PRE_PRE_LAST_SCORE       VARCHAR(64)  NULL,
  LASTYEAR_SCORE           VARCHAR(64)  NULL,
  PRE_LASTYEAR_SCORE       VARCHAR(64)  NULL,
  AVG_SCORE                VARCHAR(64)  NULL,
  BEST_SCORE               VARCHAR(64)  NULL,
  WORST_SCORE              VARCHAR(64)  NULL,
  LAST_AVG_SCORE           VARCHAR(64)  NULL,
  LAST_BEST_SCORE          VARCHAR(64)  NULL,
  LAST_WORST_SCORE         VARCHAR(64)  NULL,
  `RANK`                   INT          NOT NULL DEFAULT 0,
  LAST_RANK                INT          NOT NULL DEFAULT 0,
  PRO_NUM                  INT          NULL,
  LAST_PRO_NUM             INT          NULL,
  STANDARD_SCORE           VARCHAR(64)  NULL,
  CHALLENGE_SCORE          VARCHAR(64)  NULL,
  CHANGE_LIMIT             VARCHAR(32)  NULL,
  IF_UPDATE                INT          NOT NULL DEFAULT 1,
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
-- beyond it).
ALTER TABLE TB_IN_SCORE ADD COLUMN IF NOT EXISTS SDIChallengeScore VARCHAR(64) NULL;

-- Indicator attributes of the report's appendix: isRatio 1 = a ratio (change in points), scene,
-- definition and data source.
ALTER TABLE TB_Indicator ADD COLUMN IF NOT EXISTS isRatio INT NULL;
ALTER TABLE TB_Indicator ADD COLUMN IF NOT EXISTS IScene VARCHAR(200) NULL;
ALTER TABLE TB_Indicator ADD COLUMN IF NOT EXISTS Indicator_definition TEXT NULL;
ALTER TABLE TB_Indicator ADD COLUMN IF NOT EXISTS dataOrigin VARCHAR(200) NULL;

-- Display order of the dimensions.
ALTER TABLE TB_Dimension ADD COLUMN IF NOT EXISTS ID INT NULL;

-- How many provinces improved, worsened or stayed level on an indicator of a round against the
-- previous value (the whole-network report's summary per indicator). The change is judged as
-- QuarterReport.CHANGE_DIS judges it: names with 满意度/万用户投诉比/万投比 by the difference
-- against the limit, names with % by the difference against the limit in points (limit * 100),
-- others by the relative change (the difference when the previous value is 0); IISPositive 1
-- means lower is better. Provinces without both values, or whose indicator has no direction, are
-- not counted.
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
