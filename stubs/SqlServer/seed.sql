-- Seed of the stand-in for Microsoft SQL Server: the catalog of one emulated server.
-- Run through the stand-in's own statement handlers; other statements go to SQLite as translated,
-- and CREATE DATABASE (seed only) makes a database with master's built-in users, roles and schemas.

-- Permission names: type code, SQL Server 2000 action code, server scope.
INSERT INTO perm_types VALUES ('CONNECT SQL', 'COSQ', NULL, 1), ('VIEW SERVER STATE', 'VWSS', NULL, 1),
('ALTER ANY LOGIN', 'ALLG', NULL, 1), ('ALTER ANY DATABASE', 'ALDB', NULL, 1), ('CREATE ANY DATABASE', 'CRDB', NULL, 1),
('VIEW ANY DATABASE', 'VWDB', NULL, 1), ('VIEW ANY DEFINITION', 'VWAD', NULL, 1), ('ALTER TRACE', 'ALTR', NULL, 1),
('SHUTDOWN', 'SHDN', NULL, 1), ('CONTROL SERVER', 'CL', NULL, 1), ('ALTER SERVER STATE', 'ALSS', NULL, 1),
('ALTER SETTINGS', 'ALST', NULL, 1), ('AUTHENTICATE SERVER', 'AUTH', NULL, 1), ('EXTERNAL ACCESS ASSEMBLY', 'XA', NULL, 1),
('UNSAFE ASSEMBLY', 'XU', NULL, 1), ('ALTER ANY CONNECTION', 'ALCO', NULL, 1), ('ALTER ANY CREDENTIAL', 'ALCD', NULL, 1),
('ALTER ANY ENDPOINT', 'ALHE', NULL, 1), ('ALTER ANY LINKED SERVER', 'ALLS', NULL, 1), ('ALTER RESOURCES', 'ALRS', NULL, 1),
('ADMINISTER BULK OPERATIONS', 'ADBO', NULL, 1), ('ALTER ANY EVENT NOTIFICATION', 'ALES', NULL, 1),
('ALTER ANY SERVER AUDIT', 'ALAA', NULL, 1), ('ALTER ANY SERVER ROLE', 'ALSR', NULL, 1), ('CREATE SERVER ROLE', 'CRSR', NULL, 1),
('CREATE ENDPOINT', 'CRHE', NULL, 1), ('CREATE DDL EVENT NOTIFICATION', 'CRDE', NULL, 1),
('CONNECT', 'CO', NULL, 0), ('CREATE TABLE', 'CRTB', 198, 0), ('CREATE VIEW', 'CRVW', 207, 0),
('CREATE PROCEDURE', 'CRPR', 222, 0), ('CREATE FUNCTION', 'CRFN', 178, 0), ('CREATE DEFAULT', 'CRDF', 233, 0),
('CREATE RULE', 'CRRU', 236, 0), ('CREATE DATABASE', 'CRDB', 203, 0), ('BACKUP DATABASE', 'BADB', 228, 0),
('BACKUP LOG', 'BALO', 235, 0), ('SELECT', 'SL', 193, 0), ('INSERT', 'IN', 195, 0), ('DELETE', 'DL', 196, 0),
('UPDATE', 'UP', 197, 0), ('EXECUTE', 'EX', 224, 0), ('REFERENCES', 'RF', 26, 0), ('ALTER', 'AL', NULL, 0),
('CONTROL', 'CL', NULL, 0), ('VIEW DEFINITION', 'VW', NULL, 0), ('TAKE OWNERSHIP', 'TO', NULL, 0), ('SHOWPLAN', 'SPLN', NULL, 0),
('CREATE SCHEMA', 'CRSM', NULL, 0), ('CREATE ROLE', 'CRRL', NULL, 0), ('CREATE TYPE', 'CRTY', NULL, 0),
('ALTER ANY USER', 'ALUS', NULL, 0), ('ALTER ANY ROLE', 'ALRL', NULL, 0), ('ALTER ANY SCHEMA', 'ALSM', NULL, 0),
('VIEW DATABASE STATE', 'VWDS', NULL, 0), ('CHECKPOINT', 'CP', NULL, 0);

-- sa and the fixed server roles
INSERT INTO sys.server_principals VALUES ('sa', 1, 0x01, 'S', 'SQL_LOGIN', 0, 'master'),
('public', 2, 0x02, 'R', 'SERVER_ROLE', 0, NULL), ('sysadmin', 3, 0x03, 'R', 'SERVER_ROLE', 0, NULL),
('securityadmin', 4, 0x04, 'R', 'SERVER_ROLE', 0, NULL), ('serveradmin', 5, 0x05, 'R', 'SERVER_ROLE', 0, NULL),
('setupadmin', 6, 0x06, 'R', 'SERVER_ROLE', 0, NULL), ('processadmin', 7, 0x07, 'R', 'SERVER_ROLE', 0, NULL),
('diskadmin', 8, 0x08, 'R', 'SERVER_ROLE', 0, NULL), ('dbcreator', 9, 0x09, 'R', 'SERVER_ROLE', 0, NULL),
('bulkadmin', 10, 0x0A, 'R', 'SERVER_ROLE', 0, NULL);
INSERT INTO passwords VALUES (1, pwhash('StandIn-Sa-1'));
INSERT INTO sys.server_role_members VALUES (3, 1);
INSERT INTO sys.server_permissions VALUES (100, 'SERVER', 0, 0, 1, 1, 'COSQ', 'CONNECT SQL', 'G', 'GRANT');

