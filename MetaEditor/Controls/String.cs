using System;
using System.Windows.Forms;

namespace MetaEditor.Controls
{
    /// <summary>
    /// Labelled input for a string, char or char[] field: a text box holding the text, and the
    /// field's name beside it.
    /// </summary>
    public class String : UserControl
    {
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The type of the value the input was built from: string, char or char[].
        /// </summary>
        public Type type;

        /// <summary>
        /// For char[], the array loaded: given back as it was while its text is not edited, else
        /// the text padded with nulls to its length.
        /// </summary>
        private char[] chars;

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
            // String
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Name = "String";
            this.Size = new System.Drawing.Size(370, 26);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The name becomes the label text, which ReturnName turns back into the field name.
        /// </summary>
        public String(string value, string name)
        {
            InitializeComponent();
            type = typeof(string);
            label1.Text = name;
            Reload(value);
        }

        /// <summary>
        /// A char takes one character.
        /// </summary>
        public String(char value, string name)
        {
            InitializeComponent();
            type = typeof(char);
            label1.Text = name;
            textBox1.MaxLength = 1;
            Reload(value);
        }

        /// <summary>
        /// A char[] takes as many characters as the array loaded holds.
        /// </summary>
        public String(char[] value, string name)
        {
            InitializeComponent();
            type = typeof(char[]);
            label1.Text = name;
            Reload(value);
        }

        public void Reload(string value)
        {
            textBox1.Text = value ?? "";
        }

        /// <summary>
        /// A null char shows as an empty box.
        /// </summary>
        public void Reload(char value)
        {
            textBox1.Text = value == '\0' ? "" : value.ToString();
        }

        /// <summary>
        /// The characters up to the first null are shown.
        /// </summary>
        public void Reload(char[] value)
        {
            chars = value;
            textBox1.MaxLength = value.Length;
            textBox1.Text = Shown(value);
        }

        private static string Shown(char[] value)
        {
            string text = new string(value);
            int end = text.IndexOf('\0');
            return end < 0 ? text : text.Substring(0, end);
        }

        public string ReturnName()
        {
            // Spaces become underscores so the label maps back to the field name it was built
            // from.
            return label1.Text.Replace(' ', '_');
        }

        public string ReturnStringValue()
        {
            return textBox1.Text;
        }

        /// <summary>
        /// An empty box gives a null char.
        /// </summary>
        public char ReturnCharValue()
        {
            return textBox1.Text.Length == 0 ? '\0' : textBox1.Text[0];
        }

        public char[] ReturnCharArrayValue()
        {
            if (Shown(chars) == textBox1.Text)
                return (char[])chars.Clone();
            char[] value = new char[Math.Max(chars.Length, textBox1.Text.Length)];
            textBox1.Text.CopyTo(0, value, 0, textBox1.Text.Length);
            return value;
        }
    }
}
