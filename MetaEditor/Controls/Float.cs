using System;
using System.Windows.Forms;

namespace MetaEditor.Controls
{
    /// <summary>
    /// Labelled input for a float or double field: a text box holding the number, and the field's
    /// name beside it. The number is written in its round-trip form, so a value that is not edited
    /// comes back exactly as it was loaded.
    /// </summary>
    public class Float : UserControl
    {
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The type of the value the input was built from: float or double.
        /// </summary>
        public Type type;

        /// <summary>
        /// The value last loaded, given back when the text is not a number.
        /// </summary>
        private double value;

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
            // Float
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Name = "Float";
            this.Size = new System.Drawing.Size(370, 26);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The name becomes the label text, which ReturnName turns back into the field name.
        /// </summary>
        public Float(float value, string name)
        {
            InitializeComponent();
            type = typeof(float);
            label1.Text = name;
            Reload(value);
        }

        public Float(double value, string name)
        {
            InitializeComponent();
            type = typeof(double);
            label1.Text = name;
            Reload(value);
        }

        public void Reload(float value)
        {
            this.value = value;
            textBox1.Text = value.ToString("R");
        }

        public void Reload(double value)
        {
            this.value = value;
            textBox1.Text = value.ToString("R");
        }

        public string ReturnName()
        {
            // Spaces become underscores so the label maps back to the field name it was built
            // from.
            return label1.Text.Replace(' ', '_');
        }

        /// <summary>
        /// The value comes back boxed as the type it was loaded as, float or double, so
        /// FieldInfo.SetValue accepts it. Text that is not a number gives back the loaded value.
        /// </summary>
        public object ReturnValue()
        {
            if (type == typeof(float))
            {
                float f;
                if (!float.TryParse(textBox1.Text, out f))
                    f = (float)value;
                return f;
            }
            double d;
            if (!double.TryParse(textBox1.Text, out d))
                d = value;
            return d;
        }
    }
}
