/*
 * Checks what ExtendedListView draws by putting each list on a shown form, rendering it into a
 * bitmap, and scanning rectangles for a pixel that matches a colour test. Rand builds a row with
 * fixed text and a chosen cancelled state, and Are stops at the first matching pixel. Taps go
 * through the protected Control.OnMouseDown by reflection. Each test closes its own form.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PubLine_Mobile.Classes;
using PubLine_Mobile.Controls;
using Xunit;

namespace PubLine.Tests
{
    // Needs a display: run under Xvfb (xvfb-run).
    public class ExtendedListViewTests
    {
        /// <summary>
        /// A list 300 wide with 60-pixel rows; at height 200 it shows three whole rows and part of
        /// a fourth. The form is shown so the docked list gets its size before it is drawn.
        /// </summary>
        private static ExtendedListView ListaPeForma(string nume, int inaltime)
        {
            Form forma = new Form();
            forma.ClientSize = new Size(300, inaltime);
            ExtendedListView lista = new ExtendedListView();
            lista.Name = nume;
            lista.Font = new Font(FontFamily.GenericSansSerif, 16);
            lista.ItemHeight = 60;
            lista.Dock = DockStyle.Fill;
            forma.Controls.Add(lista);
            forma.Show();
            return lista;
        }

        private static Bitmap Ecran(ExtendedListView lista)
        {
            // Sized from the list after docking, so it covers the whole control.
            Bitmap ecran = new Bitmap(lista.Width, lista.Height);
            lista.DrawToBitmap(ecran, new Rectangle(0, 0, lista.Width, lista.Height));
            return ecran;
        }

        private static CustomListViewItem<ArticolComanda> Rand(string denumire, bool anulat)
        {
            ArticolComanda articol = new ArticolComanda();
            articol.Denumire = denumire;
            articol.Anulat = anulat;
            return new CustomListViewItem<ArticolComanda> { Item = articol, Line1 = denumire, Line2 = "2 buc", Line3 = "11,90" };
        }

        // whether a pixel of zona in ecran fits
        private static bool Are(Bitmap ecran, Rectangle zona, Func<Color, bool> potrivire)
        {
            // Any pixel in the rectangle that passes potrivire ends the scan with true; an empty
            // rectangle gives false.
            for (int x = zona.Left; x < zona.Right; x++)
                for (int y = zona.Top; y < zona.Bottom; y++)
                    if (potrivire(ecran.GetPixel(x, y)))
                        return true;
            return false;
        }

        private static bool AreCuloarea(Bitmap ecran, Color culoare)
        {
            // Compares ToArgb values because Color equality also compares names, so a named colour
            // would not equal the same ARGB read back from a pixel.
            return Are(ecran, new Rectangle(Point.Empty, ecran.Size), c => c.ToArgb() == culoare.ToArgb());
        }

        [Fact]
        public void OrderLinesAreColouredByStateOnlyInTheOrderList()
        {
            // The same cancelled row goes into two lists; Salmon must appear only in the list
            // named extendedListView_Comanda.
            foreach (string nume in new[] { "extendedListView_Comanda", "altaLista" })
            {
                ExtendedListView lista = ListaPeForma(nume, 200);
                lista.Items.Add(Rand("WWWW", true));
                Bitmap ecran = Ecran(lista);
                Assert.Equal(nume == "extendedListView_Comanda", AreCuloarea(ecran, Color.Salmon));
                lista.FindForm().Close();
            }
        }

        [Fact]
        public void TapSelectsTheRowUnderItAndScrollbarShowsOnlyOnOverflow()
        {
            // three rows of 60 pixels fit in 200
            ExtendedListView lista = ListaPeForma("altaLista", 200);
            for (int i = 0; i < 3; i++)
                lista.Items.Add(Rand("Rand " + i, false));
            Assert.False(lista.ScrollBarVisible);
            MethodInfo onMouseDown = typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic);
            // At position 0 with 60-pixel rows, Y 130 falls in row 130/60 = 2.
            onMouseDown.Invoke(lista, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 20, 130, 0) });
            Assert.Equal(2, lista.SelectedIndex);
            // The selected row is painted in SelectedItemBackColor.
            Assert.True(AreCuloarea(Ecran(lista), lista.SelectedItemBackColor));

            // A fourth row needs 240 pixels, more than 200, so the scrollbar must show.
            lista.Items.Add(Rand("Rand 3", false));
            Assert.True(lista.ScrollBarVisible);
            // Sets the only scrollbar child, which makes row 1 the first shown; Y 10 then maps to
            // 1 + 10/60 = row 1.
            lista.Controls.OfType<VScrollBar>().Single().Value = 1;
            Assert.Equal(1, lista.ScrollPosition);
            onMouseDown.Invoke(lista, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 20, 10, 0) });
            Assert.Equal(1, lista.SelectedIndex);
            lista.FindForm().Close();
        }

        [Fact]
        public void ImageMovesOnlyItsOwnRowsTextAndKeepsItsRightEdge()
        {
            ExtendedListView lista = ListaPeForma("altaLista", 200);
            CustomListViewItem<ArticolComanda> cuImagine = Rand("WWWW", false);
            // Only the first row gets a 40 by 20 image.
            cuImagine.Image = new Bitmap(40, 20);
            lista.Items.Add(cuImagine);
            lista.Items.Add(Rand("WWWW", false));
            Bitmap ecran = Ecran(lista);
            // the image row's Line3 ends 7 pixels from the right edge, as on other rows
            Func<Color, bool> text = c => c.ToArgb() != lista.BackColor.ToArgb();
            // Checks x from Width-60 to Width-30 and y from 30 to 58, which lies inside the first
            // row (0 to 60).
            Assert.True(Are(ecran, new Rectangle(lista.Width - 60, 30, 30, 28), text));
            // the next row, without an image, starts at the left edge
            Assert.True(Are(ecran, new Rectangle(0, 65, 30, 45), text));
            lista.FindForm().Close();
        }

        [Fact]
        public void ShowButtonKeepsOneButton()
        {
            ExtendedListView lista = ListaPeForma("altaLista", 200);
            // Setting true twice checks that the second set adds no second button; setting false
            // removes the button.
            lista.ShowButton = true;
            lista.ShowButton = true;
            Assert.Single(lista.Controls.OfType<Button>());
            lista.ShowButton = false;
            Assert.Empty(lista.Controls.OfType<Button>());
            lista.FindForm().Close();
        }
    }
}
