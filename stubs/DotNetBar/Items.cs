// Stand-in for DevComponents.DotNetBar (a commercial WinForms control suite, not available here):
// ButtonItem and ControlContainerItem, the items that its bars and menus hold. MetaView creates one
// of each and sets them up but puts them in no bar or menu, so nothing shows them: they keep their
// values, and a ControlContainerItem holds its Control.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class ButtonItem : Component
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public Image Image { get; set; }
        public Size ImageFixedSize { get; set; }
        public int ImagePaddingHorizontal { get; set; }
        public bool Checked { get; set; }
        public string OptionGroup { get; set; }
    }

    public class ControlContainerItem : Component
    {
        public string Name { get; set; }

        /// <summary>
        /// The control that the item hosts in its bar or menu; null for none.
        /// </summary>
        public Control Control { get; set; }

        public bool AllowItemResize { get; set; }
        public eMenuVisibility MenuVisibility { get; set; }
    }
}
