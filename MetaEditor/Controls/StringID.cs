using System;
using System.Windows.Forms;
using Halo3Map.Map;

namespace MetaEditor.Controls
{
    /// <summary>
    /// Labelled view of a string id field: the map's string at the id's index, and the field's name
    /// beside it. The string is only shown; nothing reads a value back from this input.
    /// </summary>
    public class StringID : UserControl
    {
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label1;
        private System.ComponentModel.IContainer components = null;

        public Map map;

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
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(41, 3);
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(242, 20);
            this.textBox1.TabIndex = 0;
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
            // StringID
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Name = "StringID";
            this.Size = new System.Drawing.Size(370, 26);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The name becomes the label text, which ReturnName turns back into the field name. An
        /// index outside the map's strings table shows an empty box.
        /// </summary>
        public StringID(int index, string name, Map Map)
        {
            map = Map;
            InitializeComponent();
            label1.Text = name;
            Reload(index);
        }

        public void Reload(int index)
        {
            textBox1.Text = map != null && index >= 0 && index < map.StringsTable.Count ? map.StringsTable[index] : "";
        }

        public string ReturnName()
        {
            // Spaces become underscores so the label maps back to the field name it was built
            // from.
            return label1.Text.Replace(' ', '_');
        }
    }
}
