#!/usr/bin/env bash
# Starts MariaDB on this machine (127.0.0.1:3306), creates the database and the user that the
# App.config connection string names, and loads RALRAVIADataAccess/QcData/schema.sql.
set -euo pipefail
cd "$(dirname "$0")"
if ! mysqladmin ping --silent 2>/dev/null; then
  mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld 2>/dev/null || true
  (service mariadb start || service mysql start) >/dev/null 2>&1 || (mysqld_safe --bind-address=127.0.0.1 >/dev/null 2>&1 &)
  for i in $(seq 1 30); do mysqladmin ping --silent 2>/dev/null && break; sleep 1; done
fi
mysql -uroot <<'SQL'
DROP DATABASE IF EXISTS ralravia;
CREATE DATABASE ralravia CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'ralravia'@'localhost' IDENTIFIED BY 'ralravia';
CREATE USER IF NOT EXISTS 'ralravia'@'127.0.0.1' IDENTIFIED BY 'ralravia';
GRANT ALL ON ralravia.* TO 'ralravia'@'localhost';
GRANT ALL ON ralravia.* TO 'ralravia'@'127.0.0.1';
FLUSH PRIVILEGES;
-- For MySql.Data 6.9: it fails to connect while SHOW COLLATION lists collations without an id
-- (MariaDB 10.10+), and it cannot read text sent as utf8mb3, so 'utf8' (CharSet=utf8 in the
-- connection string) is made to mean utf8mb4 by leaving UTF8_IS_UTF8MB3 out.
SET GLOBAL old_mode = 'NO_NULL_COLLATION_IDS';
SQL
if [ -f RALRAVIADataAccess/QcData/schema.sql ]; then
  mysql -uroot ralravia < RALRAVIADataAccess/QcData/schema.sql
fi
