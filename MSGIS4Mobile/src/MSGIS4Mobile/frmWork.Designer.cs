namespace MSGIS4Mobile
{
    partial class frmWork
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            this.g4Mctrl1 = new GIS4Mobile.G4Mctrl();
            this.SuspendLayout();
            // 
            // g4Mctrl1
            // 
            this.g4Mctrl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g4Mctrl1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.g4Mctrl1.Location = new System.Drawing.Point(-1, 0);
            this.g4Mctrl1.Name = "g4Mctrl1";
            this.g4Mctrl1.Size = new System.Drawing.Size(681, 535);
            this.g4Mctrl1.TabIndex = 0;
            this.g4Mctrl1.GetFilespecForLayer += new GIS4Mobile.G4Mctrl.GetFilespecForLayerHandler(this.g4Mctrl1_GetFilespecForLayer);
            this.g4Mctrl1.Load += new System.EventHandler(this.g4Mctrl1_Load);
            this.g4Mctrl1.VerifyTable += new GIS4Mobile.G4Mctrl.VerifyTableHandler(this.g4Mctrl1_VerifyTable);
            this.g4Mctrl1.GetTable += new GIS4Mobile.G4Mctrl.GetTableHandler(this.g4Mctrl1_GetTable);
            this.g4Mctrl1.GetFields += new GIS4Mobile.G4Mctrl.GetFieldsHandler(this.g4Mctrl1_GetFields);
            this.g4Mctrl1.GetFeatures += new GIS4Mobile.G4Mctrl.GetFeaturesHandler(this.g4Mctrl1_GetFeatures);
            this.g4Mctrl1.DescribeFeature += new GIS4Mobile.G4Mctrl.DescribeFeatureHandler(this.g4Mctrl1_DescribeFeature);
            this.g4Mctrl1.SelectFeature += new GIS4Mobile.G4Mctrl.SelectFeatureHandler(this.g4Mctrl1_SelectFeature);
            // 
            // frmWork
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(680, 557);
            this.Controls.Add(this.g4Mctrl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "frmWork";
            this.Text = "GeoSync for MicroStation";
            this.Load += new System.EventHandler(this.frmWork_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private GIS4Mobile.G4Mctrl g4Mctrl1;
    }
}
