namespace MSGIS4Mobile
{
    partial class frmMSSetup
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
            this.label2 = new System.Windows.Forms.Label();
            this.txtUID = new System.Windows.Forms.TextBox();
            this.Password = new System.Windows.Forms.Label();
            this.txtPWD = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.cmdList = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.txtImgFldr = new System.Windows.Forms.TextBox();
            this.chkAdmThemeNameToImgFldr = new System.Windows.Forms.CheckBox();
            this.button3 = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.cmdGetShdwFldr = new System.Windows.Forms.Button();
            this.txtShdwFldr = new System.Windows.Forms.TextBox();
            this.listBox2 = new System.Windows.Forms.ListBox();
            this.label6 = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.cmdUseFeature = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.cmdSave = new System.Windows.Forms.Button();
            this.chkDownloadImg = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 119);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Username:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(10, 89);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(308, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Credentials assigned to you by the GeoDropBox team";
            this.label2.Click += new System.EventHandler(this.label2_Click);
            // 
            // txtUID
            // 
            this.txtUID.Location = new System.Drawing.Point(82, 116);
            this.txtUID.Name = "txtUID";
            this.txtUID.Size = new System.Drawing.Size(106, 20);
            this.txtUID.TabIndex = 2;

            // 
            // Password
            // 
            this.Password.AutoSize = true;
            this.Password.Location = new System.Drawing.Point(194, 119);
            this.Password.Name = "Password";
            this.Password.Size = new System.Drawing.Size(56, 13);
            this.Password.TabIndex = 3;
            this.Password.Text = "Password:";
            // 
            // txtPWD
            // 
            this.txtPWD.Location = new System.Drawing.Point(256, 116);
            this.txtPWD.Name = "txtPWD";
            this.txtPWD.Size = new System.Drawing.Size(106, 20);
            this.txtPWD.TabIndex = 4;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(592, 525);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 5;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(511, 525);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 6;
            this.button2.Text = "Cancel";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(14, 172);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Themes in GeoDropBox";
            // 
            // cmdList
            // 
            this.cmdList.Location = new System.Drawing.Point(274, 142);
            this.cmdList.Name = "cmdList";
            this.cmdList.Size = new System.Drawing.Size(88, 23);
            this.cmdList.TabIndex = 9;
            this.cmdList.Text = "List Themes";
            this.cmdList.UseVisualStyleBackColor = true;
            this.cmdList.Click += new System.EventHandler(this.cmdList_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 474);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(160, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "Base Folder For Feature Images ";
            // 
            // txtImgFldr
            // 
            this.txtImgFldr.Location = new System.Drawing.Point(10, 490);
            this.txtImgFldr.Name = "txtImgFldr";
            this.txtImgFldr.Size = new System.Drawing.Size(291, 20);
            this.txtImgFldr.TabIndex = 11;
            // 
            // chkAdmThemeNameToImgFldr
            // 
            this.chkAdmThemeNameToImgFldr.AutoSize = true;
            this.chkAdmThemeNameToImgFldr.Location = new System.Drawing.Point(10, 518);
            this.chkAdmThemeNameToImgFldr.Name = "chkAdmThemeNameToImgFldr";
            this.chkAdmThemeNameToImgFldr.Size = new System.Drawing.Size(192, 17);
            this.chkAdmThemeNameToImgFldr.TabIndex = 12;
            this.chkAdmThemeNameToImgFldr.Text = "Add Theme Name To Image Folder";
            this.chkAdmThemeNameToImgFldr.UseVisualStyleBackColor = true;
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(307, 490);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(55, 23);
            this.button3.TabIndex = 13;
            this.button3.Text = "Browse";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 21);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(181, 13);
            this.label5.TabIndex = 14;
            this.label5.Text = "Folder for settings and shaddow files:";
            // 
            // cmdGetShdwFldr
            // 
            this.cmdGetShdwFldr.Location = new System.Drawing.Point(307, 34);
            this.cmdGetShdwFldr.Name = "cmdGetShdwFldr";
            this.cmdGetShdwFldr.Size = new System.Drawing.Size(55, 23);
            this.cmdGetShdwFldr.TabIndex = 15;
            this.cmdGetShdwFldr.Text = "Browse";
            this.cmdGetShdwFldr.UseVisualStyleBackColor = true;
            this.cmdGetShdwFldr.Click += new System.EventHandler(this.cmdGetShdwFldr_Click);
            // 
            // txtShdwFldr
            // 
            this.txtShdwFldr.Location = new System.Drawing.Point(13, 37);
            this.txtShdwFldr.Name = "txtShdwFldr";
            this.txtShdwFldr.Size = new System.Drawing.Size(288, 20);
            this.txtShdwFldr.TabIndex = 16;
            // 
            // listBox2
            // 
            this.listBox2.FormattingEnabled = true;
            this.listBox2.Location = new System.Drawing.Point(13, 335);
            this.listBox2.Name = "listBox2";
            this.listBox2.Size = new System.Drawing.Size(349, 95);
            this.listBox2.TabIndex = 17;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(10, 319);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(137, 13);
            this.label6.TabIndex = 18;
            this.label6.Text = "Attributes in selected theme";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToOrderColumns = true;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridView1.Location = new System.Drawing.Point(13, 188);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(349, 119);
            this.dataGridView1.TabIndex = 19;
            this.dataGridView1.SelectionChanged += new System.EventHandler(this.dataGridView1_SelectionChanged);
            this.dataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            // 
            // treeView1
            // 
            this.treeView1.HideSelection = false;
            this.treeView1.Location = new System.Drawing.Point(411, 188);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(256, 119);
            this.treeView1.TabIndex = 21;
            this.treeView1.BeforeExpand +=treeView1_BeforeExpand;
            this.treeView1.AfterSelect += treeView1_AfterSelect;
            this.treeView1.NodeMouseClick += treeView1_NodeMouseClick;
            
            
            // 
            // cmdUseFeature
            // 
            this.cmdUseFeature.Enabled = false;
            this.cmdUseFeature.Location = new System.Drawing.Point(368, 188);
            this.cmdUseFeature.Name = "cmdUseFeature";
            this.cmdUseFeature.Size = new System.Drawing.Size(37, 23);
            this.cmdUseFeature.TabIndex = 22;
            this.cmdUseFeature.Text = "<<";
            this.cmdUseFeature.UseVisualStyleBackColor = true;
            this.cmdUseFeature.Click += new System.EventHandler(this.cmdUseFeature_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(419, 172);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(165, 13);
            this.label7.TabIndex = 23;
            this.label7.Text = "MicroStation Features and Levels";
            // 
            // cmdSave
            // 
            this.cmdSave.Location = new System.Drawing.Point(430, 525);
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.Size = new System.Drawing.Size(75, 23);
            this.cmdSave.TabIndex = 24;
            this.cmdSave.Text = "Save";
            this.cmdSave.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdSave.UseVisualStyleBackColor = true;
            this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
            // 
            // chkDownloadImg
            // 
            this.chkDownloadImg.AutoSize = true;
            this.chkDownloadImg.Location = new System.Drawing.Point(13, 450);
            this.chkDownloadImg.Name = "chkDownloadImg";
            this.chkDownloadImg.Size = new System.Drawing.Size(110, 17);
            this.chkDownloadImg.TabIndex = 25;
            this.chkDownloadImg.Text = "Download images";
            this.chkDownloadImg.UseVisualStyleBackColor = true;
            this.chkDownloadImg.CheckedChanged += new System.EventHandler(this.chkDownloadImg_CheckedChanged);
            // 
            // frmMSSetup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 563);
            this.Controls.Add(this.chkDownloadImg);
            this.Controls.Add(this.cmdSave);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.cmdUseFeature);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.listBox2);
            this.Controls.Add(this.txtShdwFldr);
            this.Controls.Add(this.cmdGetShdwFldr);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.chkAdmThemeNameToImgFldr);
            this.Controls.Add(this.txtImgFldr);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cmdList);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.txtPWD);
            this.Controls.Add(this.Password);
            this.Controls.Add(this.txtUID);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMSSetup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Setup GeoDropBox access";
            this.Load += new System.EventHandler(this.frmMSSetup_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtUID;
        private System.Windows.Forms.Label Password;
        private System.Windows.Forms.TextBox txtPWD;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button cmdList;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtImgFldr;
        private System.Windows.Forms.CheckBox chkAdmThemeNameToImgFldr;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button cmdGetShdwFldr;
        private System.Windows.Forms.TextBox txtShdwFldr;
        private System.Windows.Forms.ListBox listBox2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.Button cmdUseFeature;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button cmdSave;
        private System.Windows.Forms.CheckBox chkDownloadImg;
    }
}
