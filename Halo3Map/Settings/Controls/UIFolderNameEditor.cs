/*
 * A property-grid editor for folder paths. When given a descriptor context it offers a modal
 * button that opens a folder browser seeded with the current value. It returns the chosen folder
 * with exactly one trailing separator. Cancelling, choosing a folder that does not exist, or
 * lacking a context, provider or instance leaves the value unchanged.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.IO;

namespace Halo3Map.Settings.Controls
{
    /// <summary>
    /// Picks a folder; the path it returns ends with a separator, since callers append file names
    /// straight to it.
    /// </summary>
    public class UIFolderNameEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null)
            {
                return UITypeEditorEditStyle.Modal;
            }

            return UITypeEditorEditStyle.None;
        }

        [RefreshProperties(RefreshProperties.All)]
        public override object EditValue(ITypeDescriptorContext context,
            IServiceProvider provider, object value)
        {
            if ((context == null) || (provider == null) ||
                (context.Instance == null)) return base.EditValue(provider, value);

            FolderBrowserDialog folderDialog = new FolderBrowserDialog();

            folderDialog.Description = "Select Folder";
            folderDialog.SelectedPath = (value as string);

            if (folderDialog.ShowDialog() == DialogResult.OK)
            {
                if (Directory.Exists(folderDialog.SelectedPath))
                {
                    // Trimming first means "C:\Maps\" and "C:\Maps" both come back as "C:\Maps\".
                    value = folderDialog.SelectedPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                }
            }
            return value;
        }
    }
}
