/*
 * Lets the user store GeoDropBox credentials and folder settings, and map each GeoDropBox theme to
 * a MicroStation level or to a feature from the category and feature tables. On load, the form is
 * filled from Setup.Settings and seeds a two-root tree that fills lazily on expand. List Themes
 * asks the GeoDropBox service for theme names and joins them with rows already saved in the
 * gis4mobile table. Selecting a grid row fetches that theme's attribute names, and the << button
 * copies the selected tree leaf's number and text into that row. Saving writes the settings first,
 * makes sure gis4mobile exists, then updates or inserts one row per mapped theme through a command
 * builder.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Xml;
using System.Data.OleDb;

namespace MSGIS4Mobile
{
    public partial class frmMSSetup : Form
    {
        public frmMSSetup()
        {
            InitializeComponent();
        }

        private void frmMSSetup_Load(object sender, EventArgs e)
        {
            // Each root gets one empty child so the tree shows an expand glyph;
            // treeView1_BeforeExpand swaps it for real children, and the node Name ("lv" or "cat")
            // is what that handler branches on.
            TreeNode tn = new TreeNode();
            tn.Text = "Levels";
            tn.Name = "lv";
            tn.Tag = "lv";
            tn.Nodes.Add(new TreeNode(""));
            treeView1.Nodes.Add(tn);
            tn = new TreeNode();
            tn.Text = "Categories";
            tn.Name = "cat";
            tn.Tag = "cat";
            tn.Nodes.Add(new TreeNode(""));
            treeView1.Nodes.Add(tn);
            // Setting true and then false makes CheckedChanged fire at least once, so the image
            // folder controls are disabled before the stored value is applied; the next line fires
            // it again only if "downloadImg" is "1".
            chkDownloadImg.Checked = true;
            chkDownloadImg.Checked =  false;
            chkDownloadImg.Checked = Setup.Settings.GetValue("downloadImg") == "1";
            txtUID.Text = Setup.Settings.GetValue("uid");
            txtPWD.Text = Setup.Settings.GetValue("pwd");
            txtImgFldr.Text = Setup.Settings.GetValue("imageFolder");
            txtShdwFldr.Text = Setup.Settings.GetValue("shdwFldr");
            chkAdmThemeNameToImgFldr.Checked  = Setup.Settings.GetValue("addThemeNameToImgFolder") == "1";
            System.Windows.Forms.ToolTip tip = new System.Windows.Forms.ToolTip();
            tip.SetToolTip(cmdUseFeature, "Use selected feature/level for selected theme");
        }

        /// <summary>
        /// Cancel closes without writing the settings or any grid edits.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// OK closes only when save() reports success; after a failure the message has already been
        /// shown and the dialog stays open with the user's input.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (save())
                this.Close();
        }

        private void cmdList_Click(object sender, EventArgs e)
        {
            try
            {
                // Column order matters because other handlers address the grid by index: 0 is the
                // theme, 1 is Number (level number or feature mslink), 2 is Name.
                DataSet objDS = new DataSet();
                DataTable objDT = objDS.Tables.Add("T");
                objDT.Columns.Add("theme") ;
                objDT.Columns.Add("Number");
                objDT.Columns.Add("Name");
                geodropbox.GDBox objGD = new geodropbox.GDBox();
                string lst = objGD.ListThemes(txtUID.Text, txtPWD.Text);
                // The service returns theme names separated by semicolons, so "roads;rivers" gives
                // two rows; an empty reply still yields one row with an empty theme.
                string[] themes = lst.Split(';');
                for (int i = 0; i < themes.Length; i++)
                {
                    DataRow nr = objDT.NewRow();
                    nr[0] = themes[i];
                    objDT.Rows.Add(nr);
                }

                // Database errors are reported here without aborting, so the grid is still bound
                // to the theme list even when the saved mappings cannot be read.
                try
                {
                    if (objDS.Tables[0].Rows.Count > 0)
                    {
                        if (Globals.objDB == null)
                            Globals.ConnectDB();
                        if (Globals.objDB != null)
                        {
                            if (Globals.objDB.State == ConnectionState.Closed)
                                Globals.objDB.Open();

                            OleDbCommand objCmd = new OleDbCommand("SELECT feature,fname,theme from gis4mobile", Globals.objDB);
                            OleDbDataReader objRd = objCmd.ExecuteReader();
                            while (objRd.Read())
                            {
                                string th = objRd["theme"].ToString().Trim();
                                // Each saved record is matched by exact, trimmed theme text; when
                                // several records share a theme, the one read last wins.
                                for (int j = 0; j < objDT.Rows.Count; j++)
                                {
                                    if (objDT.Rows[j][0].ToString() == th)
                                    {
                                        objDT.Rows[j][2] = objRd["fname"].ToString().Trim();
                                        objDT.Rows[j][1] = objRd["feature"].ToString().Trim();
                                    }
                                }
                            }
                            objRd.Close();

                            Globals.objDB.Close();
                        }
                    }
                }
                catch (Exception d)
                {
                    MessageBox.Show(d.Message);
                }
                // Binding the DataSet with DataMember "T" lets cmdUseFeature_Click recognise the
                // grid as data-bound by casting DataSource back to DataSet.
                dataGridView1.DataSource = objDS;
                dataGridView1.DataMember = "T";
               
            }
            catch (Exception d)
            {
                MessageBox.Show(d.Message);
            }
        }

        private void label2_Click(object sender, EventArgs e)
        {

        }

        private void button3_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fb = new FolderBrowserDialog();
            // The browser starts at the current text, and the field changes only when the user
            // confirms with OK.
            fb.SelectedPath = txtImgFldr.Text ;
            fb.Description = "Select folder to place downloaded files";
            fb.ShowNewFolderButton = true;
            System.Windows.Forms.DialogResult res = fb.ShowDialog();
            if (res == System.Windows.Forms.DialogResult.OK)
            {
                txtImgFldr.Text = fb.SelectedPath;
            }
        }

        private void cmdGetShdwFldr_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fb = new FolderBrowserDialog();
            // Same pattern as the image folder browser, for the settings folder stored under
            // "shdwFldr".
            fb.SelectedPath = txtShdwFldr.Text;
            fb.Description = "Select folder to place shaddow files";
            fb.ShowNewFolderButton = true;
            System.Windows.Forms.DialogResult res = fb.ShowDialog();
            if (res == System.Windows.Forms.DialogResult.OK)
            {
                txtShdwFldr.Text = fb.SelectedPath;
            }
        }

        private void cmdGetFeature_Click(object sender, EventArgs e)
        {
                frmFeature f = new frmFeature();
                f.ShowDialog();
            
        }

        /// <summary>
        /// Fills children on demand from the expanding node's Name: "lv" reloads every level of the
        /// active design file on each expand, "cat" loads categories once, and a "c:&lt;mslink&gt;"
        /// node loads that category's features once.
        /// </summary>
        private void treeView1_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                if (e.Node.Name == "lv")
                {
                    e.Node.Nodes.Clear();
                    foreach (MicroStationDGN.Level l in Globals.objUstn.ActiveDesignFile.Levels)
                    {
                        TreeNode tn = new TreeNode();
                        tn.Text = l.Name;
                        // Level leaves are named "l:" plus the level number, for example "l:7";
                        // setbut and cmdUseFeature_Click rely on this prefix.
                        tn.Name = "l:" + l.Number.ToString();
                        e.Node.Nodes.Add(tn);
                    }
                }
                else if  (e.Node.Name == "cat")
                {
                    if (Globals.objDB == null)
                        Globals.ConnectDB();

                    if (Globals.objDB != null)
                    {
                        e.Node.Nodes.Clear();
                        if (Globals.objDB.State == ConnectionState.Closed)
                            Globals.objDB.Open();

                        OleDbCommand objCmd = new OleDbCommand("SELECT cname,mslink from category order by cname", Globals.objDB);
                        OleDbDataReader objRd = objCmd.ExecuteReader();
                        while (objRd.Read())
                        {
                            TreeNode tn = new TreeNode();
                            tn.Text = objRd["cname"].ToString();
                            tn.Name = "c:" + objRd["mslink"].ToString();
                            // Each category gets its own placeholder child so it can be expanded
                            // into features through the "c:" branch below.
                            tn.Nodes.Add(new TreeNode(""));
                            e.Node.Nodes.Add(tn);
                        }
                        objRd.Close();
                        Globals.objDB.Close();
                        // Renaming "cat" to "CAT" makes later expands match none of the branches,
                        // so the loaded categories are kept instead of being queried again.
                        e.Node.Name = e.Node.Name.ToUpper();

                    }
                }
                else if  (e.Node.Name.IndexOf("c:") >= 0)
                {
                    if (Globals.objDB == null)
                        Globals.ConnectDB();

                    if (Globals.objDB != null)
                    {
                        // Upper-casing does two jobs: "c:12" becomes "C:12", from which Replace
                        // yields the category key "12", and since IndexOf is case-sensitive the
                        // node no longer matches "c:" on later expands.
                        e.Node.Name = e.Node.Name.ToUpper();
                        string cat = e.Node.Name.Replace("C:", "");
                        e.Node.Nodes.Clear();
                        if (Globals.objDB.State == ConnectionState.Closed)
                            Globals.objDB.Open();

                        OleDbCommand objCmd = new OleDbCommand("SELECT fname,mslink from feature where category=? order by fname", Globals.objDB);
                        // OleDb binds parameters by position to the ? placeholder, so the
                        // "@category" name is only a label.
                        objCmd.Parameters.AddWithValue("@category", cat);
                        OleDbDataReader objRd = objCmd.ExecuteReader();
                        while (objRd.Read())
                        {
                            TreeNode tn = new TreeNode();
                            tn.Text = objRd["fname"].ToString();
                            // Feature leaves are named "f:" plus the feature mslink, the second
                            // kind of leaf setbut accepts.
                            tn.Name = "f:" + objRd["mslink"].ToString();
                            e.Node.Nodes.Add(tn);
                        }
                        objRd.Close();
                        Globals.objDB.Close();

                    }

                }

            }
            catch (Exception d)
            {
                MessageBox.Show(d.Message);
            }
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            setbut();
        }

        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {

        }

        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        /// <summary>
        /// Re-evaluates the &lt;&lt; button, then asks the service to describe the theme in column
        /// 0 and lists its attribute names.
        /// </summary>
        private void dataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            setbut();
            string th = "";
            if (dataGridView1.CurrentRow != null)
                th = Convert.ToString(dataGridView1.CurrentRow .Cells [0].Value) ;
            if  (th != "")
            {
                try
                {
                    geodropbox.GDBox objGD = new geodropbox.GDBox();
                    string objDesc = objGD.DescribeTheme(txtUID.Text , txtPWD.Text , th);
                    XmlDocument objXML = new XmlDocument();
                    // With no resolver, LoadXml does not fetch external DTDs or entities
                    // referenced in the service's reply.
                    objXML.XmlResolver = null;
                    objXML.LoadXml(objDesc);
                    XmlNamespaceManager objManager = new XmlNamespaceManager(objXML.NameTable);
                    objManager.AddNamespace("gml", "http://www.opengis.net/gml");
                    objManager.AddNamespace("xs", "http://www.w3.org/2001/XMLSchema");
                    // Every xs:element nested anywhere inside an xs:complexType is taken as an
                    // attribute of the theme; elements without a name attribute are skipped below.
                    XmlNodeList nd = objXML.SelectNodes("//xs:complexType//xs:element", objManager);
                    listBox2.Items.Clear();
                    foreach (XmlNode ln in nd)
                    {
                        XmlAttribute at = (XmlAttribute)ln.Attributes.GetNamedItem("name");
                        if (at != null)
                        {
                            listBox2.Items.Add(at.InnerText);
                        }
                    }
                }
                catch (Exception d)
                {
                    MessageBox.Show(d.Message);
                }
            }
        }

        /// <summary>
        /// Enables &lt;&lt; only when a level ("l:") or feature ("f:") leaf is selected and a grid
        /// row is selected; roots and category nodes never qualify because their names lack those
        /// prefixes.
        /// </summary>
        private void setbut()
        {
            cmdUseFeature.Enabled = false;
            TreeNode nd = treeView1.SelectedNode;
            if (nd != null)
            {
                if (nd.Name.IndexOf("f:") >= 0 || nd.Name.IndexOf("l:") >= 0)
                {
                    if (dataGridView1.SelectedRows.Count > 0)
                        cmdUseFeature.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Copies the selected leaf into the current grid row: the prefix is stripped so "f:34" or
        /// "l:7" becomes "34" or "7" in Number, and the node text goes to Name.
        /// </summary>
        private void cmdUseFeature_Click(object sender, EventArgs e)
        {
            TreeNode nd = treeView1.SelectedNode;
            if (nd != null)
            {
                string fname = nd.Text;
                string fc = nd.Name.ToUpper().Replace("F:", "").Replace("L:", "");
                DataSet objDS = dataGridView1.DataSource as DataSet;
                if (objDS != null)
                {
                    DataGridViewRow row = dataGridView1.CurrentRow;
                    row.Cells[1].Value = fc;
                    row.Cells[2].Value = fname;
                }
            }
        }

        private void cmdSave_Click(object sender, EventArgs e)
        {
            save();
        }

        /// <summary>
        /// Returns 1 when gis4mobile can be read or has just been created, and 0 after showing an
        /// error; any failure of the select is taken to mean the table is absent.
        /// </summary>
        private int checkTable()
        {
            try
            {
                DataSet objDS = new DataSet();
                if (Globals.objDB == null)
                    Globals.ConnectDB();
                try
                {
                    OleDbDataAdapter objAd = new OleDbDataAdapter();
                    objAd.SelectCommand = new OleDbCommand("select * from gis4mobile", Globals.objDB);
                    OleDbCommandBuilder objBld = new OleDbCommandBuilder(objAd);
                    // Fill opens a closed connection itself and restores its state afterwards; the
                    // explicit Close covers the case where the connection was already open.
                    objAd.Fill(objDS);
                   
                    Globals.objDB.Close();
                    return 1;

                   
                }
                catch (Exception)
                {
                    string strSQL = "";
                    if (Globals.objDB.State == ConnectionState.Closed)
                        Globals.objDB.Open();
                        // mslink is an identity column and becomes the primary key in a second
                        // statement; save() relies on that key, because OleDbCommandBuilder needs
                        // one to generate update commands.
                        strSQL = "create table gis4mobile (mslink int identity,feature int null,fname varchar(50) null,theme varchar(50) null,last_export datetime,last_import datetime,enable int,dgnfilename varchar(200),gdbuid varchar(50) null,gdbpw varchar(50) null)";
                    
                    OleDbCommand cmd = Globals.objDB.CreateCommand();
                    cmd.CommandText = strSQL;
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = "alter table gis4mobile add primary key(mslink)";
                    cmd.ExecuteNonQuery();
                    return 1;
                }
 
            }
            catch (Exception d)
            {
                MessageBox.Show(d.Message);
                return 0;
            }
        }

        /// <summary>
        /// Settings are saved before any database work, so they persist even when the table step
        /// fails; true is returned whenever nothing throws, including when checkTable returns 0 and
        /// the mapping is skipped.
        /// </summary>
        private bool save()
        {
            try
            {
                Setup.Settings.AddValue("downloadImg", chkDownloadImg.Checked ? "1" : "0");
                Setup.Settings.AddValue("shdwFldr", txtShdwFldr.Text);
                Setup.Settings.AddValue("uid", txtUID.Text);
                Setup.Settings.AddValue("pwd", txtPWD.Text);
                Setup.Settings.AddValue("imageFolder", txtImgFldr.Text);
                Setup.Settings.AddValue("addThemeNameToImgFolder",  chkAdmThemeNameToImgFldr.Checked  ? "1" : "0");
                Setup.Settings.Save();
                if (checkTable() == 1)
                { 
                    bool add = false;
                    DataSet objDS = new DataSet();
                    if (Globals.objDB == null)
                        Globals.ConnectDB();
                    OleDbDataAdapter objAd = new OleDbDataAdapter();
                    objAd.SelectCommand = new OleDbCommand("select * from gis4mobile", Globals.objDB);
                    // The builder derives insert and update commands from the select, and the
                    // Update call at the end uses them to push the changed and added rows.
                    OleDbCommandBuilder objBld = new OleDbCommandBuilder(objAd);
                    objAd.Fill(objDS);
                     DataTable objDT = objDS.Tables[0];
                    for(int i  = 0 ;i < dataGridView1.Rows .Count  ;i++)
                    {
                        add = true;
                        // Only rows with a non-empty Number column are written, so themes never
                        // given a level or feature are left out of the table.
                        if (!dataGridView1.Rows[i].IsNewRow && dataGridView1[1 ,i ].Value.ToString().Length > 0)
                        {
                            string th = dataGridView1[0, i].Value.ToString().Trim();
                           
                            for (int j = 0; j < objDT.Rows.Count; j++)
                            {
                                // Themes match case-insensitively after trimming, so " Roads" in
                                // the table matches "roads" in the grid; a match updates that
                                // record and stops the search, otherwise a new record is added.
                                if (objDT.Rows[j]["theme"].ToString().ToLower().Trim() == th.ToLower())
                                {
                                    add = false;
                                    objDT.Rows[j]["feature"] = dataGridView1[1, i].Value;
                                    objDT.Rows[j]["fname"] = dataGridView1[2, i].Value;
                                    objDT.Rows[j]["gdbuid"] = txtUID.Text;
                                    objDT.Rows[j]["gdbpw"] = txtPWD.Text;
                                    break;
                                }
                            }
                            if (add)
                            {
                                DataRow dr = objDT.NewRow();
                                dr["theme"] = dataGridView1[0, i].Value.ToString().Trim();
                                dr["feature"] = dataGridView1[1, i].Value.ToString().Trim();
                                dr["fname"] = dataGridView1[2, i].Value.ToString().Trim();
                                dr["gdbuid"] = txtUID.Text;
                                dr["gdbpw"] = txtPWD.Text;
                                objDT.Rows.Add(dr);
                            }
                        }
                    }
                    objAd.Update(objDT);
                }
                return true;
            }
            catch (Exception d)
            {
                MessageBox.Show(d.Message);
                return false;
            }
        }

        /// <summary>
        /// The image folder, its Browse button and the theme-name option are usable only while
        /// image download is on.
        /// </summary>
        private void chkDownloadImg_CheckedChanged(object sender, EventArgs e)
        {
            chkAdmThemeNameToImgFldr.Enabled = button3.Enabled = txtImgFldr.Enabled = chkDownloadImg.Checked;
        }
    }
}
