/*
 * A ListView that draws a centred message when it has no items and keeps a chosen item in view
 * across a batch of changes. BeginUpdate(FixedItem) records the visible top and/or bottom item
 * indexes on the outermost call. The matching outermost EndUpdate clamps those indexes, widens or
 * narrows them to the control's height, and scrolls them back into view with EnsureVisible.
 * WndProc paints the message after each background erase and clears it once items appear, saving
 * and restoring the grid line setting around it. SetColumnIcon sets header sort arrows through
 * Win32 messages.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Engineer.Controls
{
    #region Code

    public class WatermarklListView : ListView
    {
        /// <summary>
        /// Index of the item held at the bottom edge, or -1 for none. It is set only inside a
        /// batch.
        /// </summary>
        private int bottomItemIndex = -1;
        private object clientAreaMutex = new object();
        private int topItemIndex = -1;
        /// <summary>
        /// Starts at -1, meaning no batch is open. The outermost BeginUpdate brings it to 0, and
        /// the matching EndUpdate returns it to -1.
        /// </summary>
        private int updateCount = -1;

        #region BeginUpdate

        // A second method extracted out to allow easy overriding change fixed item behaviour
        public new void BeginUpdate()
        {
            // FixedItem.None skips the position capture, so a plain BeginUpdate only counts
            // nesting.
            BeginUpdate(FixedItem.None);
        }

        /// <summary>
        /// Every call forwards to base.BeginUpdate. Only the outermost call (count now 0) with a
        /// position records indexes, so nested calls cannot overwrite the saved view.
        /// </summary>
        public void BeginUpdate(FixedItem position)
        {
            base.BeginUpdate();

            UpdateCount += 1;

            if (UpdateCount == 0 && position != FixedItem.None)
            {
                lock (clientAreaMutex)
                {
                    int top, bottom;

                    top = -1;
                    bottom = -1;

                    if (Items.Count > 0)
                    {
                        if (position == FixedItem.Top || position == FixedItem.Middle)
                        {
                            // Finds the first item whose top is at least one font height down. For
                            // example, with Font.Height 15, item 0 at Y=5 and item 1 at Y=25, top
                            // becomes 1. The loop stops at the last index, so top is always a
                            // valid index.
                            for (top = 0; top < Items.Count - 1; top++)
                                if (Items[top].Bounds.Y >= Font.Height)
                                    break;
                        }

                        // Finds the first item whose bottom edge reaches the control's height. Top
                        // only leaves bottom at -1, and Bottom only leaves top at -1.
                        if (position == FixedItem.Bottom || position == FixedItem.Middle)
                        {
                            // Middle starts scanning at top because the bottom item cannot come
                            // before it.
                            bottom = position == FixedItem.Middle ? top : 0;

                            for (; bottom < Items.Count - 1; bottom++)
                                if (Items[bottom].Bounds.Y + Items[bottom].Bounds.Height >= Height)
                                    break;
                        }
                    }
                    TopItemIndex = top;
                    BottomItemIndex = bottom;
                }
            }
        }

        #endregion BeginUpdate

        #region EndUpdate

        /// <summary>
        /// Only the call that brings the count back to -1 restores the view. This pairs it with the
        /// BeginUpdate that captured the positions.
        /// </summary>
        public new void EndUpdate()
        {
            UpdateCount -= 1;

            if (UpdateCount == -1)
            {
                lock (clientAreaMutex)
                {
                    int top, bottom, height;

                    top = TopItemIndex;
                    bottom = BottomItemIndex;

                    // Get a sanitity check out the way
                    if (Items.Count == 0)
                    {
                        top = -1;
                        bottom = -1;
                    }
                    if (top != -1 && top >= Items.Count)
                        top = Items.Count - 1;
                    if (bottom != -1 && bottom >= Items.Count)
                        bottom = Items.Count - 1;
                    if ((bottom != -1 && top >= bottom))
                    {
                        top = bottom;
                        bottom = -1;
                    }

                    // Stage 1 sort out fornt and end position sizes
                    if (top != -1 && bottom != -1)
                    {
                        // Get some start values
                        height = Items[bottom].Bounds.Y + Items[bottom].Bounds.Height -
                            Items[top].Bounds.Y;

                        // Equal Y means both items sit in one row. Both are dropped, so no
                        // scrolling is done.
                        if (Items[bottom].Bounds.Y == Items[top].Bounds.Y)
                        {
                            // *should* only happen in icon view
                            top = -1;
                            bottom = -1;
                        }
                        else if (height < Bounds.Height)
                        {
                            // Move outward items until we have the entire control
                            // full of items, we might still fall short so we'll fix
                            // that in step 2
                            while (height < Height)
                            {
                                top--;
                                bottom++;

                                if (top < 0)
                                {
                                    top = 0;
                                    bottom = -1;
                                    break;
                                }
                                if (bottom >= Items.Count)
                                {
                                    bottom = Items.Count - 1;
                                    top = -1;
                                    break;
                                }

                                height = Items[bottom].Bounds.Y + Items[bottom].Bounds.Height -
                                    Items[top].Bounds.Y;
                            }
                        }
                        else
                        {
                            // Shrinks inward until the span fits. If the indexes meet, only one
                            // item is kept, as top.
                            while (height > Height)
                            {
                                top++;
                                bottom--;

                                if (top >= bottom)
                                {
                                    top = bottom;
                                    bottom = -1;
                                    break;
                                }

                                height = Items[bottom].Bounds.Y + Items[bottom].Bounds.Height -
                                    Items[top].Bounds.Y;
                            }
                        }
                    }

                    // Stage 2, setup scrolling
                    if (top != -1 && bottom == -1)
                    {
                        EnsureVisible(Items.Count - 1);
                        EnsureVisible(top);
                    }
                    else if (top == -1 && bottom != -1)
                    {
                        EnsureVisible(0);
                        EnsureVisible(bottom);
                    }
                    else if (top != -1 && bottom != -1)
                    {
                        // Bottom is shown first and top last, so top stays visible when both do
                        // not fit.
                        EnsureVisible(bottom);
                        EnsureVisible(top);
                    }

                    // Cleared so the next batch starts with no saved positions.
                    TopItemIndex = -1;
                    BottomItemIndex = -1;
                }
            }
            // Runs on every call to pair with each base.BeginUpdate, even nested ones.
            base.EndUpdate();
        }

        #endregion EndUpdate

        #region SetColumnIcon

        /// <summary>
        /// Gets the header control's handle, then sends HDM_SETITEM for the column's index with
        /// only HDI_FORMAT in the mask, so only fmt is applied. SortOrder.None adds no sort flag,
        /// which leaves the header without an arrow. Any exception is swallowed and the header
        /// stays as it was.
        /// </summary>
        public void SetColumnIcon(ColumnHeader column, SortOrder order)
        {
            try
            {
                IntPtr hwndControl = SendMessage(Handle, (int)Win32Message.LVM_GETHEADER,
                        IntPtr.Zero, IntPtr.Zero);

                ComCtlHDITEM hdItem = new ComCtlHDITEM();
                hdItem.mask = (int)ComCtlHeaderItem.HDI_FORMAT;

                // May need aditional depending on column type
                hdItem.fmt = (int)ComCtlHeaderFormat.HDF_STRING;

                // Mirror if the control is RTL
                if (RightToLeft == RightToLeft.Yes)
                    hdItem.fmt |= (int)ComCtlHeaderFormat.HDF_RTLREADING;

                switch (column.TextAlign)
                {
                    case HorizontalAlignment.Left:
                        // Left and centred columns put the image on the right, so it does not
                        // cover the start of the text.
                        hdItem.fmt |= (int)ComCtlHeaderFormat.HDF_LEFT;
                        hdItem.fmt |= (int)ComCtlHeaderFormat.HDF_BITMAP_ON_RIGHT;
                        break;
                    case HorizontalAlignment.Right:
                        hdItem.fmt |= (int)ComCtlHeaderFormat.HDF_RIGHT;
                        break;
                    case HorizontalAlignment.Center:
                        hdItem.fmt |= (int)ComCtlHeaderFormat.HDF_CENTER;
                        hdItem.fmt |= (int)ComCtlHeaderFormat.HDF_BITMAP_ON_RIGHT;
                        break;
                }

                // Add in the requested sort icon
                switch (order)
                {
                    case SortOrder.Ascending:
                        hdItem.fmt |= (int)ComCtlHeaderFormat.HDF_SORTUP;
                        break;
                    case SortOrder.Descending:
                        hdItem.fmt |= (int)ComCtlHeaderFormat.HDF_SORTDOWN;
                        break;
                }

                // Set the icon
                SendMessage2_ListViewHeader(
                    hwndControl, (int)Win32Message.HDM_SETITEM, new IntPtr(column.Index), ref hdItem);
            }
            catch (Exception)
            {
                // Don't die
            }
        }

        #endregion SetColumnIcon

        #region Utility classes

        /// <summary>
        /// The field order is the layout marshalled by reference to SendMessage, so the fields must
        /// not be reordered.
        /// </summary>
        private struct ComCtlHDITEM
        {
            public int mask;
            public int cxy;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pszText;
            public IntPtr hbm;
            public int cchTextMax;
            public int fmt;
            public int lParam;
            public int iImage;
            public int iOrder;
        }

        /// <summary>
        /// Values are combined with OR into the fmt field of ComCtlHDITEM.
        /// </summary>
        [Flags]
        private enum ComCtlHeaderFormat
        {
            HDF_BITMAP = 0x2000,
            HDF_BITMAP_ON_RIGHT = 0x1000,
            HDF_CENTER = 0x0002,
            HDF_IMAGE = 0x0800,
            HDF_JUSTIFYMASK = 0x0003,
            HDF_LEFT = 0x0000,
            HDF_OWNERDRAW = 0x8000,
            HDF_RIGHT = 0x0001,
            HDF_RTLREADING = 0x0004,
            HDF_SORTDOWN = 0X0200,
            HDF_SORTUP = 0x0400,
            HDF_STRING = 0x4000
        }

        private enum ComCtlHeaderItem
        {
            HDI_BITMAP = 0x0010,
            HDI_DI_SETITEM = 0x0040,
            HDI_FILTER = 0x0100,
            HDI_FORMAT = 0x0004,
            HDI_HEIGHT = 0x0001,// width
            HDI_IMAGE = 0x0020,
            HDI_LPARAM = 0x0008,
            HDI_ORDER = 0x0080,
            HDI_TEXT = 0x0002,
            HDI_WIDTH = 0x0001
        }

        private enum ComCtlScrollbar
        {
            SB_HORZ = 0,
            SB_VERT = 1,
        };

        /// <summary>
        /// Which saved item BeginUpdate keeps in view. Middle keeps both a top and a bottom item.
        /// </summary>
        public enum FixedItem
        {
            Top,
            Middle,
            Bottom,
            None,
        }

        private enum Win32Message
        {
            HDM_GETIMAGELIST = 0x1209,
            HDM_GETITEM = 0x120B,
            HDM_SETIMAGELIST = 0x1208,
            HDM_SETITEM = 0x120C,
            LVM_GETHEADER = 0x101F,
            LVM_SETSCROLL = 0x1014,
            WM_COLUMNADJ = 0x101F,// Dragging divider between headers
            WM_DRAGSCROLL = 0x004E,
            WM_ERASEBKGND = 0x0014,
            WM_HSCROLL = 0x0114,
            WM_MOUSEWHEEL = 0x020A,
            WM_NCPAINT = 0x0085,
            WM_PAINT = 0x000F,
            WM_THEMEPAINT = 0x1012
        }

        [DllImport("user32", EntryPoint = "GetScrollPos")]
        public static extern int GetScrollPos(IntPtr handle, int scrollbar);

        [DllImport("user32", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessage(IntPtr handle, int type, IntPtr first, IntPtr second);

        [DllImport("user32", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessage2_ListViewHeader(IntPtr handle, int type, IntPtr first, ref ComCtlHDITEM second);

        #endregion Utility classes

        #region General properties

        protected int BottomItemIndex
        {
            get { return bottomItemIndex; }
            private set { bottomItemIndex = value; }
        }

        public bool DoubleBuffering
        {
            get { return doubleBuffering; }
            set { doubleBuffering = value; }
        }

        /// <summary>
        /// While the message is shown, the real grid lines are off. A value set then is stored in
        /// RestoreGridLines and applied when the message is cleared.
        /// </summary>
        public new bool GridLines
        {
            get
            {
                if (!WatermarkVisible)
                    return base.GridLines;
                else
                    return RestoreGridLines;
            }
            set
            {
                if (WatermarkVisible)
                    RestoreGridLines = value;
                else
                {
                    base.GridLines = value;
                }
            }
        }

        protected bool RestoreGridLines
        {
            get { return restoreGridLines; }
            private set { restoreGridLines = value; }
        }

        public new bool ShowGroups
        {
            get { return base.ShowGroups; }
            set
            {
                // When groups go from on to off with grid lines and items present, this scrolls to
                // the last item and then to the first before the switch.
                if (base.ShowGroups && !value)
                {
                    if (base.GridLines && Items.Count > 0)
                    {
                        lock (clientAreaMutex)
                        {
                            EnsureVisible(Items.Count - 1);
                            EnsureVisible(0);
                        }
                    }
                }

                base.ShowGroups = value;
            }
        }

        protected int TopItemIndex
        {
            get { return topItemIndex; }
            private set { topItemIndex = value; }
        }

        protected int UpdateCount
        {
            get { return updateCount; }
            private set { updateCount = value; }
        }

        public Brush WatermarkBrush
        {
            get
            {
                // A null brush falls back to SystemBrushes.ControlText.
                if (watermarkBrush == null)
                    return SystemBrushes.ControlText;
                else
                    return watermarkBrush;
            }
            set { watermarkBrush = value; }
        }

        public string WatermarkMessage
        {
            get
            {
                return watermarkMessage;
            }
            set
            {
                watermarkMessage = value;
            }
        }

        public bool WatermarkVisible
        {
            get
            {
                return watermarkVisible;
            }
            set
            {
                watermarkVisible = value;
            }
        }

        #endregion General properties

        #region SendWinMessage override

        /// <summary>
        /// Fixed pixel offset from the top at which the message is drawn.
        /// </summary>
        private const int WatermarkY = 40;

        private bool doubleBuffering;
        private bool restoreGridLines;
        private Brush watermarkBrush;
        private string watermarkMessage;
        private bool watermarkVisible;

        protected override void WndProc(ref Message m)
        {
            // Runs the default handling first, so the message is drawn after the background is
            // erased rather than being wiped by it.
            base.WndProc(ref m);

            switch (m.Msg)
            {
                case (int)Win32Message.WM_ERASEBKGND:
                    // Items have appeared while the message shows. This restores double buffering
                    // if it was requested, restores grid lines, and invalidates to repaint without
                    // the message.
                    if (this.WatermarkVisible && Items.Count > 0)
                    {
                        if (this.DoubleBuffering)
                            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
                        base.GridLines = restoreGridLines;
                        this.Invalidate();
                        this.WatermarkVisible = false;
                    }
                    else if (WatermarkMessage != null && Items.Count == 0)
                    {
                        // Only on the first draw are the grid lines saved and turned off.
                        // Otherwise a later erase would store the already-off state.
                        if (!this.WatermarkVisible)
                        {
                            base.SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
                            this.RestoreGridLines = base.GridLines;
                            base.GridLines = false;
                        }

                        // Draws straight onto the window. Centring example: Width 300 and text
                        // width 100 give x = (300 - 100) / 2 = 100.
                        Graphics graphics = this.CreateGraphics();

                        int x = 0;
                        x = (this.Width - (graphics.MeasureString(WatermarkMessage, this.Font).ToSize().Width));
                        x = x / 2;
                        graphics.DrawString(WatermarkMessage, this.Font, WatermarkBrush, x, WatermarkY);
                        graphics.Dispose();

                        WatermarkVisible = true;
                    }
                    break;
                case (int)Win32Message.WM_DRAGSCROLL:
                case (int)Win32Message.WM_THEMEPAINT:
                case (int)Win32Message.WM_COLUMNADJ:
                case (int)Win32Message.WM_MOUSEWHEEL:
                case (int)Win32Message.WM_HSCROLL:
                    // While the message is shown, scrolling, column and theme messages force a
                    // repaint. The erase then redraws the message at its fixed position.
                    if (this.WatermarkVisible)
                    {
                        this.Invalidate();
                    }
                    break;
            }
        }

        #endregion SendWinMessage override
    }

    #endregion Code
}
