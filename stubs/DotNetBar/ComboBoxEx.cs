// Stand-in for DevComponents.DotNetBar (a commercial WinForms control suite, not available here):
// Controls.ComboBoxEx, a styled combo box.
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    public class ComboBoxEx : ComboBox
    {
        /// <summary>
        /// The designer code sets DrawMode.OwnerDrawFixed and draws nothing itself, so each item is
        /// drawn here as its plain text; a DrawItem handler, if added, still runs afterwards.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, e.Bounds, e.ForeColor,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