-- master: the built-in users, roles and schemas that every database gets
CREATE DATABASE master;
USE master;
INSERT INTO sys.database_principals VALUES ('public', 0, 'R', 'DATABASE_ROLE', NULL, NULL, 1),
('dbo', 1, 'S', 'SQL_USER', 'dbo', 0x01, NULL), ('guest', 2, 'S', 'SQL_USER', 'guest', 0x00, NULL),
('INFORMATION_SCHEMA', 3, 'S', 'SQL_USER', NULL, NULL, NULL), ('sys', 4, 'S', 'SQL_USER', NULL, NULL, NULL),
('db_owner', 16384, 'R', 'DATABASE_ROLE', NULL, NULL, 1), ('db_accessadmin', 16385, 'R', 'DATABASE_ROLE', NULL, NULL, 1),
('db_securityadmin', 16386, 'R', 'DATABASE_ROLE', NULL, NULL, 1), ('db_ddladmin', 16387, 'R', 'DATABASE_ROLE', NULL, NULL, 1),
('db_backupoperator', 16389, 'R', 'DATABASE_ROLE', NULL, NULL, 1), ('db_datareader', 16390, 'R', 'DATABASE_ROLE', NULL, NULL, 1),
('db_datawriter', 16391, 'R', 'DATABASE_ROLE', NULL, NULL, 1), ('db_denydatareader', 16392, 'R', 'DATABASE_ROLE', NULL, NULL, 1),
('db_denydatawriter', 16393, 'R', 'DATABASE_ROLE', NULL, NULL, 1);
INSERT INTO sys.schemas VALUES ('dbo', 1, 1), ('guest', 2, 2), ('INFORMATION_SCHEMA', 3, 3), ('sys', 4, 4);
CREATE DATABASE Sales;
CREATE DATABASE Inventory;

-- logins
CREATE LOGIN [appuser] WITH PASSWORD = N'App-Pass-1', DEFAULT_DATABASE = [Sales];
EXEC sp_addsrvrolemember N'appuser', N'dbcreator';
EXEC sp_addsrvrolemember N'appuser', N'securityadmin';
GRANT VIEW SERVER STATE TO [appuser];
CREATE LOGIN [CORP\jdoe] FROM WINDOWS;
CREATE LOGIN [CORP\DBAs] FROM WINDOWS;
UPDATE sys.server_principals SET type = 'G', type_desc = 'WINDOWS_GROUP' WHERE name = 'CORP\DBAs';

-- Sales: tables with sizes in KB, appuser's user, roles and permissions
USE Sales;
-- On the 2000-era server Sales keeps an older compatibility level (70) than the server's.
UPDATE master.dbo.sysdatabases SET cmptlevel = 70 WHERE name = 'Sales' AND cmptlevel = 80;
INSERT INTO sys.schemas VALUES ('reporting', 5, 1);
INSERT INTO sys.objects VALUES ('Orders', 245575913, 1, 'U', 'USER_TABLE'), ('Customers', 277576027, 1, 'U', 'USER_TABLE'),
('Summary', 309576141, 5, 'U', 'USER_TABLE');
INSERT INTO spaceused VALUES (245575913, 1250, 120, 16, 16), (277576027, 430, 56, 8, 8), (309576141, 12, 8, 8, 0);
CREATE USER [appuser] FOR LOGIN [appuser];
EXEC sp_addrolemember N'db_datareader', N'appuser';
EXEC sp_addrolemember N'db_datawriter', N'appuser';
GRANT CREATE TABLE TO [appuser];
GRANT SELECT ON [dbo].[Orders] TO [appuser];
DENY DELETE ON [dbo].[Orders] TO [appuser];
ALTER AUTHORIZATION ON SCHEMA::[reporting] TO [appuser];

-- Inventory
USE Inventory;
INSERT INTO sys.objects VALUES ('Items', 245575913, 1, 'U', 'USER_TABLE');
INSERT INTO spaceused VALUES (245575913, 310, 24, 8, 8);
CREATE USER [appuser] FOR LOGIN [appuser];
EXEC sp_addrolemember N'db_datareader', N'appuser';
GRANT INSERT ON [dbo].[Items] TO [appuser];
