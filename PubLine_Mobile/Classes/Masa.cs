/*
 * Data for one Masa: its image, Locatie, seat count and screen Point, the Ospatar fields, the
 * current Comanda with its timestamps, reservation details, and the StareMasa flags that give its
 * state.
 */
using System;

namespace PubLine_Mobile.Classes
{
	public class Masa :BaseLine_Mobile.Classes.BaseNamedObject
	{
		public System.Drawing.Image Imagine { get; set; }

		public int CodLocatie { get; set; }
		public string DenumireLocatie { get; set; }

		public int NrScaune { get; set; }

		public System.Drawing.Point Location { get; set; }

		public bool HasAcces { get; set; }

		public int CodOspatar { get; set; }
		public string UsernameOspatar { get; set; }
		public string NumeOspatar { get; set; }

		public StareMasa StareMasa { get; set; }

		public Comanda Comanda { get; set; }

		public DateTime DataComandaFerma { get; set; }
		public DateTime DataComandaServita { get; set; }

		public DateTime OraRezervare { get; set; }
		public string DenumireClientRezervare { get; set; }
	}

	/// <summary>
	/// Flags combine bitwise, e.g. Ocupata | ComandaFerma = 5. Libera is 0, so test it by equality,
	/// since (x &amp; Libera) is always 0.
	/// </summary>
	[Flags]
	public enum StareMasa : byte
	{
		Libera = 0,
		Ocupata = 1,
		ComandaInAsteptare = 2,
		ComandaFerma = 4,
		ComandaServita = 8
	}
}
