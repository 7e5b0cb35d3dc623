/*
 * Stores one recent file path as a settings object, exposed through FilePath with a description
 * and category, alongside a public menu item.
 */
using System.IO;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace Halo3Map
{
    public class RecentFiles : ISettings
    {
        string filePath;
        public ToolStripMenuItem MenuItem;

        [System.ComponentModel.Description("Recent File Path")]
        [System.ComponentModel.Category("General Settings")]
        public string FilePath
        {
            get { return filePath; }
            // Stores any value as given, including null or empty, with no checks.
            set { filePath = value; }
        }
    }
}
