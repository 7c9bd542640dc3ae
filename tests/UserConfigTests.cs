/*
 * xUnit makes a new instance for each test, so the constructor inserts waiters 901 and 902 before
 * every test and Dispose deletes them after it. The tests cover sign-in by password or badge code,
 * loading a waiter by code, reloading the rights of globalShare.CurrentUser, and Config.LoadConfig
 * reading the config table, which is restored from a saved copy. Drepturi puts the twelve rights
 * in column order so they can be compared with drepturi901.
 */
using System;
using System.Data;
using BaseLine.Classes;
using BaseLine_Mobile.Classes;
using Xunit;

namespace PubLine.Tests
{
    public class UserConfigTests : IDisposable
    {
        // the twelve rights of waiter 901, in the order of the columns below
        private static readonly bool[] drepturi901 = { true, false, true, true, false, true, false, false, true, false, true, true };

        public UserConfigTests()
        {
            const string insert = "INSERT INTO ospatari (cod, nume, tip, parola, cod_bare, start_restaurant, end_restaurant, end_program, acces_mese, vinde_articol, anuleaza_articol, anuleaza_comanda, discount_adaos, bon_fiscal, bon_fiscal2, genereaza_factura, istoric_full) VALUES (@p0, @p1, @p2, @p3, @p4, 1, 0, 1, 1, 0, 1, 0, 0, 1, 0, 1, 1)";
            // Tip 1 is expected back as TipUser.SefSala.
            Db.Exec(insert, 901, "Test Sef", 1, "parola901", "2000000009013");
            // a 13-character password, which sign-in must look for among badge codes only
            Db.Exec(insert, 902, "Test Parola Lunga", 2, "9999999999999", null);
        }

        public void Dispose()
        {
            Db.Exec("DELETE FROM ospatari WHERE cod IN (901, 902)");
        }

        private static bool[] Drepturi(User us)
        {
            // The order must match drepturi901 and the rights columns of the insert.
            return new[] { us.StartRestaurant, us.EndRestaurant, us.EndProgram, us.AccesToateMesele, us.PoateVindeArticol, us.PoateAnulaArticol,
                us.PoateAnulaComanda, us.PoateDiscountAdaos, us.PoateTipariBonFiscal, us.PoateReTipariBonFiscal, us.PoateGeneraFactura, us.IstoricFull };
        }

        [Fact]
        public void SignInByPasswordOrBadgeCode()
        {
            foreach (string text in new[] { "parola901", "2000000009013" })
            {
                User us = User.LoadUserFromPassword(text);
                Assert.Equal("901", us.Cod);
                Assert.Equal("Test Sef", us.Denumire);
                Assert.Equal(TipUser.SefSala, us.Tip);
                Assert.Equal(drepturi901, Drepturi(us));
            }
            // An empty text, an unknown text and waiter 902's 13-character password must all give
            // null.
            Assert.Null(User.LoadUserFromPassword(""));
            Assert.Null(User.LoadUserFromPassword("nimeni"));
            Assert.Null(User.LoadUserFromPassword("9999999999999"));
        }

        [Fact]
        public void LoadWaiterByCod()
        {
            User us = User.LoadUserFromCod("901");
            Assert.Equal("Test Sef", us.Denumire);
            Assert.Equal(TipUser.SefSala, us.Tip);
            Assert.Equal(drepturi901, Drepturi(us));
            Assert.Null(User.LoadUserFromCod(""));
            Assert.Null(User.LoadUserFromCod("999"));
        }

        [Fact]
        public void ReloadRightsOfTheCurrentUser()
        {
            User us = globalShare.CurrentUser;
            try
            {
                // Cod must be set before LoadDrepturi, which loads name, type and rights for that
                // code.
                us.Cod = "901";
                us.LoadDrepturi();
                Assert.Equal("Test Sef", us.Denumire);
                Assert.Equal(TipUser.SefSala, us.Tip);
                Assert.Equal(drepturi901, Drepturi(us));
                us.Cod = "999";
                // An unknown code throws a plain Exception with this message.
                Assert.Equal("Nu s-au putut incarca drepturile", Assert.Throws<Exception>(() => us.LoadDrepturi()).Message);
            }
            finally
            {
                // Clearing Cod leaves the shared current user without a waiter for the tests that
                // run after.
                us.Cod = null;
            }
        }

        [Fact]
        public void LoadConfigReadsFirstRowAndDefaultCustomer()
        {
            // A copy of the config rows, written back in finally by Db.Restore.
            DataTable salvat = Db.Query("SELECT * FROM config");
            try
            {
                Db.Exec("DELETE FROM config");
                // Default customer '1', stock place '7' named Test Gestiune, then view mode 1 and
                // three flags 0, 1, 0.
                Db.Exec("INSERT INTO config VALUES ('1', '7', 'Test Gestiune', 1, 0, 1, 0)");
                // the shared connection is only closed, never disposed, so later callers can use it
                bool conexiuneEliberata = false;
                // Records whether LoadConfig disposes the shared connection.
                globalShare.GetDataConnection().Disposed += (s, e) => conexiuneEliberata = true;
                Assert.True(Config.LoadConfig());
                Assert.False(conexiuneEliberata);
                Assert.Equal("1", Config.cod_client_implicit);
                // The name and analytic are expected from the customer row with code 1 in the
                // database.
                Assert.Equal("Client final", Config.denumire_client_implicit);
                Assert.Equal("4111.00001", Config.analitic_client_implicit);
                Assert.Equal("7", Config.cod_gestiune_implicita);
                Assert.Equal("Test Gestiune", Config.denumire_gestiune_implicita);
                Assert.Equal(1, Config.sell_view_mode);
                Assert.False(Config.leave_table_after_valid_order);
                Assert.True(Config.accept_payment_without_order);
                Assert.False(Config.sell_product_after_select);

                Db.Exec("UPDATE config SET sell_view_mode = 0, leave_table_after_valid_order = 1");
                // A second load picks up the updated row, so values are read again on each call.
                Assert.True(Config.LoadConfig());
                Assert.True(Config.leave_table_after_valid_order);

                Db.Exec("DELETE FROM config");
                // With the config table empty, LoadConfig returns false.
                Assert.False(Config.LoadConfig());
            }
            finally
            {
                Db.Restore("config", salvat);
            }
        }
    }
}
