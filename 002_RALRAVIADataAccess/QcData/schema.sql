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
