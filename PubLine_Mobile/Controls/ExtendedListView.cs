/*
 * An owner-drawn list that paints CustomListViewItem rows into the base class's OffScreen bitmap,
 * then copies the bitmap to the screen. Each row has a bold Line1, then Line2 on the left and
 * Line3 on the right below it, an optional image on the left, and for Grupa and Gestiune items a
 * right-aligned NrArticole count. The brushes, pen and bold header font are cached in fields; the
 * color and font setters dispose the old object and make a new one. An optional button is created
 * through ShowButton and moved onto the selected row at the end of each paint.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace PubLine_Mobile.Controls
{
	public class ExtendedListView : BaseLine.Controls.ListViewBase<CustomListViewItem>
	{
		/// <summary>
		/// Left margin in pixels; a row with an image uses it twice, before and after the image.
		/// </summary>
		private int topleft = 3;

		private StringFormat noWrap;
		private Pen pen;
		private SolidBrush _itemBackgroundBrush;
		private SolidBrush _selectedItemBackgroundBrush;
		private Color _selectedItemBackColor = SystemColors.Highlight;
		private SolidBrush _itemTextBrush;
		private SolidBrush _selectedItemTextBrush;
		private Color _selectedItemTextColor = Color.Black;
		private Font headerFont;

		private Button btn;
		private bool _showButton;

		public ExtendedListView()
			: base()
		{
			pen = new Pen(this.ForeColor);

			_itemBackgroundBrush = new SolidBrush(this.BackColor);
			_itemTextBrush = new SolidBrush(this.ForeColor);

			_selectedItemBackgroundBrush = new SolidBrush(this.SelectedItemBackColor);
			_selectedItemTextBrush = new SolidBrush(this.SelectedItemTextColor);

			noWrap = new StringFormat(StringFormatFlags.NoWrap);
			headerFont = new Font(this.Font.Name, this.Font.Size, FontStyle.Bold);
			SizeF textSize;
			using(Graphics g = CreateGraphics())
				textSize = g.MeasureString("A", Font);
			// Row height is 2.5 times the height of one measured line, enough for the bold first
			// line plus a second line; e.g. a 14-pixel line gives (int)35.0 = 35.
			this.ItemHeight = (int)(textSize.Height * 2.5);
		}

		/// <summary>
		/// Setting true creates the button; setting false removes it from Controls, disposes it and
		/// clears btn, so a later true creates a new one.
		/// </summary>
		public bool ShowButton
		{
			get
			{
				// The getter also makes the button if it is missing.
				if(_showButton)
					AddButton();
				return _showButton;
			}
			set
			{
				_showButton = value;
				if(value)
				{
					AddButton();
				}
				else
				{
					if(btn != null)
					{
						this.Controls.Remove(btn);
						btn.Dispose();
						btn = null;
					}
				}
			}
		}

		// One button at most: once made, the button is kept until ShowButton is set to false.
		private void AddButton()
		{
			if(btn == null)
			{
				btn = new Button();
				btn.Text = "detalii";
				this.Controls.Add(btn);
				btn.Click += new EventHandler(btn_Click);
				btn.Visible = false;
			}
		}

		void btn_Click(object sender, EventArgs e)
		{
		}

		public override Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
				// The bold header font is rebuilt from the new font's name and size so Line1 and
				// the counts follow Font changes.
				BaseLine.Controls.ListViewBase<CustomListViewItem>.Dispose(headerFont);
				headerFont = new Font(value.Name, value.Size, FontStyle.Bold);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// While the base class is clearing items, painting is left to the base class, so no
			// rows are read during the clear.
			if(_clearingItems)
			{
				base.OnPaint(e);
				return;
			}
			using(Graphics g = Graphics.FromImage(OffScreen))
			{
				g.FillRectangle(_itemBackgroundBrush, 1, 1, Width - 2, Height - 2);
				int yPos = 1;
				int SelectedyPos = 1;
				int SelectedItemLeft = topleft;
				int itemLeft = topleft;
				bool notVisible = false;
				bool selected = false;
				int itemHeight = ItemHeight;

				// Only rows from ScrollPosition to ScrollPosition + DrawCount - 1 are drawn, one
				// ItemHeight apart.
				for(int i = ScrollPosition; i < ScrollPosition + DrawCount; i++)
				{
					itemHeight = ItemHeight;
					itemLeft = topleft;
					// The first row is always treated as visible. Because yPos only grows, once a
					// row starts below Height - 1, every row after it is marked notVisible too.
					if(yPos > 1)
					{
						//Hide!
						notVisible = (Height - 1) < yPos;
					}
					selected = i == SelectedIndex;

					Brush textBrush = selected ? _selectedItemTextBrush : _itemTextBrush;

					CustomListViewItem item;
					// An index past the end of Items skips that row without advancing yPos.
					try
					{
						item = Items[i];
					}
					catch {
						continue;
					}

					// Status colors apply only to the control named extendedListView_Comanda, and
					// they replace the selected-text brush too. The order decides ties: an Anulat
					// item is Salmon even if it is also Servit, and Servit wins over Comandat.
					if(Name == "extendedListView_Comanda" && item is CustomListViewItem<PubLine_Mobile.Classes.ArticolComanda>)
					{
						CustomListViewItem<PubLine_Mobile.Classes.ArticolComanda> articol = item as CustomListViewItem<PubLine_Mobile.Classes.ArticolComanda>;

						if(articol.Item.Anulat)
							textBrush = Brushes.Salmon;
						else if(articol.Item.Denumire.Trim() == "DISCOUNT")
							textBrush = Brushes.Orange;
						else if(articol.Item.Servit)
							textBrush = Brushes.ForestGreen;
						else if(articol.Item.Comandat)
							textBrush = Brushes.Blue;
					}

					// The top row is filled from yPos at full height. Later rows start one pixel
					// lower and are one pixel shorter, which keeps the previous row's separator
					// line; e.g. yPos 35 with height 35 fills 36 to 69 and draws the line at 70.
					if(!notVisible)
					{
						//different proportions for top item...
						g.FillRectangle(selected ? _selectedItemBackgroundBrush : _itemBackgroundBrush, 1, i == ScrollPosition ? yPos : yPos + 1, ClientSize.Width - (ScrollBarVisible ? ScrollBarWidth : 2), i == ScrollPosition ? itemHeight : itemHeight - 1);
						g.DrawLine(pen, 1, yPos + itemHeight, ClientSize.Width - (ScrollBarVisible ? ScrollBarWidth : 2), yPos + itemHeight);
					}
					else
					{
						// Rows past the bottom are only filled and get no separator line.
						g.FillRectangle(selected ? _selectedItemBackgroundBrush : _itemBackgroundBrush, 1, yPos + 1, ClientSize.Width - (ScrollBarVisible ? ScrollBarWidth : 1), itemHeight);
					}

					SizeF sz = g.MeasureString(item.Line1, Font);

					// Height left for each text box; e.g. row 35 and a 14-pixel line give 35 - 14
					// - 6 = 15.
					int heightAdjust = itemHeight - (int)sz.Height - 6;
					int widthAdjust = ClientSize.Width - (ScrollBarVisible ? ScrollBarWidth : 5);

					if(item.Image != null)
					{
						// A row with an image has its text moved right past the image.
						itemLeft = topleft + item.Image.Width + topleft;
						// The text box ends where it ends on rows without an image, so the right-aligned
						// count and Line3 stay in view.
						widthAdjust -= itemLeft - topleft;
						ImageAttributes attr = new ImageAttributes();
						// The image is centred vertically in the row; e.g. a 16-pixel image in a
						// 35-pixel row starts (35 - 16) / 2 = 9 pixels down.
						Rectangle destination_rectangle = new Rectangle(topleft, yPos + ((itemHeight - item.Image.Height) / 2), item.Image.Width, item.Image.Height);
						g.DrawImage(item.Image, destination_rectangle, 0, 0, item.Image.Width, item.Image.Height, GraphicsUnit.Pixel, attr);
						attr.Dispose();
					}

					g.DrawString(item.Line1, headerFont, textBrush, new RectangleF(itemLeft, yPos + 3, widthAdjust, heightAdjust), noWrap);
					// A right-aligned format shared by the count and Line3, created and disposed
					// for each row.
					StringFormat right = new StringFormat(StringFormatFlags.NoWrap);
					right.LineAlignment = StringAlignment.Far;
					right.Alignment = StringAlignment.Far;

					// The count is drawn bold in the same box as Line1, right-aligned 5 pixels in
					// from that box's right end.
					if(item is CustomListViewItem<PubLine_Mobile.Classes.Grupa>)
					{
						CustomListViewItem<PubLine_Mobile.Classes.Grupa> grp = item as CustomListViewItem<PubLine_Mobile.Classes.Grupa>;
						g.DrawString(grp.Item.NrArticole.ToString("N0"), headerFont, textBrush, new RectangleF(itemLeft, yPos + 3, widthAdjust - 5, heightAdjust), right);
					}

					if(item is CustomListViewItem<PubLine_Mobile.Classes.Gestiune>)
					{
						CustomListViewItem<PubLine_Mobile.Classes.Gestiune> ges = item as CustomListViewItem<PubLine_Mobile.Classes.Gestiune>;
						g.DrawString(ges.Item.NrArticole.ToString("N0"), headerFont, textBrush, new RectangleF(itemLeft, yPos + 3, widthAdjust - 5, heightAdjust), right);
					}

					if(item.Line2 != string.Empty)
					{
						// Line2 and Line3 share the second line, placed sz.Height + 6 pixels below
						// the top of the row.
						g.DrawString(item.Line2, Font, textBrush, new RectangleF(itemLeft, yPos + sz.Height + 6, widthAdjust, heightAdjust), noWrap);
					}
					if(item.Line3 != string.Empty)
					{
						g.DrawString(item.Line3, Font, textBrush, new RectangleF(itemLeft, yPos + sz.Height + 6, widthAdjust - 5, heightAdjust), right);
					}
					right.Dispose();
					// The selected row's position is kept for placing the button after the loop.
					if(selected)
					{
						SelectedyPos = yPos;
						SelectedItemLeft = itemLeft;
					}

					yPos += itemHeight;
				}

				// The whole bitmap is copied to the screen at once, after every row has been drawn
				// into it.
				e.Graphics.DrawImage(this.OffScreen, 0, 0);

				// The button goes half a row below the top of the selected row, at its text's left
				// edge. If the selected row is off screen, SelectedyPos stays 1.
				if(ShowButton)
				{
					// The button is a quarter of the control's width and half a row tall; e.g.
					// width 240 and ItemHeight 35 give 60 by 17.
					this.btn.Size = new System.Drawing.Size(Width / 4, ItemHeight / 2);
					this.btn.Location = new System.Drawing.Point(SelectedItemLeft, SelectedyPos + ItemHeight / 2);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			// When disposing, the cached font, brushes and pen are released through the base
			// class's Dispose helper before the base control is disposed.
			if(disposing)
			{
				BaseLine.Controls.ListViewBase<CustomListViewItem>.Dispose(headerFont);
				BaseLine.Controls.ListViewBase<CustomListViewItem>.Dispose(_itemBackgroundBrush);
				BaseLine.Controls.ListViewBase<CustomListViewItem>.Dispose(_itemTextBrush);
				BaseLine.Controls.ListViewBase<CustomListViewItem>.Dispose(_selectedItemTextBrush);
				BaseLine.Controls.ListViewBase<CustomListViewItem>.Dispose(_selectedItemBackgroundBrush);
				BaseLine.Controls.ListViewBase<CustomListViewItem>.Dispose(pen);
			}
			base.Dispose(disposing);
		}

		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
				// Only the row background brush follows BackColor; the selected-row brush changes
				// only through SelectedItemBackColor.
				BaseLine.Controls.ListViewBase<CustomListViewItem>.Dispose(_itemBackgroundBrush);
				_itemBackgroundBrush = new SolidBrush(base.BackColor);
			}
		}

		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
				// Only the text brush is rebuilt here; the separator pen keeps the ForeColor it
				// had at construction.
				BaseLine.Controls.ListViewBase<CustomListViewItem>.Dispose(_itemTextBrush);
				_itemTextBrush = new SolidBrush(base.ForeColor);
			}
		}

		public Color SelectedItemBackColor
		{
			get
			{
				return _selectedItemBackColor;
			}
			set
			{
				_selectedItemBackColor = value;
				BaseLine.Controls.ListViewBase<CustomListViewItem>.Dispose(_selectedItemBackgroundBrush);
				_selectedItemBackgroundBrush = new SolidBrush(value);
			}
		}

		public Color SelectedItemTextColor
		{
			get
			{
				return _selectedItemTextColor;
			}
			set
			{
				_selectedItemTextColor = value;
				BaseLine.Controls.ListViewBase<CustomListViewItem>.Dispose(_selectedItemTextBrush);
				_selectedItemTextBrush = new SolidBrush(value);
			}
		}
	}

	/// <summary>
	/// Data for one drawn row: an optional Image, a bold Line1, a left-aligned Line2 and a
	/// right-aligned Line3.
	/// </summary>
	public class CustomListViewItem
	{
		public Image Image { get; set; }
		public string Line1 { get; set; }
		public string Line2 { get; set; }
		public string Line3 { get; set; }
	}

	/// <summary>
	/// Carries the domain object whose runtime type OnPaint checks to choose status colors and to
	/// draw NrArticole counts.
	/// </summary>
	public class CustomListViewItem<T> : CustomListViewItem
	{
		public T Item { get; set; }
	}
}
