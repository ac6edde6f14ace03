-- EosCfg.mdt, the configuration file of a version-2 Diogene server: a SQLite file read through the Jet
-- stand-in (stubs/Jet, OleDb over SQLite). Schema only: sqlite3 EosCfg.mdt < EosCfg.mdt.sql, rows added after.
-- SRV_Aziende as src/AppData/SRV_Aziende.cs reads it, SRV_DBMS as src/AppData/DbmsConfig.cs;
-- a company's accounting database is the SRV_DBMS row whose IDDBMS = SRV_Aziende.DBCoGe.
BEGIN;

CREATE TABLE SRV_Aziende (
	IDAzienda TEXT(7) NOT NULL COLLATE NOCASE PRIMARY KEY,
	RagSoc TEXT(50) COLLATE NOCASE,
	DBGeVe TEXT(4) COLLATE NOCASE,
	IDCoGe TEXT(7) COLLATE NOCASE,
	DBCoGe TEXT(4) COLLATE NOCASE,
	TpSincro SMALLINT,
	Audit DATETIME
);

CREATE TABLE SRV_DBMS (
	IDDBMS TEXT(4) NOT NULL COLLATE NOCASE PRIMARY KEY,
	TipoGest SMALLINT,
	Descrizione TEXT(60) COLLATE NOCASE,
	TipoDB SMALLINT,
	PathDB TEXT(255) COLLATE NOCASE,
	SQLServer TEXT(30) COLLATE NOCASE,
	SQLUser TEXT(30) COLLATE NOCASE,
	SQLPassw TEXT(30) COLLATE NOCASE,
	SQLDBName TEXT(30) COLLATE NOCASE,
	Audit DATETIME
);

COMMIT;
