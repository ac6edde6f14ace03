-- Admin database of the Diogene server stand-in (stubs/Diogene), version 3: connections, companies
-- ("aree") and the procedures that SyriFen calls. @@SERVER@@ is set by layout.sh.
-- The passwords are stored encrypted with SyriFen's cript ()l}!hbp6S is Diogene3!).
CREATE DATABASE DIOGENE_ADM
GO
USE DIOGENE_ADM
GO
CREATE TABLE ADM_Config (
	IDRec smallint NOT NULL PRIMARY KEY,
	info1 nvarchar(255) NULL,
	info2 nvarchar(255) NULL,
	info3 nvarchar(255) NULL,
	info4 nvarchar(255) NULL,
	Audit datetime NULL
)
GO
CREATE TABLE ADM_Connections (
	IDConnect char(4) NOT NULL PRIMARY KEY,
	Descrizione nvarchar(60) NULL,
	SQLServer nvarchar(64) NULL,
	SQLDBName nvarchar(64) NULL,
	SQLUser nvarchar(64) NULL,
	SQLPassw nvarchar(64) NULL,
	Audit datetime NULL
)
GO
CREATE TABLE ADM_Aree (
	IDArea char(7) NOT NULL PRIMARY KEY,
	Descrizione nvarchar(60) NULL,
	IDConnect char(4) NULL,
	Audit datetime NULL
)
GO
CREATE PROCEDURE sp_S0030CONF @Parameter1 nvarchar(64), @Parameter2 nvarchar(64), @Parameter3 nvarchar(64) AS
	SELECT IDConnect FROM ADM_Connections WHERE SQLServer = @Parameter1 AND SQLUser = @Parameter2 AND SQLDBName = @Parameter3
GO
CREATE PROCEDURE sp_U0002CONF @Parameter1 nvarchar(64), @Parameter2 datetime, @Parameter3 char(4) AS
	UPDATE ADM_Connections SET SQLPassw = @Parameter1, Audit = @Parameter2 WHERE IDConnect = @Parameter3
GO
CREATE PROCEDURE sp_S0007CONT AS
	SELECT MAX(IDConnect) AS IDConnect FROM ADM_Connections
GO
CREATE PROCEDURE sp_A0006CONF @IDConnect char(4), @Descrizione nvarchar(60), @SQLServer nvarchar(64), @SQLDBName nvarchar(64), @SQLUser nvarchar(64), @SQLPassw nvarchar(64), @Audit datetime AS
	INSERT INTO ADM_Connections (IDConnect, Descrizione, SQLServer, SQLDBName, SQLUser, SQLPassw, Audit) VALUES (@IDConnect, @Descrizione, @SQLServer, @SQLDBName, @SQLUser, @SQLPassw, @Audit)
GO
CREATE PROCEDURE sp_S0031CONF @Parameter1 char(7) AS
	SELECT COUNT(*) FROM ADM_Aree WHERE IDArea = @Parameter1
GO
CREATE PROCEDURE sp_A0007CONF @IDArea char(7), @Descrizione nvarchar(60), @IDConnect char(4), @Audit datetime AS
	INSERT INTO ADM_Aree (IDArea, Descrizione, IDConnect, Audit) VALUES (@IDArea, @Descrizione, @IDConnect, @Audit)
GO
INSERT INTO ADM_Config (IDRec, info1, info2, info3, info4, Audit) VALUES (1, N'Diogene', N'3.0.0', N'', N'', GETDATE())
INSERT INTO ADM_Connections (IDConnect, Descrizione, SQLServer, SQLDBName, SQLUser, SQLPassw, Audit) VALUES ('0001', N'Connessione al database ZALMERO_00001', N'@@SERVER@@', N'ZALMERO_00001', N'sa', N')l}!hbp6S', GETDATE())
INSERT INTO ADM_Connections (IDConnect, Descrizione, SQLServer, SQLDBName, SQLUser, SQLPassw, Audit) VALUES ('0002', N'Connessione al database SAI_00002', N'@@SERVER@@', N'SAI_00002', N'sa', N')l}!hbp6S', GETDATE())
INSERT INTO ADM_Aree (IDArea, Descrizione, IDConnect, Audit) VALUES ('AA00001', N'ZALMERO SRL', '0001', GETDATE())
INSERT INTO ADM_Aree (IDArea, Descrizione, IDConnect, Audit) VALUES ('SA00002', N'SAI SPA', '0002', GETDATE())
GO
