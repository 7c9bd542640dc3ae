using System;

namespace BaseLine_Mobile.Classes
{
    public static class Functions
    {
        /// <summary>
        /// A flag column (SMALLINT 0 or 1 in db/publine_mobile.sql) as bool; null and DBNull are false.
        /// </summary>
        public static bool ParseBoolObject(object valoare)
        {
            return valoare != null && valoare != DBNull.Value && Convert.ToBoolean(valoare);
        }
    }
}
