-- SyriFen.cat, the export catalog: a SQLite file read through the Jet stand-in (stubs/Jet, OleDb over SQLite).
-- Made by the build next to SyriFen.exe (sqlite3 SyriFen.cat < SyriFen.cat.sql) when it is not there.
-- CAT_TableList is empty: its rows are the product's catalog.
BEGIN;

CREATE TABLE CAT_TableList (
	TbName TEXT(18) NOT NULL COLLATE NOCASE PRIMARY KEY,
	szQuery TEXT(255) COLLATE NOCASE,
	fTriggerDisable BIT NOT NULL DEFAULT 0
);

COMMIT;
