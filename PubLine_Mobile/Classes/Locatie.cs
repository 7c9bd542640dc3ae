/*
 * Named object that adds no members to BaseNamedObject.
 */
namespace PubLine_Mobile.Classes
{
	public class Locatie :BaseLine_Mobile.Classes.BaseNamedObject
	{
	}
}
