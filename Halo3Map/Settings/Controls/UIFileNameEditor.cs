/*
 * Lets a PropertyGrid edit a string property by browsing for a file. The modal edit style gives
 * the property a browse button, and EditValue shows an open-file dialog seeded with the current
 * path, returning either the chosen path or the old value.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel;
using System.IO;

namespace Halo3Map.Settings.Controls
{
    public class UIFileNameEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Without a context the style is None, so no dialog is offered.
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
            // If the context, provider or instance is missing, the base editor handles the call,
            // and it returns value unchanged.
            if ((context == null) || (provider == null) ||
                (context.Instance == null)) return base.EditValue(provider, value);

            FileDialog fileDialog = new OpenFileDialog();

            fileDialog.CheckFileExists = true;
            fileDialog.CheckPathExists = true;
            fileDialog.Title = "Select Filename";
            fileDialog.FileName = (value as string);
            fileDialog.Filter = "All Files (*.*)|*.*";

            // If the dialog is cancelled, or the chosen name does not exist, the original value is
            // returned and the property stays unchanged.
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                if (File.Exists(fileDialog.FileName))
                {
                    value = fileDialog.FileName;
                }
            }
            return value;
        }
    }
}
