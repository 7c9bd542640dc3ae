/*
 * Keeps the rows in a collection that calls back into the control on every change: inserting or
 * removing a row recomputes the vertical scrollbar, clearing also resets the selection, and
 * replacing a row only repaints. The scrollbar's Value is the index of the first shown row, and a
 * mouse press maps its Y coordinate through ItemHeight onto a row counted from there. A derived
 * class paints through OffScreen, a bitmap the size of the control that is dropped on every resize
 * and rebuilt at its next read. _clearingItems is true only while Clear runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace BaseLine.Controls
{
    /// <summary>
    /// Base of the owner-drawn lists: holds the rows, the selected row, the vertical scrollbar and
    /// the OffScreen bitmap that a derived class paints. A tap on a row selects it.
    /// </summary>
    public class ListViewBase<T> : Control
    {
        /// <summary>
        /// Its Value is the first shown row; every change to it repaints through the handler added
        /// in the constructor.
        /// </summary>
        private readonly VScrollBar _scrollBar = new VScrollBar();
        private Bitmap _offScreen;
        private int _itemHeight = 20;
        /// <summary>
        /// -1 means no row is selected; Clear puts it back to -1.
        /// </summary>
        private int _selectedIndex = -1;

        //true doar cat timp se golesc randurile
        protected bool _clearingItems;

        public ListViewBase()
        {
            // Created first because the collection calls UpdateScrollBar and Invalidate on this
            // control whenever rows change.
            Items = new ItemCollection(this);
            _scrollBar.Dock = DockStyle.Right;
            // Hidden at the start; UpdateScrollBar shows it only when the rows overflow the
            // height.
            _scrollBar.Visible = false;
            _scrollBar.ValueChanged += delegate { Invalidate(); };
            Controls.Add(_scrollBar);
        }

        public Collection<T> Items { get; private set; }

        public int ItemHeight
        {
            get
            {
                return _itemHeight;
            }
            set
            {
                // Must be positive, since DrawCount, OnMouseDown and UpdateScrollBar divide by it;
                // a new height changes the page size and the overflow test, so the scrollbar is
                // recomputed.
                _itemHeight = value;
                UpdateScrollBar();
            }
        }

        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                // Any value is stored without a range check, and the control repaints.
                _selectedIndex = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The first row shown.
        /// </summary>
        public int ScrollPosition
        {
            get
            {
                return _scrollBar.Value;
            }
        }

        /// <summary>
        /// How many rows from ScrollPosition to draw, the last one possibly cut by the bottom edge.
        /// </summary>
        public int DrawCount
        {
            get
            {
                // With 4 rows, ScrollPosition 1, height 200 and ItemHeight 60: Min(4-1,
                // 200/60+1=4) gives 3. Max(0, ...) keeps the result from going negative when
                // ScrollPosition passes Count.
                return Math.Max(0, Math.Min(Items.Count - ScrollPosition, ClientSize.Height / ItemHeight + 1));
            }
        }

        public bool ScrollBarVisible
        {
            get
            {
                // With ItemHeight 60 and height 200, 3 rows need 180 and fit, while 4 rows need
                // 240 and overflow.
                return Items.Count * ItemHeight > ClientSize.Height;
            }
        }

        public int ScrollBarWidth
        {
            get
            {
                return _scrollBar.Width;
            }
        }

        /// <summary>
        /// The control's size; made anew when the size changes.
        /// </summary>
        protected Bitmap OffScreen
        {
            get
            {
                // Built only on demand; Max(1, ...) is needed because Bitmap throws for a zero
                // width or height, as in a control not yet laid out.
                if (_offScreen == null)
                {
                    _offScreen = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
                }
                return _offScreen;
            }
        }

        /// <summary>
        /// Skips null, so it can be called on a bitmap that was never created.
        /// </summary>
        public static void Dispose(IDisposable obiect)
        {
            if (obiect != null)
            {
                obiect.Dispose();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Dispose(_offScreen);
                _offScreen = null;
            }
            base.Dispose(disposing);
        }

        protected override void OnResize(EventArgs e)
        {
            // The old bitmap has the old size; clearing the field makes the next OffScreen read
            // build one of the new size, and rows per page change, so the scrollbar is recomputed.
            Dispose(_offScreen);
            _offScreen = null;
            UpdateScrollBar();
            base.OnResize(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // At ScrollPosition 0 with 60-pixel rows, Y 130 gives 130/60 = row 2; at
            // ScrollPosition 1, Y 10 gives row 1. A tap below the last row leaves the selection
            // unchanged.
            int index = ScrollPosition + e.Y / ItemHeight;
            if (index < Items.Count)
            {
                SelectedIndex = index;
            }
            base.OnMouseDown(e);
        }

        //scrollbar-ul apare doar cand randurile nu incap
        private void UpdateScrollBar()
        {
            // Maximum is the last row index and LargeChange the number of whole rows per page, at
            // least 1. The WinForms scrollbar lets the user reach Maximum - LargeChange + 1, so 4
            // rows with 3 per page scroll to 1.
            _scrollBar.Maximum = Math.Max(0, Items.Count - 1);
            _scrollBar.LargeChange = Math.Max(1, ClientSize.Height / ItemHeight);
            if (!ScrollBarVisible)
            {
                // When every row fits, it returns to the top so that no row stays hidden above.
                _scrollBar.Value = 0;
            }
            _scrollBar.Visible = ScrollBarVisible;
            Invalidate();
        }

        /// <summary>
        /// Insert and Remove change the count, so they recompute the scrollbar; SetItem keeps the
        /// count and only repaints.
        /// </summary>
        private class ItemCollection : Collection<T>
        {
            private readonly ListViewBase<T> _owner;

            public ItemCollection(ListViewBase<T> owner)
            {
                _owner = owner;
            }

            protected override void InsertItem(int index, T item)
            {
                base.InsertItem(index, item);
                _owner.UpdateScrollBar();
            }

            protected override void SetItem(int index, T item)
            {
                base.SetItem(index, item);
                _owner.Invalidate();
            }

            protected override void RemoveItem(int index)
            {
                base.RemoveItem(index);
                _owner.UpdateScrollBar();
            }

            protected override void ClearItems()
            {
                // Reset in finally, so the flag cannot stay true if clearing throws.
                _owner._clearingItems = true;
                try
                {
                    base.ClearItems();
                    // Writes the field directly rather than through SelectedIndex, because
                    // UpdateScrollBar invalidates the control anyway.
                    _owner._selectedIndex = -1;
                    _owner.UpdateScrollBar();
                }
                finally
                {
                    _owner._clearingItems = false;
                }
            }
        }
    }
}
