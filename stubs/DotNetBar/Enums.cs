// Stand-in for DevComponents.DotNetBar (a commercial WinForms control suite, not available here):
// the enums that the editor's designer code assigns, with only the values it assigns. None is the
// value of a style that was never set.
namespace DevComponents.DotNetBar
{
    public enum eDotNetBarStyle
    {
        Office2007
    }

    /// <summary>
    /// The part of the colour scheme a style colour takes; StyleColor maps each to a system colour.
    /// </summary>
    public enum eColorSchemePart
    {
        None,
        PanelBackground,
        PanelBackground2,
        PanelBorder,
        PanelText,
        BarDockedBorder,
        ItemText
    }

    public enum eBorderType
    {
        None,
        SingleLine,
        RaisedInner
    }

    public enum eMenuVisibility
    {
        VisibleAlways
    }
}
