/*
 * Represents a user from the ospatari table: a code, a display name, a TipUser type and a set of
 * boolean permission flags. The two static loaders each run one query on the data connection from
 * globalShare and return a filled-in instance, or null when nothing matches. LoadDrepturi reloads
 * the name, type and flags of an existing instance from the row that matches its Cod. Each flag
 * column goes through Functions.ParseBoolObject, and TIP is parsed into TipUser without regard to
 * case.
 */
using System;
using FirebirdSql.Data.FirebirdClient;
using System.Data;
using BaseLine_Mobile.Classes;
namespace BaseLine.Classes
{
    public class User
    {
        private string _cod;
        private string _userName;
        private string _denumire;
        private TipUser _tip;
        /// <summary>
        /// Builds the user shown before anyone logs in. Cod stays null and both names get the
        /// placeholder "Neconectat". EndProgram starts true, while every other permission flag
        /// keeps its default of false.
        /// </summary>
        public User(TipUser tip)
        {
            this._cod = null;
            this._tip = tip;
            this._userName = "Neconectat";
            this._denumire = "Neconectat";
            this.EndProgram = true;
        }
        public string Cod
        {
            get
            {
                return this._cod;
            }
            set
            {
                this._cod = value;
            }
        }
        public string UserName
        {
            get
            {
                return this._userName;
            }
            set
            {
                this._userName = value;
            }
        }
        public string Denumire
        {
            get
            {
                return this._denumire;
            }
            set
            {
                this._denumire = value;
            }
        }
        public TipUser Tip
        {
            get
            {
                return this._tip;
            }
            set
            {
                this._tip = value;
            }
        }

        public bool StartRestaurant { get; set; }
        public bool EndRestaurant { get; set; }
        public bool EndProgram { get; set; }
        public bool AccesToateMesele { get; set; }
        public bool PoateVindeArticol { get; set; }
        public bool PoateAnulaArticol { get; set; }
        public bool PoateAnulaComanda { get; set; }
        public bool PoateDiscountAdaos { get; set; }
        public bool PoateTipariBonFiscal { get; set; }
        public bool PoateReTipariBonFiscal { get; set; }
        public bool PoateGeneraFactura { get; set; }
        public bool IstoricFull { get; set; }

        /// <summary>
        /// Looks up the row whose cod matches. An empty string returns null before any query runs.
        /// A null code does not match that test, so it is passed on as the parameter value.
        /// </summary>
        public static User LoadUserFromCod(string cod)
        {
            if (cod == string.Empty)
            {
                return null;
            }
            FbCommand userCmd = new FbCommand("", globalShare.GetDataConnection());
            userCmd.CommandText = "SELECT * FROM ospatari WHERE cod=@cod";
            userCmd.Parameters.AddWithValue("@cod", cod);
            globalShare.OpenConnection(userCmd.Connection);
            DataTable user = new DataTable();
            // DataTable.Load reads the whole result set before the connection is closed on the
            // next line, so the fields are read from memory afterwards. Only the first row is
            // used; any further rows are ignored.
            user.Load(userCmd.ExecuteReader());
            globalShare.CloseConnection(userCmd.Connection);
            if (user.Rows.Count == 0)
            {
                return null;
            }
            // TipUser.Custom is only a starting value, because the TIP column overwrites Tip on
            // the next line.
            User us = new User(TipUser.Custom);
            us.Denumire = user.Rows[0]["NUME"].ToString();
            // Enum.Parse with ignoreCase true accepts any casing of a member name, so "custom"
            // gives TipUser.Custom. Text that names no member throws ArgumentException.
            us.Tip = (TipUser) Enum.Parse(typeof (TipUser), user.Rows[0]["TIP"].ToString(), true);
            us.StartRestaurant = Functions.ParseBoolObject(user.Rows[0]["START_RESTAURANT"]);
            us.EndRestaurant = Functions.ParseBoolObject(user.Rows[0]["END_RESTAURANT"]);
            us.EndProgram = Functions.ParseBoolObject(user.Rows[0]["END_PROGRAM"]);
            us.AccesToateMesele = Functions.ParseBoolObject(user.Rows[0]["ACCES_MESE"]);
            us.PoateVindeArticol = Functions.ParseBoolObject(user.Rows[0]["VINDE_ARTICOL"]);
            us.PoateAnulaArticol = Functions.ParseBoolObject(user.Rows[0]["ANULEAZA_ARTICOL"]);
            us.PoateAnulaComanda = Functions.ParseBoolObject(user.Rows[0]["ANULEAZA_COMANDA"]);
            us.PoateDiscountAdaos = Functions.ParseBoolObject(user.Rows[0]["DISCOUNT_ADAOS"]);
            us.PoateTipariBonFiscal = Functions.ParseBoolObject(user.Rows[0]["BON_FISCAL"]);
            us.PoateReTipariBonFiscal = Functions.ParseBoolObject(user.Rows[0]["BON_FISCAL2"]);
            us.PoateGeneraFactura = Functions.ParseBoolObject(user.Rows[0]["GENEREAZA_FACTURA"]);
            us.IstoricFull = Functions.ParseBoolObject(user.Rows[0]["ISTORIC_FULL"]);
            return us;
        }

