/*
 * Two plain data classes whose constructors fill every field they declare with a default. Articol
 * holds codes, the UM, Tva, Pret and PretTva values, stock levels, accounts and menu ids.
 * ArticolComanda extends it with a per-order quantity, amounts, status flags and a timestamp for
 * each status, plus Specificatii and NotaTiparita.
 */
using System;

namespace PubLine_Mobile.Classes
{
	public class Articol :BaseLine_Mobile.Classes.BaseNamedObject
	{
		public Articol():base()
		{
			// Cod and Denumire are not declared in this class; they are set here so a new object
			// starts with empty strings rather than null.
			Cod = string.Empty;
			Denumire = string.Empty;
			UM = string.Empty;
			Tva = 0;
			CodTip = 0;
			DenumireTip = string.Empty;
			Pret = 0;
			PretTva = 0;
			Stoc = 0;
			StocMinim = 0;
			CodBare = 0;
			CodGrupa = string.Empty;
			CodGestiune = string.Empty;
			DenumireGestiune = string.Empty;
			ContVenituri = string.Empty;
			ContCheltuieli = string.Empty;
			// Unlike the other numbers, IdMeniu and IdGrupMeniu start at -1, not 0.
			IdMeniu = -1;
			IdGrupMeniu = -1;
			NrMeniuri = 0;
		}

		public string UM { get; set; }

		public decimal Tva { get; set; }

		public int CodTip { get; set; }

		public string DenumireTip { get; set; }

		public decimal Pret { get; set; }

		public decimal PretTva { get; set; }

		public decimal Stoc { get; set; }

		public decimal StocMinim { get; set; }

		public int CodBare { get; set; }

		public string CodGrupa { get; set; }

		public string CodGestiune { get; set; }

		public string DenumireGestiune { get; set; }

		public string ContVenituri { get; set; }

		public string ContCheltuieli { get; set; }

		public int IdMeniu { get; set; }

		public int IdGrupMeniu { get; set; }

		public int NrMeniuri { get; set; }
	}

	public class ArticolComanda :Articol
	{
		public ArticolComanda():base()
		{
			// Cantitate starts at 1, while Valoare, ValoareTva and Total start at 0; nothing in
			// this class derives them from Pret or Cantitate.
			Cantitate = 1;
			Valoare = 0;
			ValoareTva = 0;
			Total = 0;
			Comandat = false;
			Preparat = false;
			Servit = false;
			Anulat = false;
			Specificatii = string.Empty;
			NotaTiparita = false;
		}

		/// <summary>
		/// The constructor leaves ID, IDComanda, NrDescarcare and every Data* timestamp at their
		/// language defaults: 0, null and DateTime.MinValue.
		/// </summary>
		public int ID { get; set; }

		public int IDComanda { get; set; }

		public string NrDescarcare { get; set; }

		public decimal Cantitate { get; set; }

		public decimal Valoare { get; set; }

		public decimal ValoareTva { get; set; }

		public decimal Total { get; set; }

		public DateTime DataAdaugare { get; set; }

		public bool Comandat { get; set; }

		public DateTime DataComanda { get; set; }

		public bool Preparat { get; set; }

		public DateTime DataPreparare { get; set; }

		public bool Servit { get; set; }

		public DateTime DataServire { get; set; }

		public bool Anulat { get; set; }

		public DateTime DataAnulare { get; set; }

		public string Specificatii { get; set; }

		public bool NotaTiparita { get; set; }
	}
}
