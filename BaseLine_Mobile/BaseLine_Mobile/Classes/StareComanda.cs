/*
 * Lists five states, from -1 to 3, each named by one letter.
 */
using FirebirdSql.Data.FirebirdClient;

namespace BaseLine_Mobile.Classes
{
    public enum StareComanda
    {
        N = -1,//nevalidat
        D = 0,//debloc
        A = 1,//achitat
        P = 2,//print
        I = 3
    }
}
