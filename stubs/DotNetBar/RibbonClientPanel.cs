// Stand-in for DevComponents.DotNetBar (a commercial WinForms control suite, not available here):
// Ribbon.RibbonClientPanel, the panel under a ribbon. A plain Panel keeping the style values set
// on it.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Ribbon
{
    public class RibbonClientPanel : Panel
    {
        private readonly ElementStyle style = new ElementStyle();

        /// <summary>
        /// The colour behind the panel's edges; a plain Panel has square edges, so it is only kept.
        /// </summary>
        public Color CanvasColor { get; set; }

        public ElementStyle Style
        {
            get { return style; }
        }
    }
}
