namespace BaseLine_Mobile.Classes
{
    //setarile terminalului
    public static class Settings
    {
        /// <summary>
        /// The Firebird server's host; this machine unless the caller sets another.
        /// </summary>
        public static string ServerName = "localhost";
    }
}
