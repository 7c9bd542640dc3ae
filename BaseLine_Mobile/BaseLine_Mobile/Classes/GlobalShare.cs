/*
 * Keeps one shared Firebird connection and the current user for the whole app, with helpers that
 * use them. GetDataConnection builds the connection lazily and caches it. OpenConnection and
 * CloseConnection change a connection's state only when needed. When the shared connection fails
 * to open, it is dropped so a later call rebuilds it. GetNextValue and CitesteDetaliiMeniu run
 * their queries through that cached connection.
 */
using System;
using System.Windows.Forms;
using System.Data;
using FirebirdSql;
using FirebirdSql.Data.FirebirdClient;
using System.Data.Common;

namespace BaseLine_Mobile.Classes
{
    public static class globalShare
    {
        public static string messageBoxTitle = "PubLine";
        public static string ProductName;
        public static FbConnection fbConn;

        static globalShare()
        {
            // Runs once, on first use of the class, so CurrentUser starts as a Custom user; only
            // code in the same assembly can replace it.
            CurrentUser = new BaseLine.Classes.User(BaseLine.Classes.TipUser.Custom);
        }

        public static FbConnection GetDataConnection()
        {
            if (fbConn == null)
            {
                // The server comes from Settings.ServerName at first use; later changes to it have
                // no effect until fbConn is cleared.
                string connString = "Data Source=" + Settings.ServerName +
                    ";Initial Catalog=publine_mobile;user id=appuser;password=PASSWORD_PLACEHOLDER;server type=0;Dialect=3;Port=3050;Pooling=True";
               
                // The connection is only constructed here, not opened; callers must go through
                // OpenConnection.
                fbConn = new FbConnection(connString);
            }
            return fbConn;
        }

        public static void OpenConnection(DbConnection conn)
        {
            if (conn == null)
                return;
            if (conn.State == ConnectionState.Closed)
            {
                try
                {
                    conn.Open();
                }
                catch (Exception e)
                {
                    // Clearing the cache makes the next GetDataConnection create a new connection
                    // instead of reusing the one that failed; the exception still reaches the
                    // caller.
                    if (conn == fbConn)
                        fbConn = null;
                    throw e;
                }
            }
        }

        public static void CloseConnection(DbConnection conn)
        {
            if (conn == null)
                return;
            // Connections in any state other than Open are left untouched.
            if (conn.State == ConnectionState.Open)
            {
                conn.Close();
            }
        }

        public static int GetNextValue(string camp, string tabela)
        {
            return GetNextValue(camp, tabela, "", null);
        }
        public static int GetNextValue(string camp, string tabela, FbTransaction fbTrans)
        {
            return GetNextValue(camp, tabela, "", fbTrans);
        }

        /// <summary>
        /// The open state is checked before OpenConnection, so a connection the caller already
        /// opened stays open afterwards. Example: closed gives needClosing true, so it is opened,
        /// run and closed again; open gives false, so it stays open.
        /// </summary>
        public static int GetNextValue(string camp, string tabela, string conditie, FbTransaction fbTrans)
        {
            FbCommand cmd = new FbCommand("GetNextValue", GetDataConnection(), fbTrans);
            bool needClosing = false;
            if (cmd.Connection.State != ConnectionState.Open)
            {
                needClosing = true;
            }
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add("@cod", FbDbType.VarChar);
            cmd.Parameters.Add("@tabela", FbDbType.VarChar);
            cmd.Parameters.Add("@conditie", FbDbType.VarChar);
            cmd.Parameters["@cod"].Value = camp;
            cmd.Parameters["@tabela"].Value = tabela;
            cmd.Parameters["@conditie"].Value = conditie;

            OpenConnection(cmd.Connection);
            object res = cmd.ExecuteScalar();
            // The scalar is converted through its string form, so a null, non-numeric or
            // out-of-range result throws here.
            int result = int.Parse(res.ToString());
            if (needClosing)
            {
                CloseConnection(cmd.Connection);
            }
            return result;
        }

        public static BaseLine.Classes.User CurrentUser { get; internal set; }

        public static DataTable CitesteDetaliiMeniu(string idMeniu)
        {
            DataTable dt = new DataTable();
            FbCommand fbCmd = new FbCommand("", GetDataConnection());
            OpenConnection(fbCmd.Connection);

                    // The LEFT JOIN keeps menu lines with no matching article, and coalesce turns
                    // that article's fields into '' or 0.
                    fbCmd.CommandText = @"select md.id, md.id_meniu, md.cod_articol, md.cod_gestiune, md.cantitate, md.denumire_articol, md.denumire_gestiune, coalesce(a.tip,'') as cod_tip, coalesce(a.den_tip,'') as denumire_tip, coalesce(a.cont_ven,'') as cont_ven, coalesce(a.cont_che,'') as cont_che, coalesce(a.um,'') as um, coalesce(a.tva,0) as tva, coalesce(a.pret,0) as pret, coalesce(a.pret_tva,0) as pret_tva from meniuri_detalii md LEFT JOIN articole a ON a.cod=md.cod_articol WHERE md.id_meniu=@id_meniu";
                    // The string id is bound to a BigInt parameter.
                    fbCmd.Parameters.Add("@id_meniu", FbDbType.BigInt).Value=idMeniu;
                    dt.Load(fbCmd.ExecuteReader());


            // The connection is closed here even if it was already open before this call.
            CloseConnection(fbCmd.Connection);
            return dt;
        }
    }
}
