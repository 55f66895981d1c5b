/*
 * A borderless, topmost loading window that shows a caller-supplied message and, if the file
 * exists, an image loaded from disk.
 */
using System.Windows.Forms;

namespace CallaZo.InventorAddin
{
    public class LoadingForm : Form
    {
        private Label label1;
        private PictureBox pictureBox1;

        public LoadingForm(string loadingText, string gifPath)
        {
            // This must run first, because label1 and pictureBox1 stay null until it creates them.
            InitializeComponent();
            label1.Text = loadingText;

            // A missing file leaves the picture blank. FromFile keeps the file locked while the
            // image exists, so the image is disposed with the form.
            if (System.IO.File.Exists(gifPath))
            {
                var image = System.Drawing.Image.FromFile(gifPath);
                pictureBox1.Image = image;
                Disposed += (sender, e) => image.Dispose();
            }
        }

        private void InitializeComponent()
        {
            label1 = new System.Windows.Forms.Label();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            label1.Location = new System.Drawing.Point(12, 120);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(51, 20);
            label1.TabIndex = 0;
            label1.Text = "Loading...";
            // 
            // pictureBox1
            // 
            pictureBox1.Location = new System.Drawing.Point(50, 12);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(200, 100);
            pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            pictureBox1.TabIndex = 1;
            pictureBox1.TabStop = false;
            // 
            // LoadingForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(300, 150);
            Controls.Add(pictureBox1);
            Controls.Add(label1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Name = "LoadingForm";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Loading";
            TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
    }
}
