/*
 * Runs globalShare against a live Firebird database. The first test points an empty shared
 * connection at an unreachable host and expects a failed open to clear the field; it then restores
 * localhost and checks that the same connection is reused and can be opened twice. The other two
 * tests add rows with id_meniu 900 to meniuri_detalii to check GetNextValue and
 * CitesteDetaliiMeniu, and delete those rows in finally.
 */
using System;
using System.Data;
using BaseLine_Mobile.Classes;
using Xunit;

namespace PubLine.Tests
{
    public class GlobalShareTests
    {
        [Fact]
        public void SharedConnectionIsRebuiltAfterFailedOpen()
        {
            // Starting with no connection makes GetDataConnection build one for the unreachable
            // host.
            globalShare.fbConn = null;
            try
            {
                // nothing listens on this loopback address
                Settings.ServerName = "127.0.0.2";
                var nuRaspunde = globalShare.GetDataConnection();
                Assert.ThrowsAny<Exception>(() => globalShare.OpenConnection(nuRaspunde));
                // After the failed open the shared field must be null, so the next call builds a
                // connection with the restored host.
                Assert.Null(globalShare.fbConn);
            }
            finally
            {
                Settings.ServerName = "localhost";
            }
            var conn = globalShare.GetDataConnection();
            Assert.Same(conn, globalShare.GetDataConnection());
            globalShare.OpenConnection(conn);
            // A second open on a connection that is already open must not throw.
            globalShare.OpenConnection(conn);
            Assert.Equal(ConnectionState.Open, conn.State);
            globalShare.CloseConnection(conn);
            Assert.Equal(ConnectionState.Closed, conn.State);
        }

        [Fact]
        public void GetNextValueCountsMatchingRowsAndKeepsAnOpenConnection()
        {
            // One above the current largest id, so the inserted row is the new maximum.
            int urmator = Convert.ToInt32(Db.Query("SELECT MAX(id) FROM meniuri_detalii").Rows[0][0]) + 1;
            Db.Exec("INSERT INTO meniuri_detalii (id, id_meniu) VALUES (@p0, 900)", urmator);
            try
            {
                // With urmator the largest id, the next value is urmator + 1.
                Assert.Equal(urmator + 1, globalShare.GetNextValue("id", "meniuri_detalii"));
                Assert.Equal(2, globalShare.GetNextValue("id_meniu", "meniuri_detalii", "id_meniu < 900", null));
                // When no row matches the filter, the result is 1.
                Assert.Equal(1, globalShare.GetNextValue("id", "meniuri_detalii", "id_meniu = -1", null));
                // Called on a closed connection, GetNextValue leaves it closed; opened beforehand,
                // it leaves it open.
                Assert.Equal(ConnectionState.Closed, globalShare.GetDataConnection().State);

                globalShare.OpenConnection(globalShare.GetDataConnection());
                // Expected one above the inserted id_meniu 900.
                Assert.Equal(901, globalShare.GetNextValue("id_meniu", "meniuri_detalii"));
                Assert.Equal(ConnectionState.Open, globalShare.GetDataConnection().State);
                globalShare.CloseConnection(globalShare.GetDataConnection());
            }
            finally
            {
                Db.Exec("DELETE FROM meniuri_detalii WHERE id_meniu = 900");
            }
        }

        [Fact]
        public void MenuLinesCarryTheirArticleOrEmptyValues()
        {
            Db.Exec("INSERT INTO meniuri_detalii VALUES (901, 900, '10', '1', 2, 'Apa test', 'Bar')");
            Db.Exec("INSERT INTO meniuri_detalii VALUES (902, 900, 'lipsa', '1', 1, 'Fara articol', 'Bar')");
            try
            {
                DataTable linii = globalShare.CitesteDetaliiMeniu("900");
                Assert.Equal(2, linii.Rows.Count);
                DataRow cuArticol = linii.Select("id = 901")[0];
                Assert.Equal("Apa test", cuArticol["denumire_articol"]);
                Assert.Equal("1", cuArticol["cod_tip"].ToString());
                Assert.Equal("Marfa", cuArticol["denumire_tip"]);
                Assert.Equal("707", cuArticol["cont_ven"]);
                Assert.Equal("buc", cuArticol["um"]);
                Assert.Equal(19m, cuArticol["tva"]);
                Assert.Equal(5.95m, cuArticol["pret_tva"]);
                DataRow faraArticol = linii.Select("id = 902")[0];
                // A line without an article gets empty strings and a zero price rather than
                // DBNull.
                Assert.Equal("", faraArticol["um"]);
                Assert.Equal("", faraArticol["cod_tip"]);
                Assert.Equal(0m, faraArticol["pret"]);
            }
            finally
            {
                Db.Exec("DELETE FROM meniuri_detalii WHERE id_meniu = 900");
            }
        }
    }
}
