// Stand-in for DevComponents.DotNetBar (a commercial WinForms control suite, not available here):
// the style objects that the designer code fills in on ExpandablePanel and RibbonClientPanel.
using System.Drawing;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// A colour named by its part of the colour scheme. The stand-in's scheme is the system colours.
    /// </summary>
    public class StyleColor
    {
        public eColorSchemePart ColorSchemePart { get; set; }

        /// <summary>
        /// The system colour of the part; Color.Empty (drawn as nothing) when no part is set.
        /// </summary>
        public Color Color
        {
            get
            {
                switch (ColorSchemePart)
                {
                    case eColorSchemePart.PanelBackground:
                        return SystemColors.Control;
                    case eColorSchemePart.PanelBackground2:
                        return SystemColors.ControlLight;
                    case eColorSchemePart.PanelBorder:
                    case eColorSchemePart.BarDockedBorder:
                        return SystemColors.ControlDark;
                    case eColorSchemePart.PanelText:
                    case eColorSchemePart.ItemText:
                        return SystemColors.ControlText;
                    default:
                        return Color.Empty;
                }
            }
        }
    }

    /// <summary>
    /// How a panel or its title strip is drawn: a gradient from BackColor1 to BackColor2 at
    /// GradientAngle degrees, a border, and the text's colour and alignment.
    /// </summary>
    public class ElementStyle
    {
        private readonly StyleColor backColor1 = new StyleColor();
        private readonly StyleColor backColor2 = new StyleColor();
        private readonly StyleColor borderColor = new StyleColor();
        private readonly StyleColor foreColor = new StyleColor();

        public StyleColor BackColor1 { get { return backColor1; } }
        public StyleColor BackColor2 { get { return backColor2; } }
        public StyleColor BorderColor { get { return borderColor; } }
        public StyleColor ForeColor { get { return foreColor; } }
        public eBorderType Border { get; set; }
        public int GradientAngle { get; set; }
        public StringAlignment Alignment { get; set; }

        /// <summary>
        /// The name of a predefined style; kept, not looked up (the stand-in has none).
        /// </summary>
        public string Class { get; set; }
    }

    /// <summary>
    /// The colour scheme of an ExpandablePanel. Only the member the designer code sets is here: the
    /// border drawn round items at design time, which the running program never shows.
    /// </summary>
    public class ColorScheme
    {
        public Color ItemDesignTimeBorder { get; set; }
    }
}
