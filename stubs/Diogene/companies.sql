-- The two sample companies of the Diogene server stand-in (stubs/Diogene): their databases, made
-- with create.sql, then their data over several accounting years.
USE ZALMERO_00001
GO
INSERT INTO TBL_AnagAzienda (IDAzienda, RagioneSoc) VALUES ('AA00001', N'ZALMERO SRL')
INSERT INTO SYS_Versione (Versione) VALUES ('3.0.0')
INSERT INTO CNT_PNotaHD (IDAzienda, AnnoComp, NumProg, DataReg, Descrizione, Importo) VALUES ('AA00001', 2022, 1, '2022-03-01', N'Fattura 1', 100.50)
INSERT INTO CNT_PNotaHD (IDAzienda, AnnoComp, NumProg, DataReg, Descrizione, Importo) VALUES ('AA00001', 2022, 2, '2022-06-01', N'Fattura 2', 200)
INSERT INTO CNT_PNotaHD (IDAzienda, AnnoComp, NumProg, DataReg, Descrizione, Importo) VALUES ('AA00001', 2023, 1, '2023-02-10', N'Fattura 3', 300)
INSERT INTO CNT_PNotaHD (IDAzienda, AnnoComp, NumProg, DataReg, Descrizione, Importo) VALUES ('AA00001', 2023, 2, '2023-05-20', N'Fattura 4', 400)
INSERT INTO CNT_PNotaHD (IDAzienda, AnnoComp, NumProg, DataReg, Descrizione, Importo) VALUES ('AA00001', 2023, 3, '2023-09-30', N'Fattura 5', 500)
INSERT INTO CNT_PNotaHD (IDAzienda, AnnoComp, NumProg, DataReg, Descrizione, Importo) VALUES ('AA00001', 2024, 1, '2024-01-15', N'Fattura 6', 600)
INSERT INTO CNT_PNotaHD (IDAzienda, AnnoComp, NumProg, DataReg, Descrizione, Importo) VALUES ('AA00001', 2025, 1, '2025-04-01', N'Fattura 7', 700)
GO
USE SAI_00002
GO
INSERT INTO TBL_AnagAzienda (IDAzienda, RagioneSoc) VALUES ('SA00002', N'SAI SPA')
INSERT INTO SYS_Versione (Versione) VALUES ('3.0.0')
INSERT INTO CNT_PNotaHD (IDAzienda, AnnoComp, NumProg, DataReg, Descrizione, Importo) VALUES ('SA00002', 2023, 1, '2023-03-01', N'Incasso 1', 1000)
INSERT INTO CNT_PNotaHD (IDAzienda, AnnoComp, NumProg, DataReg, Descrizione, Importo) VALUES ('SA00002', 2024, 1, '2024-03-01', N'Incasso 2', 2000)
GO
