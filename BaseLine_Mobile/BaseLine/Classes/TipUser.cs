using System.Windows.Forms;

namespace BaseLine.Classes
{
    //interfata de autentificare
    public interface IUserAutentication
    {
        bool LogIn(User user);
        void LogOff();
    }

    /// <summary>
    /// The explicit values 0 to 3 fit the byte base type.
    /// </summary>
    public enum TipUser : byte
    {
        Administrator = 0,
        SefSala = 1,
        Ospatar = 2,
        Custom = 3
    }
}
