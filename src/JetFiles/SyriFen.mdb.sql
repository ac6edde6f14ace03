-- SyriFen.mdb, the settings file: a SQLite file read through the Jet stand-in (stubs/Jet, OleDb over SQLite).
-- Made by the build next to SyriFen.exe (sqlite3 SyriFen.mdb < SyriFen.mdb.sql) when it is not there.
-- Jet types as declared here: Long INT, Short SMALLINT, Byte TINYINT, Yes/No BIT, Text(n) TEXT(n), Memo MEMO,
-- Date/Time DATETIME. Text compares case-insensitively, as in Jet.
BEGIN;

CREATE TABLE SYS_Settings (
	IDRecord INT NOT NULL PRIMARY KEY,
	ServerPath TEXT(255) COLLATE NOCASE,
	UpdateScript TEXT(255) COLLATE NOCASE,
	CreateScript TEXT(255) COLLATE NOCASE,
	fOnLoadUpd BIT NOT NULL DEFAULT 0,
	IDVersion INT,
	SmtpSendLog BIT NOT NULL DEFAULT 0,
	SmtpServer TEXT(64) COLLATE NOCASE,
	SmtpPort SMALLINT,
	SmtpSSL BIT NOT NULL DEFAULT 0,
	SmtpAuthentication BIT NOT NULL DEFAULT 0,
	SmtpUser TEXT(64) COLLATE NOCASE,
	SmtpPassword TEXT(64) COLLATE NOCASE,
	SmtpFrom TEXT(255) COLLATE NOCASE,
	SmtpDisplayName TEXT(255) COLLATE NOCASE,
	SmtpTo MEMO COLLATE NOCASE,
	defOutPath TEXT(255) COLLATE NOCASE,
	defiAnno TEXT(4) COLLATE NOCASE,
	defeAnno TEXT(4) COLLATE NOCASE
);

CREATE TABLE SYS_Defaults (
	IDRecord INT NOT NULL PRIMARY KEY,
	defOutPath TEXT(255) COLLATE NOCASE,
	defInPath TEXT(255) COLLATE NOCASE,
	defiAnno TEXT(4) COLLATE NOCASE,
	defeAnno TEXT(4) COLLATE NOCASE,
	defAddDateTime BIT NOT NULL DEFAULT 0
);

CREATE TABLE SYS_Backup (
	IDRecord SMALLINT NOT NULL PRIMARY KEY,
	fShrink BIT NOT NULL DEFAULT 0,
	tNaming TINYINT,
	BackPath TEXT(255) COLLATE NOCASE,
	CopyPath TEXT(255) COLLATE NOCASE,
	fZIP BIT NOT NULL DEFAULT 0,
	fDelAfter BIT NOT NULL DEFAULT 0
);

CREATE TABLE SYS_Databases (
	SQLServer TEXT(64) NOT NULL COLLATE NOCASE,
	SQLDBName TEXT(64) NOT NULL COLLATE NOCASE,
	SQLUser TEXT(64) COLLATE NOCASE,
	SQLPassw TEXT(64) COLLATE NOCASE,
	IDAzienda TEXT(7) COLLATE NOCASE,
	RagSoc TEXT(60) COLLATE NOCASE,
	fAuto BIT NOT NULL DEFAULT 0,
	fDelete BIT NOT NULL DEFAULT 0,
	fSelect BIT NOT NULL DEFAULT 0,
	PRIMARY KEY (SQLServer, SQLDBName)
);

-- The saved queries, in Jet SQL, run by the stand-in for CommandType.StoredProcedure.
CREATE TABLE MSysQueries (
	Name TEXT(64) NOT NULL COLLATE NOCASE PRIMARY KEY,
	SQL MEMO NOT NULL
);

INSERT INTO MSysQueries (Name, SQL) VALUES ('sp_S0001DATA',
'SELECT DISTINCT SYS_Databases.SQLServer FROM SYS_Databases ORDER BY SYS_Databases.SQLServer;');

INSERT INTO MSysQueries (Name, SQL) VALUES ('sp_S0002DATA',
'PARAMETERS Parameter1 Text ( 255 ); SELECT SYS_Databases.SQLUser, SYS_Databases.SQLPassw FROM SYS_Databases WHERE (((SYS_Databases.SQLServer)=[Parameter1]));');

INSERT INTO MSysQueries (Name, SQL) VALUES ('sp_S0003DATA',
'SELECT SYS_Databases.SQLServer, SYS_Databases.SQLDBName FROM SYS_Databases WHERE (((SYS_Databases.fSelect)=True)) ORDER BY SYS_Databases.SQLServer, SYS_Databases.SQLDBName;');

INSERT INTO MSysQueries (Name, SQL) VALUES ('sp_S0004COMB',
'SELECT SYS_Databases.IDAzienda, SYS_Databases.RagSoc AS RagioneSoc FROM SYS_Databases WHERE (((SYS_Databases.IDAzienda) Is Not Null)) ORDER BY SYS_Databases.RagSoc;');

INSERT INTO MSysQueries (Name, SQL) VALUES ('sp_S0005DATA',
'PARAMETERS Parameter1 Text ( 255 ); SELECT SYS_Databases.SQLServer, SYS_Databases.SQLDBName, SYS_Databases.SQLUser, SYS_Databases.SQLPassw, SYS_Databases.RagSoc FROM SYS_Databases WHERE (((SYS_Databases.IDAzienda)=[Parameter1]));');

COMMIT;
