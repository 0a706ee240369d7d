-- WebAdmin schema in MariaDB's SQL, which stands in for SQL Server. Loading it again changes nothing.
CREATE DATABASE IF NOT EXISTS WebAdmin;
USE WebAdmin;
CREATE TABLE IF NOT EXISTS tbl_SSOLogOutUrl (sSSOLink VARCHAR(2000) NOT NULL);
CREATE OR REPLACE PROCEDURE stp_GetSSOLogOutUrl() SELECT sSSOLink FROM tbl_SSOLogOutUrl;
CREATE USER IF NOT EXISTS 'webadmin'@'localhost' IDENTIFIED BY 'WebAdmin1';
GRANT SELECT, EXECUTE ON WebAdmin.* TO 'webadmin'@'localhost';
