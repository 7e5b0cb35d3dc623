/*
 * Shows a preview image taken from a BLF map image, lets the user save it as JPEG or PNG, and
 * writes a chosen image file back into the BLF data. The constructor keeps the map image's input
 * stream, and the inject handler writes through that stream's writer, so injection changes that
 * stream's bytes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Halo3Map.BLF;
using Halo3Map.IO;
using System.IO;
using System.Drawing.Imaging;

namespace Engineer.Controls
{
    public partial class PreviewImageViewer : UserControl
    {
        public EndianIO blfStream;
        public PreviewImageViewer(mapImage mi)
        {
            InitializeComponent();

            blfStream = mi.InputStream;
            pictureBox1.Image = mi.image;
            // mi.image must be non-null here, since its width and height are read for the label.
            label1.Text = "Width " + mi.image.Width.ToString() + " Height " + mi.image.Height.ToString();
        }

        private void btnExtract_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfdExtract = new SaveFileDialog();
            sfdExtract.Filter = "JPEG Image|*.jpg|PNG Image|*.png";
            if (sfdExtract.ShowDialog() == DialogResult.OK)
            {
                using (FileStream extractFile = new FileStream(sfdExtract.FileName, FileMode.Create))
                {
                    // FilterIndex is 1-based and follows the Filter order, so 1 saves JPEG and 2
                    // saves PNG, whatever extension the typed file name has.
                    if (sfdExtract.FilterIndex == 1)
                        pictureBox1.Image.Save(extractFile, ImageFormat.Jpeg);
                    else if (sfdExtract.FilterIndex == 2)
                        pictureBox1.Image.Save(extractFile, ImageFormat.Png);
                }
                MessageBox.Show("Success");
            }
        }

        private void btnInject_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofdInject = new OpenFileDialog();
            ofdInject.Filter = "JPEG Image|*.jpg|PNG Image|*.png";
            if (ofdInject.ShowDialog() == DialogResult.OK)
            {
                using (FileStream injectFile = new FileStream(ofdInject.FileName, FileMode.Open))
                {
                    // The chosen file is copied byte for byte without decoding, so its contents
                    // are not checked against the selected filter.
                    BinaryReader injectReader = new BinaryReader(injectFile);
                    // The 32-bit length goes at offset 64, where mapImage reads it, and the image
                    // data at 68, so a 20,000-byte file fills offsets 68 to 20,067.
                    blfStream.Out.BaseStream.Position = 64;
                    blfStream.Out.Write((int)injectFile.Length);
                    blfStream.Out.BaseStream.Position = 68;
                    byte[] imageBytes = new byte[injectFile.Length];
                    imageBytes = injectReader.ReadBytes((int)injectFile.Length);
                    blfStream.Out.Write(imageBytes);
                }
            }
        }
    }
}