        /// <summary>
        /// The length of the input picks the column to match. An empty string returns null with no
        /// query. Exactly 13 characters matches cod_bare, and any other length matches parola: a
        /// 4-character input such as "1234" is compared with parola. A null argument throws at
        /// .Length.
        /// </summary>
        public static User LoadUserFromPassword(string parola)
        {
            string conditie;
            switch (parola.Length)
            {
                case 0:
                    return null;
                case 13:
                    conditie = "WHERE cod_bare=@parola";
                    break;
                default:
                    conditie = "WHERE parola=@parola";
                    break;
            }
            FbCommand userCmd = new FbCommand("", globalShare.GetDataConnection());
            // Only one of two fixed WHERE clauses is appended, so the input always reaches the
            // database through the parameter and never through the SQL text.
            userCmd.CommandText = "SELECT * FROM ospatari " + conditie;
            userCmd.Parameters.Add("@parola", FbDbType.VarChar).Value = parola;
            globalShare.OpenConnection(userCmd.Connection);
            FbDataReader dr = userCmd.ExecuteReader();
            // Only the first matching row is read. On no match, both the reader and the connection
            // are closed before null is returned.
            if (!dr.Read())
            {
                dr.Close();
                globalShare.CloseConnection(userCmd.Connection);
                return null;
            }
            User us = new User(TipUser.Custom);
            // This loader copies cod from the row. The reader stays open while the fields are
            // mapped, so the connection is closed only once mapping is done.
            us.Cod = dr["cod"].ToString();
            us.Denumire = dr["NUME"].ToString();
            us.Tip = (TipUser)Enum.Parse(typeof(TipUser), dr["TIP"].ToString(), true);
            us.StartRestaurant = Functions.ParseBoolObject(dr["START_RESTAURANT"]);
            us.EndRestaurant = Functions.ParseBoolObject(dr["END_RESTAURANT"]);
            us.EndProgram = Functions.ParseBoolObject(dr["END_PROGRAM"]);
            us.AccesToateMesele = Functions.ParseBoolObject(dr["ACCES_MESE"]);
            us.PoateVindeArticol = Functions.ParseBoolObject(dr["VINDE_ARTICOL"]);
            us.PoateAnulaArticol = Functions.ParseBoolObject(dr["ANULEAZA_ARTICOL"]);
            us.PoateAnulaComanda = Functions.ParseBoolObject(dr["ANULEAZA_COMANDA"]);
            us.PoateDiscountAdaos = Functions.ParseBoolObject(dr["DISCOUNT_ADAOS"]);
            us.PoateTipariBonFiscal = Functions.ParseBoolObject(dr["BON_FISCAL"]);
            us.PoateReTipariBonFiscal = Functions.ParseBoolObject(dr["BON_FISCAL2"]);
            us.PoateGeneraFactura = Functions.ParseBoolObject(dr["GENEREAZA_FACTURA"]);
            us.IstoricFull = Functions.ParseBoolObject(dr["ISTORIC_FULL"]);
            // The reader is closed before its connection is released.
            dr.Close();
            globalShare.CloseConnection(userCmd.Connection);
            return us;
        }

        /// <summary>
        /// Needs Cod to be set already, because Cod is the lookup key. It overwrites Denumire, Tip
        /// and every permission flag in place, and leaves Cod and UserName unchanged.
        /// </summary>
        public void LoadDrepturi()
        {
            FbCommand userCmd = new FbCommand("", globalShare.GetDataConnection());
            userCmd.CommandText = "SELECT * FROM ospatari WHERE cod=@cod";
            userCmd.Parameters.AddWithValue("@cod", Cod);
            globalShare.OpenConnection(userCmd.Connection);
            DataTable user = new DataTable();
            user.Load(userCmd.ExecuteReader());
            globalShare.CloseConnection(userCmd.Connection);
            if (user.Rows.Count == 0)
            {
                // Throws a plain Exception when no row matches, so callers can only catch it as
                // Exception. Nothing on the instance has been changed at that point.
                throw new Exception("Nu s-au putut incarca drepturile");
            }
            Denumire = user.Rows[0]["NUME"].ToString();
            Tip = (TipUser)Enum.Parse(typeof(TipUser), user.Rows[0]["TIP"].ToString(), true);
            StartRestaurant = Functions.ParseBoolObject(user.Rows[0]["START_RESTAURANT"]);
            EndRestaurant = Functions.ParseBoolObject(user.Rows[0]["END_RESTAURANT"]);
            EndProgram = Functions.ParseBoolObject(user.Rows[0]["END_PROGRAM"]);
            AccesToateMesele = Functions.ParseBoolObject(user.Rows[0]["ACCES_MESE"]);
            PoateVindeArticol = Functions.ParseBoolObject(user.Rows[0]["VINDE_ARTICOL"]);
            PoateAnulaArticol = Functions.ParseBoolObject(user.Rows[0]["ANULEAZA_ARTICOL"]);
            PoateAnulaComanda = Functions.ParseBoolObject(user.Rows[0]["ANULEAZA_COMANDA"]);
            PoateDiscountAdaos = Functions.ParseBoolObject(user.Rows[0]["DISCOUNT_ADAOS"]);
            PoateTipariBonFiscal = Functions.ParseBoolObject(user.Rows[0]["BON_FISCAL"]);
            PoateReTipariBonFiscal = Functions.ParseBoolObject(user.Rows[0]["BON_FISCAL2"]);
            PoateGeneraFactura = Functions.ParseBoolObject(user.Rows[0]["GENEREAZA_FACTURA"]);
            IstoricFull = Functions.ParseBoolObject(user.Rows[0]["ISTORIC_FULL"]);
        }
    }
}
