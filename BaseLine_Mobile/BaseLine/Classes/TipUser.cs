/*
 * Declares a log-in and log-off contract and a byte-sized enum of four user roles.
 */
using System.Windows.Forms;

namespace BaseLine.Classes
{
    //interfata de autentificare
    public interface IUserAutentication
    {
        bool LogIn(User user);
        void LogOff();
    }

    public enum TipUser : byte
    {
        Administrator = 0,
        SefSala = 1,
        Ospatar = 2,
        Custom = 3
    }
}
