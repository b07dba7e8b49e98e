namespace GIS4Mobile
{
    partial class G4Mctrl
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.cmbTheme = new System.Windows.Forms.ComboBox();
            this.rbLevels = new System.Windows.Forms.RadioButton();
            this.rbCategories = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbFeature = new System.Windows.Forms.ComboBox();
            this.cmbSubFeature = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbFields = new System.Windows.Forms.ComboBox();
            this.cmdAdd = new System.Windows.Forms.Button();
            this.lblSpec = new System.Windows.Forms.Label();
            this.lvSync = new System.Windows.Forms.ListView();
            this.colTheme = new System.Windows.Forms.ColumnHeader();
            this.colFeature = new System.Windows.Forms.ColumnHeader();
            this.colImport = new System.Windows.Forms.ColumnHeader();
            this.colExport = new System.Windows.Forms.ColumnHeader();
            this.cmdVerify = new System.Windows.Forms.Button();
            this.cmdSync = new System.Windows.Forms.Button();
            this.lstLog = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(43, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Theme:";
            // 
            // cmbTheme
            // 
            this.cmbTheme.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTheme.FormattingEnabled = true;
            this.cmbTheme.Location = new System.Drawing.Point(70, 8);
            this.cmbTheme.Name = "cmbTheme";
            this.cmbTheme.Size = new System.Drawing.Size(230, 21);
            this.cmbTheme.TabIndex = 1;
            // 
            // rbLevels
            // 
            this.rbLevels.AutoSize = true;
            this.rbLevels.Checked = true;
            this.rbLevels.Location = new System.Drawing.Point(320, 9);
            this.rbLevels.Name = "rbLevels";
            this.rbLevels.Size = new System.Drawing.Size(56, 17);
            this.rbLevels.TabIndex = 2;
            this.rbLevels.TabStop = true;
            this.rbLevels.Text = "Levels";
            this.rbLevels.UseVisualStyleBackColor = true;
            this.rbLevels.CheckedChanged += new System.EventHandler(this.rbKind_CheckedChanged);
            // 
            // rbCategories
            // 
            this.rbCategories.AutoSize = true;
            this.rbCategories.Location = new System.Drawing.Point(390, 9);
            this.rbCategories.Name = "rbCategories";
            this.rbCategories.Size = new System.Drawing.Size(75, 17);
            this.rbCategories.TabIndex = 3;
            this.rbCategories.Text = "Categories";
            this.rbCategories.UseVisualStyleBackColor = true;
            this.rbCategories.CheckedChanged += new System.EventHandler(this.rbKind_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 39);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(46, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Feature:";
            // 
            // cmbFeature
            // 
            this.cmbFeature.DisplayMember = "Text";
            this.cmbFeature.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFeature.FormattingEnabled = true;
            this.cmbFeature.Location = new System.Drawing.Point(70, 36);
            this.cmbFeature.Name = "cmbFeature";
            this.cmbFeature.Size = new System.Drawing.Size(230, 21);
            this.cmbFeature.TabIndex = 5;
            this.cmbFeature.SelectedIndexChanged += new System.EventHandler(this.cmbFeature_SelectedIndexChanged);
            // 
            // cmbSubFeature
            // 
            this.cmbSubFeature.DisplayMember = "Text";
            this.cmbSubFeature.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSubFeature.FormattingEnabled = true;
            this.cmbSubFeature.Location = new System.Drawing.Point(320, 36);
            this.cmbSubFeature.Name = "cmbSubFeature";
            this.cmbSubFeature.Size = new System.Drawing.Size(230, 21);
            this.cmbSubFeature.TabIndex = 6;
            this.cmbSubFeature.SelectedIndexChanged += new System.EventHandler(this.cmbFeature_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 67);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Fields:";
            // 
            // cmbFields
            // 
            this.cmbFields.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFields.FormattingEnabled = true;
            this.cmbFields.Location = new System.Drawing.Point(70, 64);
            this.cmbFields.Name = "cmbFields";
            this.cmbFields.Size = new System.Drawing.Size(230, 21);
            this.cmbFields.TabIndex = 8;
            // 
            // cmdAdd
            // 
            this.cmdAdd.Location = new System.Drawing.Point(320, 63);
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.Size = new System.Drawing.Size(75, 23);
            this.cmdAdd.TabIndex = 9;
            this.cmdAdd.Text = "Add";
            this.cmdAdd.UseVisualStyleBackColor = true;
            this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
            // 
            // lblSpec
            // 
            this.lblSpec.AutoSize = true;
            this.lblSpec.Location = new System.Drawing.Point(405, 68);
            this.lblSpec.Name = "lblSpec";
            this.lblSpec.Size = new System.Drawing.Size(0, 13);
            this.lblSpec.TabIndex = 14;
            // 
            // lvSync
            // 
            this.lvSync.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvSync.CheckBoxes = true;
            this.lvSync.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colTheme,
            this.colFeature,
            this.colImport,
            this.colExport});
            this.lvSync.FullRowSelect = true;
            this.lvSync.HideSelection = false;
            this.lvSync.Location = new System.Drawing.Point(8, 95);
            this.lvSync.MultiSelect = false;
            this.lvSync.Name = "lvSync";
            this.lvSync.Size = new System.Drawing.Size(663, 250);
            this.lvSync.TabIndex = 10;
            this.lvSync.UseCompatibleStateImageBehavior = false;
            this.lvSync.View = System.Windows.Forms.View.Details;
            // 
            // colTheme
            // 
            this.colTheme.Text = "Theme";
            this.colTheme.Width = 120;
            // 
            // colFeature
            // 
            this.colFeature.Text = "Feature";
            this.colFeature.Width = 250;
            // 
            // colImport
            // 
            this.colImport.Text = "Last import";
            this.colImport.Width = 130;
            // 
            // colExport
            // 
            this.colExport.Text = "Last export";
            this.colExport.Width = 130;
            // 
            // cmdVerify
            // 
            this.cmdVerify.Location = new System.Drawing.Point(8, 352);
            this.cmdVerify.Name = "cmdVerify";
            this.cmdVerify.Size = new System.Drawing.Size(75, 23);
            this.cmdVerify.TabIndex = 11;
            this.cmdVerify.Text = "Verify";
            this.cmdVerify.UseVisualStyleBackColor = true;
            this.cmdVerify.Click += new System.EventHandler(this.cmdVerify_Click);
            // 
            // cmdSync
            // 
            this.cmdSync.Location = new System.Drawing.Point(90, 352);
            this.cmdSync.Name = "cmdSync";
            this.cmdSync.Size = new System.Drawing.Size(75, 23);
            this.cmdSync.TabIndex = 12;
            this.cmdSync.Text = "Sync";
            this.cmdSync.UseVisualStyleBackColor = true;
            this.cmdSync.Click += new System.EventHandler(this.cmdSync_Click);
            // 
            // lstLog
            // 
            this.lstLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstLog.FormattingEnabled = true;
            this.lstLog.HorizontalScrollbar = true;
            this.lstLog.Location = new System.Drawing.Point(8, 382);
            this.lstLog.Name = "lstLog";
            this.lstLog.Size = new System.Drawing.Size(663, 147);
            this.lstLog.TabIndex = 13;
            // 
            // G4Mctrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lstLog);
            this.Controls.Add(this.cmdSync);
            this.Controls.Add(this.cmdVerify);
            this.Controls.Add(this.lvSync);
            this.Controls.Add(this.lblSpec);
            this.Controls.Add(this.cmdAdd);
            this.Controls.Add(this.cmbFields);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cmbSubFeature);
            this.Controls.Add(this.cmbFeature);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.rbCategories);
            this.Controls.Add(this.rbLevels);
            this.Controls.Add(this.cmbTheme);
            this.Controls.Add(this.label1);
            this.Name = "G4Mctrl";
            this.Size = new System.Drawing.Size(681, 535);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbTheme;
        private System.Windows.Forms.RadioButton rbLevels;
        private System.Windows.Forms.RadioButton rbCategories;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbFeature;
        private System.Windows.Forms.ComboBox cmbSubFeature;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmbFields;
        private System.Windows.Forms.Button cmdAdd;
        private System.Windows.Forms.Label lblSpec;
        private System.Windows.Forms.ListView lvSync;
        private System.Windows.Forms.ColumnHeader colTheme;
        private System.Windows.Forms.ColumnHeader colFeature;
        private System.Windows.Forms.ColumnHeader colImport;
        private System.Windows.Forms.ColumnHeader colExport;
        private System.Windows.Forms.Button cmdVerify;
        private System.Windows.Forms.Button cmdSync;
        private System.Windows.Forms.ListBox lstLog;
    }
}
