/*
 * Command-line entry point that takes a password or badge code and an optional server host, loads
 * the configuration, signs the waiter in, and shows the lines of menu 1 in a list inside a window.
 * It exits with 2 when there are no arguments, 1 when the configuration or the sign-in fails, and
 * 0 after the window closes. The host is set before the first database call.
 */
using System;
using System.Data;
using System.Windows.Forms;
using BaseLine.Classes;
using BaseLine_Mobile.Classes;
using PubLine_Mobile.Classes;
using PubLine_Mobile.Controls;

namespace Example
{
	/// <summary>
	/// The two libraries joined as the terminal's forms join them:
	/// Example.exe password-or-badge-code [server]
	/// </summary>
	static class Program
	{
		[STAThread]
		static int Main(string[] args)
		{
			if(args.Length == 0)
			{
				Console.WriteLine("usage: Example.exe password-or-badge-code [server]");
				return 2;
			}
			if(args.Length > 1)
				Settings.ServerName = args[1];

			if(!Config.LoadConfig())
			{
				Console.WriteLine("The configuration could not be loaded from " + Settings.ServerName + ".");
				return 1;
			}
			Console.WriteLine("Default customer: " + Config.denumire_client_implicit + " (" + Config.analitic_client_implicit + "), stock place: " + Config.denumire_gestiune_implicita);

			User ospatar = User.LoadUserFromPassword(args[0]);
			if(ospatar == null)
			{
				Console.WriteLine("No waiter has that password or badge code.");
				return 1;
			}
			// The found waiter's code is copied onto the shared current user, and then that user's
			// rights are loaded for that code, so Cod must be set before LoadDrepturi.
			User user = globalShare.CurrentUser;
			user.Cod = ospatar.Cod;
			user.LoadDrepturi();
			Console.WriteLine("Signed in: " + user.Denumire + " (" + user.Tip + "); may sell: " + user.PoateVindeArticol + ", may cancel an order: " + user.PoateAnulaComanda + ", all tables: " + user.AccesToateMesele);
			Console.WriteLine("Next order line number: " + globalShare.GetNextValue("id", "meniuri_detalii"));

			ExtendedListView lista = new ExtendedListView();
			// The tests show that only a list with this name colours cancelled order lines.
			lista.Name = "extendedListView_Comanda";
			lista.Dock = DockStyle.Fill;
			foreach(DataRow rand in globalShare.CitesteDetaliiMeniu("1").Rows)
			{
				ArticolComanda articol = new ArticolComanda();
				articol.Cod = rand["cod_articol"].ToString();
				articol.Denumire = rand["denumire_articol"].ToString();
				articol.UM = rand["um"].ToString();
				// The unboxing casts need decimal values in these columns; a DBNull here would
				// throw InvalidCastException.
				articol.Cantitate = (decimal)rand["cantitate"];
				articol.PretTva = (decimal)rand["pret_tva"];
				lista.Items.Add(new CustomListViewItem<ArticolComanda> { Item = articol, Line1 = articol.Denumire, Line2 = articol.Cantitate.ToString("0.##") + " " + articol.UM, Line3 = articol.PretTva.ToString("N2") });
			}
			Console.WriteLine("Menu 1: " + lista.Items.Count + " lines, shown in the window");
			Form forma = new Form();
			forma.Text = "Menu 1";
			forma.Controls.Add(lista);
			// Blocks until the window is closed, and only then returns 0.
			Application.Run(forma);
			return 0;
		}
	}
}
