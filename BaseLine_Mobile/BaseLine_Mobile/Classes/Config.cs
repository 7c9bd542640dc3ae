/*
 * Loads settings from the first row of the config table into static fields, then reads the default
 * client's name and analytic by its code. Both queries share one command on the connection from
 * globalShare, which is opened before each reader and closed in the finally block. The fields hold
 * meaningful values only after LoadConfig returns true.
 */
using System;
using FirebirdSql.Data.FirebirdClient;
using System.Windows.Forms;

namespace BaseLine_Mobile.Classes
{
    //class care sa tina valorile din setari
    public static class Config
    {
        public static string cale_firma_saga;
        public static string imprimanta_implicita;
        public static string casa_marcat;
        public static string cod_client_implicit;
        public static string denumire_client_implicit;
        public static string analitic_client_implicit;
        public static string cod_gestiune_implicita;
        public static string denumire_gestiune_implicita;
        
        //Vanzare - modul de afisare
        public static int sell_view_mode;
        public static bool leave_table_after_valid_order;
        public static bool accept_payment_without_order;
        public static bool sell_product_after_select;
        
        public static bool enable_sounds;

        public static string cont_protocol;

        //folosim campul gestiune sau nr-inv?
        public static bool show_gestiune;

        /// <summary>
        /// Starts at -1; LoadConfig never assigns it, nor cale_firma_saga, casa_marcat,
        /// enable_sounds, cont_protocol or show_gestiune.
        /// </summary>
        public static int versiune = -1;

        //Incarcarea configurarilor
        //false -> eroare la incarcarea configurarii!
        public static bool LoadConfig()
        {
            //configurari
            // The connection is the shared one, so it is closed below but not disposed.
            FbConnection my_conn = globalShare.GetDataConnection();
            // The command starts with empty text and is reused for both queries, so its parameters
            // are cleared before the second one.
            using (FbCommand cmd = new FbCommand("", my_conn))
            {
                cmd.CommandText = "SELECT * FROM config";
                try
                {
                    globalShare.OpenConnection(my_conn);
                    using (FbDataReader MyReader = cmd.ExecuteReader())
                    {
                        //nu exista configurarea... iesim in eroare...
                        if (!MyReader.Read())
                        {
                            MyReader.Close();
                            // Returning here still runs the finally block, which closes the
                            // connection, and no static field has changed yet.
                            return false;
                        }

                        cod_client_implicit = MyReader["cod_client_implicit"].ToString();
                        // The default printer is reset to empty rather than read from the row.
                        imprimanta_implicita = string.Empty;
                        cod_gestiune_implicita = MyReader["cod_gestiune_implicita"].ToString();
                        denumire_gestiune_implicita = MyReader["denumire_gestiune_implicita"].ToString();
                        // int.Parse throws on a null or non-numeric value, and the catch then
                        // returns false with the client and gestiune fields already overwritten.
                        sell_view_mode = int.Parse(MyReader["sell_view_mode"].ToString());

                        leave_table_after_valid_order = Functions.ParseBoolObject(MyReader["leave_table_after_valid_order"]);
                        accept_payment_without_order = Functions.ParseBoolObject(MyReader["accept_payment_without_order"]);
                        sell_product_after_select = Functions.ParseBoolObject(MyReader["sell_product_after_select"]);

                        MyReader.Close();
                    }

                    cmd.CommandText = @"select denumire,analitic from clienti where cod=@cod";
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@cod", cod_client_implicit);
                    globalShare.OpenConnection(my_conn);
                    using (FbDataReader MyReader = cmd.ExecuteReader())
                        if (MyReader.Read())
                        {
                            denumire_client_implicit = MyReader["denumire"].ToString().Trim();
                            analitic_client_implicit = MyReader["analitic"].ToString().Trim();
                        }
                }
                catch (Exception e)
                {
                    // Any failure, such as a missing column or a connection error, shows its
                    // message and yields false.
                    MessageBox.Show(e.Message);
                    return false;
                }
                finally
                {
                    globalShare.CloseConnection(cmd.Connection);
                }
            }
            return true;
        }
    }
}
