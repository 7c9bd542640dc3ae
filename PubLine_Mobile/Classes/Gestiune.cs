/*
 * Named object with an NrArticole count, drawn right-aligned by ExtendedListView.
 */
namespace PubLine_Mobile.Classes
{
	public class Gestiune :BaseLine_Mobile.Classes.BaseNamedObject
	{
		public int NrArticole { get; set; }
	}
}
