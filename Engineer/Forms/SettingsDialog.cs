/*
 * Shows the shared AppSettings.Settings object in a property grid and closes with OK or Cancel. OK
 * saves whatever the grid changed. Cancel calls AppSettings.Load to return to the saved values.
 */
using System;
using System.Windows.Forms;

namespace Engineer.Forms
{
    /// <summary>
    /// Edits the program's settings; OK saves them, Cancel loads the saved ones back.
    /// </summary>
    public class SettingsDialog : Form
    {
        #region Windows Forms Junk
        public PropertyGrid propertyGrid;
        public Button btnOK;
        private Button btnCancel;
        #endregion

        public SettingsDialog()
        {
            InitializeComponent();
            // The grid edits this object in place, so each change is live before either button is
            // pressed.
            propertyGrid.SelectedObject = AppSettings.Settings;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            AppSettings.Save();
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            AppSettings.Load();
            DialogResult = DialogResult.Cancel;
        }

        #region Windows Forms Junk
        private void InitializeComponent()
        {
            propertyGrid = new System.Windows.Forms.PropertyGrid();
            btnOK = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            SuspendLayout();
            //
            // propertyGrid
            //
            propertyGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            propertyGrid.Location = new System.Drawing.Point(12, 12);
            propertyGrid.Name = "propertyGrid";
            propertyGrid.Size = new System.Drawing.Size(420, 380);
            propertyGrid.TabIndex = 0;
            //
            // btnOK
            //
            btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btnOK.Location = new System.Drawing.Point(276, 402);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 1;
            btnOK.Text = "OK";
            btnOK.Click += new System.EventHandler(btnOK_Click);
            //
            // btnCancel
            //
            btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btnCancel.Location = new System.Drawing.Point(357, 402);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "Cancel";
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            //
            // SettingsDialog
            //
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(444, 437);
            Controls.Add(propertyGrid);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            Name = "SettingsDialog";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Settings";
            ResumeLayout(false);
        }
        #endregion
    }
}
