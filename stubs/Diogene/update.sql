-- Sample "update script" of the Diogene server stand-in (stubs/Diogene): brings a company database
-- to the next version. T-SQL for the SQL Server stand-in (stubs/SqlServer).
INSERT INTO SYS_Versione (Versione) VALUES ('3.0.1')
GO
