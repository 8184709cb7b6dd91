/*
 * A dialog that shows exception details in a read-only rich text box with a single border in the
 * system control colour, beside a 32 by 32 icon. Callers set the text through OutputTextBox and
 * then show the form. The close button and the icon share one click handler that closes the form.
 * Enter and Escape close it too, because the button is both the accept and the cancel button.
 */
namespace torneTec.SystemDesk.Core.Special
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Msg box with text box for displaying data about exceptions.
    /// </summary>
    public class ExceptionOutputWindowSmall : Form
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ExceptionOutputWindowSmall()
        {
            InitializeComponent();
            
            // This overrides the designer image with a copy from a 32 by 32 image list, which
            // scales the resource image to that size.
            ImageList imageList = new ImageList();
            imageList.ImageSize = new Size(32, 32);
            imageList.Images.Add(Properties.Resources._032807_32);
            pictureBox.Image = imageList.Images[0];
        }

        /// <summary>
        /// Gets the output text box for the exception window.
        /// </summary>
        /// <value>Returns a text box.</value>
        public RichTextBox OutputTextBox
        {
            get
            {
                // The control itself is returned, so callers write its text directly, and ReadOnly
                // stops the user from editing it.
                return richTextBox1;
            }
        }

        /// <summary>
        /// Close button for this form.
        /// </summary>
        /// <param name="sender">close button.</param>
        /// <param name="e">button click event.</param>
        private void CloseButtonClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // imageList1 was created inside this container, so disposing the container also
            // disposes that list.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExceptionOutputWindowSmall));
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.closeButton = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // richTextBox1
            // 
            resources.ApplyResources(this.richTextBox1, "richTextBox1");
            this.richTextBox1.BackColor = System.Drawing.SystemColors.Control;
            this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            // 
            // pictureBox
            // 
            this.pictureBox.Image = global::torneTec.SystemDesk.Core.Properties.Resources._032807_32;
            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.TabStop = false;
            this.pictureBox.Click += new System.EventHandler(this.CloseButtonClick);
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Name = "closeButton";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.CloseButtonClick);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageList1, "imageList1");
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ExceptionOutputWindowSmall
            // 
            this.AcceptButton = this.closeButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.richTextBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExceptionOutputWindowSmall";
            this.ShowIcon = false;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Member Variables

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.ImageList imageList1;

        #endregion
    }
}
