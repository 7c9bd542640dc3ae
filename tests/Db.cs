using System.Data;
using System.Linq;
using BaseLine_Mobile.Classes;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

// The tests share globalShare's one connection and the rows of one database: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PubLine.Tests
{
    /// <summary>
    /// Runs SQL for the tests on the shared connection, values as parameters @p0, @p1, ...
    /// </summary>
    static class Db
    {
        private static FbCommand Command(string sql, object[] valori)
        {
            FbCommand cmd = new FbCommand(sql, globalShare.GetDataConnection());
            for (int i = 0; i < valori.Length; i++)
            {
                cmd.Parameters.AddWithValue("@p" + i, valori[i]);
            }
            globalShare.OpenConnection(cmd.Connection);
            return cmd;
        }

        public static DataTable Query(string sql, params object[] valori)
        {
            DataTable rezultat = new DataTable();
            using (FbCommand cmd = Command(sql, valori))
            {
                rezultat.Load(cmd.ExecuteReader());
                globalShare.CloseConnection(cmd.Connection);
            }
            return rezultat;
        }

        public static void Exec(string sql, params object[] valori)
        {
            using (FbCommand cmd = Command(sql, valori))
            {
                cmd.ExecuteNonQuery();
                globalShare.CloseConnection(cmd.Connection);
            }
        }

        /// <summary>
        /// Puts the rows of tabela back as they were, after a test that changed them.
        /// </summary>
        public static void Restore(string tabela, DataTable salvat)
        {
            Exec("DELETE FROM " + tabela);
            string parametri = string.Join(",", Enumerable.Range(0, salvat.Columns.Count).Select(i => "@p" + i));
            foreach (DataRow rand in salvat.Rows)
            {
                Exec("INSERT INTO " + tabela + " VALUES (" + parametri + ")", rand.ItemArray);
            }
        }
    }
}
