namespace Engineer.Controls
{
    partial class PreviewImageViewer
    {
        private System.ComponentModel.IContainer components = null;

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
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.ribbonClientPanel1 = new DevComponents.DotNetBar.Ribbon.RibbonClientPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.btnInject = new DevComponents.DotNetBar.ButtonX();
            this.btnExtract = new DevComponents.DotNetBar.ButtonX();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.ribbonClientPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(26, 17);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(463, 152);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // ribbonClientPanel1
            // 
            this.ribbonClientPanel1.CanvasColor = System.Drawing.SystemColors.Control;
            this.ribbonClientPanel1.Controls.Add(this.label1);
            this.ribbonClientPanel1.Controls.Add(this.btnInject);
            this.ribbonClientPanel1.Controls.Add(this.btnExtract);
            this.ribbonClientPanel1.Controls.Add(this.pictureBox1);
            this.ribbonClientPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ribbonClientPanel1.Location = new System.Drawing.Point(0, 0);
            this.ribbonClientPanel1.Name = "ribbonClientPanel1";
            this.ribbonClientPanel1.Size = new System.Drawing.Size(518, 223);
            this.ribbonClientPanel1.Style.Class = "RibbonClientPanel";
            this.ribbonClientPanel1.TabIndex = 5;
            this.ribbonClientPanel1.Text = "ribbonClientPanel1";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(34, 192);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Format";
            // 
            // btnInject
            // 
            this.btnInject.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnInject.Location = new System.Drawing.Point(394, 185);
            this.btnInject.Name = "btnInject";
            this.btnInject.Size = new System.Drawing.Size(95, 26);
            this.btnInject.TabIndex = 6;
            this.btnInject.Text = "Inject";
            this.btnInject.Click += new System.EventHandler(this.btnInject_Click);
            // 
            // btnExtract
            // 
            this.btnExtract.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnExtract.Location = new System.Drawing.Point(281, 185);
            this.btnExtract.Name = "btnExtract";
            this.btnExtract.Size = new System.Drawing.Size(95, 26);
            this.btnExtract.TabIndex = 5;
            this.btnExtract.Text = "Extract";
            this.btnExtract.Click += new System.EventHandler(this.btnExtract_Click);
            // 
            // PreviewImageViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ribbonClientPanel1);
            this.Name = "PreviewImageViewer";
            this.Size = new System.Drawing.Size(518, 223);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ribbonClientPanel1.ResumeLayout(false);
            this.ribbonClientPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox pictureBox1;
        private DevComponents.DotNetBar.Ribbon.RibbonClientPanel ribbonClientPanel1;
        private System.Windows.Forms.Label label1;
        private DevComponents.DotNetBar.ButtonX btnInject;
        private DevComponents.DotNetBar.ButtonX btnExtract;
    }
}
