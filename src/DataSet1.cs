/*
 * A typed DataSet holding one company table with two string columns, plus an adapter that fills a
 * table by running the saved query sp_S0004COMB over OLE DB. The adapter's connection starts
 * without a connection string, so one must be set through Connection before Fill, which opens and
 * closes it.
 */
using System.Data;
using System.Data.OleDb;

namespace SyriFen
{
    /// <summary>
    /// DataSet dell'elenco aziende (query sp_S0004COMB di SyriFen.mdb)
    /// </summary>
    public class DataSet1 : DataSet
    {
        private DataTable m_sp_S0004COMB = new DataTable("sp_S0004COMB");

        public DataSet1()
        {
            DataSetName = "DataSet1";
            m_sp_S0004COMB.Columns.Add("IDAzienda", typeof(string));
            m_sp_S0004COMB.Columns.Add("RagioneSoc", typeof(string));
            Tables.Add(m_sp_S0004COMB);
        }

        public DataTable sp_S0004COMB { get { return m_sp_S0004COMB; } }
    }
}

namespace SyriFen.DataSet1TableAdapters
{
    /// <summary>
    /// Riempie la tabella sp_S0004COMB eseguendo l'omonima query salvata
    /// </summary>
    public class sp_S0004COMBTableAdapter
    {
        private OleDbConnection m_connection = new OleDbConnection();

        public OleDbConnection Connection { get { return m_connection; } }

        public bool ClearBeforeFill { get; set; }

        public int Fill(DataTable dataTable)
        {
            // ClearBeforeFill starts false, so by default a second Fill appends the same rows
            // again.
            if (ClearBeforeFill) dataTable.Clear();

            OleDbCommand cmd = new OleDbCommand();
            cmd.Connection = m_connection;
            cmd.CommandText = "sp_S0004COMB";
            cmd.CommandType = CommandType.StoredProcedure;

            int iCount = 0;
            m_connection.Open();
            try
            {
                OleDbDataReader rs = cmd.ExecuteReader();
                while (rs.Read())
                {
                    // Values are added by position, in the column order IDAzienda, RagioneSoc that
                    // DataSet1 gives sp_S0004COMB.
                    dataTable.Rows.Add(rs["IDAzienda"], rs["RagioneSoc"]);
                    iCount++;
                }
                rs.Close();
            }
            finally
            {
                cmd.Dispose();
                m_connection.Close();
            }
            // This counts the rows added by this call, not the rows in the table.
            return iCount;
        }
    }
}
