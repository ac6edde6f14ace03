-- Sample "create script" of the Diogene server stand-in (stubs/Diogene): the tables of a company
-- database, as SyriFen reads them. T-SQL for the SQL Server stand-in (stubs/SqlServer).
CREATE TABLE TBL_AnagAzienda (
	IDAzienda char(7) NOT NULL PRIMARY KEY,
	RagioneSoc nvarchar(60) NULL
)
GO
CREATE TABLE CNT_PNotaHD (
	IDrec int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	IDAzienda char(7) NOT NULL,
	AnnoComp smallint NOT NULL,
	NumProg int NOT NULL,
	DataReg datetime NULL,
	Descrizione nvarchar(60) NULL,
	Importo money NULL
)
GO
CREATE TABLE SYS_Versione (
	IDrec int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	Versione varchar(20) NOT NULL
)
GO
