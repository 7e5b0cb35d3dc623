// Stand-in for DevComponents.DotNetBar (a commercial WinForms control suite, not available here):
// ExpandablePanel, a panel with a title strip. Here a plain Panel that draws its TitleText in a
// strip across its top and paints itself and the strip in the styles set on it. The callers hide
// its expand button and never collapse it, so it has no expand or collapse of its own.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class ExpandablePanel : Panel
    {
        private readonly ElementStyle style = new ElementStyle();
        private readonly ElementStyle titleStyle = new ElementStyle();
        private readonly ColorScheme colorScheme = new ColorScheme();
        private string titleText = "";

        public ExpandablePanel()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
            UpdatePadding();
        }

        /// <summary>
        /// The text shown in the title strip.
        /// </summary>
        public string TitleText
        {
            get { return titleText; }
            set
            {
                titleText = value ?? "";
                Invalidate();
            }
        }

        /// <summary>
        /// The style of the panel's body.
        /// </summary>
        public ElementStyle Style
        {
            get { return style; }
        }

        /// <summary>
        /// The style of the title strip.
        /// </summary>
        public ElementStyle TitleStyle
        {
            get { return titleStyle; }
        }

        public ColorScheme ColorScheme
        {
            get { return colorScheme; }
        }

        public eDotNetBarStyle ColorSchemeStyle { get; set; }

        /// <summary>
        /// The colour behind the panel's edges; a plain Panel has square edges, so it is only kept.
        /// </summary>
        public Color CanvasColor { get; set; }

        /// <summary>
        /// Whether the title strip shows an expand button; the stand-in draws none either way.
        /// </summary>
        public bool ExpandButtonVisible { get; set; }

        /// <summary>
        /// The height of the title strip, from the panel's font.
        /// </summary>
        public int TitleHeight
        {
            get { return Font.Height + 10; }
        }

        protected override void OnFontChanged(System.EventArgs e)
        {
            base.OnFontChanged(e);
            UpdatePadding();
        }

        /// <summary>
        /// Docked children fill the space below the title strip and inside the border; children
        /// placed by Location stay where they are put.
        /// </summary>
        private void UpdatePadding()
        {
            Padding = new Padding(1, TitleHeight, 1, 1);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            PaintArea(e.Graphics, ClientRectangle, style);
            Rectangle title = new Rectangle(0, 0, ClientSize.Width, TitleHeight);
            PaintArea(e.Graphics, title, titleStyle);
            Color text = titleStyle.ForeColor.Color.IsEmpty ? ForeColor : titleStyle.ForeColor.Color;
            using (Brush brush = new SolidBrush(text))
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = titleStyle.Alignment;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;
                format.FormatFlags = StringFormatFlags.NoWrap;
                e.Graphics.DrawString(titleText, Font, brush, title, format);
            }
        }

        private static void PaintArea(Graphics g, Rectangle area, ElementStyle style)
        {
            if (area.Width <= 0 || area.Height <= 0)
                return;
            using (Brush brush = new LinearGradientBrush(area, style.BackColor1.Color, style.BackColor2.Color, style.GradientAngle))
            {
                g.FillRectangle(brush, area);
            }
            if (style.Border == eBorderType.SingleLine)
                ControlPaint.DrawBorder(g, area, style.BorderColor.Color, ButtonBorderStyle.Solid);
            else if (style.Border == eBorderType.RaisedInner)
                ControlPaint.DrawBorder3D(g, area, Border3DStyle.RaisedInner);
        }
    }
}
