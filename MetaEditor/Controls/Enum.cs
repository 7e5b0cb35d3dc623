using System;
using System.Windows.Forms;

namespace MetaEditor.Controls
{
    /// <summary>
    /// Labelled input for an enum field: a list of the enum's names, and the field's name beside
    /// it. The input is given the raw value and the names only, so the value is taken as the
    /// position of its name: the first name is 0, the next 1, and so on. A value with no name at
    /// that position is listed as its number after the names and is kept unless another name is
    /// picked.
    /// </summary>
    public class Enum : UserControl
    {
        private DevComponents.DotNetBar.Controls.ComboBoxEx cmbValue;
        private System.Windows.Forms.Label label1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The enum's underlying type, from the overload the input was built with: byte, short, int
        /// or long.
        /// </summary>
        public Type type;

        /// <summary>
        /// The raw value last loaded.
        /// </summary>
        private long value;

        /// <summary>
        /// How many of the listed items are names.
        /// </summary>
        private int nameCount;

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
            this.cmbValue = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cmbValue
            // 
            this.cmbValue.DisplayMember = "Text";
            this.cmbValue.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbValue.FormattingEnabled = true;
            this.cmbValue.Location = new System.Drawing.Point(41, 3);
            this.cmbValue.Name = "cmbValue";
            this.cmbValue.Size = new System.Drawing.Size(242, 21);
            this.cmbValue.TabIndex = 0;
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
            // Enum
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbValue);
            this.Name = "Enum";
            this.Size = new System.Drawing.Size(370, 27);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The name becomes the label text, which ReturnName turns back into the field name.
        /// </summary>
        public Enum(byte value, string[] names, string name)
        {
            InitializeComponent();
            type = typeof(byte);
            label1.Text = name;
            Reload(value, names);
        }

        public Enum(short value, string[] names, string name)
        {
            InitializeComponent();
            type = typeof(short);
            label1.Text = name;
            Reload(value, names);
        }

        public Enum(int value, string[] names, string name)
        {
            InitializeComponent();
            type = typeof(int);
            label1.Text = name;
            Reload(value, names);
        }

        public Enum(long value, string[] names, string name)
        {
            InitializeComponent();
            type = typeof(long);
            label1.Text = name;
            Reload(value, names);
        }

        public void Reload(byte value, string[] names)
        {
            Reload((long)value, names);
        }

        public void Reload(short value, string[] names)
        {
            Reload((long)value, names);
        }

        public void Reload(int value, string[] names)
        {
            Reload((long)value, names);
        }

        /// <summary>
        /// Lists the names and selects the one at the value's position, or lists the value's
        /// number after them and selects that.
        /// </summary>
        public void Reload(long value, string[] names)
        {
            this.value = value;
            nameCount = names.Length;
            cmbValue.Items.Clear();
            cmbValue.Items.AddRange(names);
            if (value >= 0 && value < names.Length)
                cmbValue.SelectedIndex = (int)value;
            else
                cmbValue.SelectedIndex = cmbValue.Items.Add(value.ToString());
        }

        public string ReturnName()
        {
            // Spaces become underscores so the label maps back to the field name it was built
            // from.
            return label1.Text.Replace(' ', '_');
        }

        /// <summary>
        /// The position of the picked name, or the loaded value when no name is picked.
        /// </summary>
        private long Selected()
        {
            if (cmbValue.SelectedIndex >= 0 && cmbValue.SelectedIndex < nameCount)
                return cmbValue.SelectedIndex;
            return value;
        }

        public byte ReturnByteValue()
        {
            return (byte)Selected();
        }

        public short ReturnShortValue()
        {
            return (short)Selected();
        }

        public int ReturnIntValue()
        {
            return (int)Selected();
        }

        public long ReturnLongValue()
        {
            return Selected();
        }
    }
}
