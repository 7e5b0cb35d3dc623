// Stand-in for DevComponents.DotNetBar (a commercial WinForms control suite, not available here):
// ButtonX, a styled button. Everything the designer code sets on it (Text, Location, Size,
// AccessibleRole, Click...) is a plain Button member.
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class ButtonX : Button
    {
    }
}
