/*
 * Plain data holder with two string properties, Cod and Denumire.
 */
using System.Windows.Forms;
namespace BaseLine_Mobile.Classes
{
    public class BaseNamedObject
    {
        public string Cod { get; set; }
        public string Denumire { get; set; }
    }
}
