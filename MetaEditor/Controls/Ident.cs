using System;
using System.Windows.Forms;
using Halo3Map.Data;
using Halo3Map.Map;

namespace MetaEditor.Controls
{
    /// <summary>
    /// Labelled input for a tag reference field: a list of the map's tags, by class and path, with
    /// the tag the ident names selected, and the field's name beside it. Its first item stands for
    /// an ident that names no tag.
    /// </summary>
    public class Ident : UserControl
    {
        private DevComponents.DotNetBar.Controls.ComboBoxEx cmbTag;
        private System.Windows.Forms.Label label1;
        private System.ComponentModel.IContainer components = null;

        public Map map;

        /// <summary>
        /// The ident last loaded.
        /// </summary>
        private int ident;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.cmbTag = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cmbTag
            // 
            this.cmbTag.DisplayMember = "Text";
            this.cmbTag.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbTag.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTag.FormattingEnabled = true;
            this.cmbTag.Location = new System.Drawing.Point(41, 3);
            this.cmbTag.Name = "cmbTag";
            this.cmbTag.Size = new System.Drawing.Size(242, 21);
            this.cmbTag.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(289, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "label1";
            // 
            // Ident
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbTag);
            this.Name = "Ident";
            this.Size = new System.Drawing.Size(370, 27);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The name becomes the label text, which ReturnName turns back into the field name. Item
        /// i + 1 is the map's tag i.
        /// </summary>
        public Ident(int ident, string name, Map Map)
        {
            map = Map;
            InitializeComponent();
            label1.Text = name;
            cmbTag.Items.Add("<none>");
            if (map != null)
            {
                object[] tags = new object[map.Index.Metas.Count];
                for (int i = 0; i < tags.Length; i++)
                {
                    Meta meta = map.Index.Metas[i];
                    tags[i] = meta.TagClass == null ? "" : "[" + meta.TagClass + "] " + meta.FilePath;
                }
                cmbTag.Items.AddRange(tags);
            }
            Reload(ident);
        }

        /// <summary>
        /// Selects the tag the ident names (found with Map.FindIndexNumberByID), or the first item
        /// when it names none.
        /// </summary>
        public void Reload(int ident)
        {
            this.ident = ident;
            cmbTag.SelectedIndex = map == null ? 0 : map.FindIndexNumberByID(ident) + 1;
        }

        public string ReturnName()
        {
            // Spaces become underscores so the label maps back to the field name it was built
            // from.
            return label1.Text.Replace(' ', '_');
        }

        /// <summary>
        /// A reference to the selected tag: its class and ident. The editor is given only the
        /// ident, so the 8 bytes between them come back as zeros. With the first item selected, an
        /// ident that named no tag is kept as it was loaded, and one that named a tag becomes -1.
        /// </summary>
        public TagReference ReturnValue()
        {
            TagReference reference = new TagReference();
            reference.Unknown = new byte[8];
            if (cmbTag.SelectedIndex > 0)
            {
                Meta meta = map.Index.Metas[cmbTag.SelectedIndex - 1];
                reference.TagClass = meta.TagClass;
                reference.Ident = meta.ident;
            }
            else
                reference.Ident = map == null || map.FindIndexNumberByID(ident) == -1 ? ident : -1;
            return reference;
        }
    }
}
