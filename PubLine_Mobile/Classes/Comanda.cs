namespace PubLine_Mobile.Classes
{
	/// <summary>
	/// The order standing at a table (Masa.Comanda).
	/// </summary>
	public class Comanda
	{
	}
}
