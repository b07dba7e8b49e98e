namespace MSGIS4Mobile
{
    partial class frmFeature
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
            this.label1 = new System.Windows.Forms.Label();
            this.rbLevels = new System.Windows.Forms.RadioButton();
            this.rbFeatures = new System.Windows.Forms.RadioButton();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.button1 = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.txtDB = new System.Windows.Forms.TextBox();
            this.cmbUtmZone = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtCellname = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(63, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Select from:";
            // 
            // rbLevels
            // 
            this.rbLevels.AutoSize = true;
            this.rbLevels.Checked = true;
            this.rbLevels.Location = new System.Drawing.Point(122, 13);
            this.rbLevels.Name = "rbLevels";
            this.rbLevels.Size = new System.Drawing.Size(119, 17);
            this.rbLevels.TabIndex = 1;
            this.rbLevels.TabStop = true;
            this.rbLevels.Text = "Levels in current file";
            this.rbLevels.UseVisualStyleBackColor = true;
            this.rbLevels.CheckedChanged += new System.EventHandler(this.rbLevels_CheckedChanged);
            // 
            // rbFeatures
            // 
            this.rbFeatures.AutoSize = true;
            this.rbFeatures.Location = new System.Drawing.Point(270, 13);
            this.rbFeatures.Name = "rbFeatures";
            this.rbFeatures.Size = new System.Drawing.Size(136, 17);
            this.rbFeatures.TabIndex = 2;
            this.rbFeatures.Text = "Features from database";
            this.rbFeatures.UseVisualStyleBackColor = true;
            this.rbFeatures.Visible = false;
            this.rbFeatures.CheckedChanged += new System.EventHandler(this.rbFeatures_CheckedChanged);
            // 
            // treeView1
            // 
            this.treeView1.Location = new System.Drawing.Point(16, 49);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(390, 205);
            this.treeView1.TabIndex = 3;
            this.treeView1.Validating += new System.ComponentModel.CancelEventHandler(this.treeView1_Validating);
            this.treeView1.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(329, 381);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 4;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 311);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(73, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "ODBC / UDL:";
            // 
            // txtDB
            // 
            this.txtDB.Location = new System.Drawing.Point(122, 306);
            this.txtDB.Name = "txtDB";
            this.txtDB.Size = new System.Drawing.Size(282, 20);
            this.txtDB.TabIndex = 9;
            // 
            // cmbUtmZone
            // 
            this.cmbUtmZone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUtmZone.FormattingEnabled = true;
            this.cmbUtmZone.Location = new System.Drawing.Point(220, 279);
            this.cmbUtmZone.Name = "cmbUtmZone";
            this.cmbUtmZone.Size = new System.Drawing.Size(184, 21);
            this.cmbUtmZone.TabIndex = 8;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(13, 282);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(98, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Coordinate System:";
            // 
            // txtCellname
            // 
            this.txtCellname.Location = new System.Drawing.Point(270, 332);
            this.txtCellname.Name = "txtCellname";
            this.txtCellname.Size = new System.Drawing.Size(136, 20);
            this.txtCellname.TabIndex = 11;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 339);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 13);
            this.label2.TabIndex = 12;
            this.label2.Text = "Cellname:";
            // 
            // frmFeature
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(416, 416);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtCellname);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtDB);
            this.Controls.Add(this.cmbUtmZone);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.rbFeatures);
            this.Controls.Add(this.rbLevels);
            this.Controls.Add(this.label1);
            this.Name = "frmFeature";
            this.Text = "frmFeature";
            this.Load += new System.EventHandler(this.frmFeature_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbLevels;
        private System.Windows.Forms.RadioButton rbFeatures;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtDB;
        private System.Windows.Forms.ComboBox cmbUtmZone;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtCellname;
        private System.Windows.Forms.Label label2;
    }
}
