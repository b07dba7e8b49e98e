/*
 * Shows a modal dialog for choosing a feature, either a level of the active MicroStation design
 * file or a database feature listed under its category, along with a coordinate system, an
 * ODBC/UDL source and a cell name. BuildTree creates two roots, each with a blank placeholder
 * child. BeforeExpand replaces those children lazily, reading levels from the design file or rows
 * from the category and feature tables over the shared Globals.objDB connection. On OK the choices
 * are copied into the public fields and DialogResult is set, and the caller reads those fields
 * after ShowDialog returns. The USTNSRS and USTNCELL settings are read on load and written back on
 * OK.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;

namespace MSGIS4Mobile
{
    public partial class frmFeature : Form
    {
        /// <summary>
        /// The node highlighted last, kept so AfterSelect can restore its background when another
        /// node is selected.
        /// </summary>
        public TreeNode selNode = null;
        /// <summary>
        /// Filled on OK as node text, "@", the design file path, a backslash and the file name.
        /// </summary>
        public String featureAndFile = "";
        public String feature;
        public String strCSF = "";
        public String strDB = "";
        public String strCELL = "";
        public frmFeature()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Colours the new selection light blue and then resets the previous node to the tree's own
        /// background, so only one node stays highlighted.
        /// </summary>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            treeView1.SelectedNode.BackColor = System.Drawing.Color.LightBlue;
            if (selNode != null)
            {
                selNode.BackColor = treeView1.BackColor;
            }
            selNode = treeView1.SelectedNode;
        }

        private void treeView1_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                // The levels root is cleared and refilled on every expansion, and only while
                // rbLevels is checked; otherwise it is left with no children.
                if (e.Node.Name == "lv")
                {
                    e.Node.Nodes.Clear();

                    if (rbLevels.Checked)
                    {
                        foreach (MicroStationDGN.Level lv in Globals.objUstn.ActiveDesignFile.Levels)
                        {
                            TreeNode t = new TreeNode();
                            t.Text = lv.Name;

                            e.Node.Nodes.Add(t);
                        }

                    }
                }
               

                // The categories root loads once: afterwards its Name becomes "CAT", so this
                // case-sensitive test no longer matches and later expansions keep the loaded rows.
                // button1_Click relies on that "CAT" name to reject category nodes.
                if (e.Node.Name == "cat")
                {
                    // If ConnectDB still leaves objDB null, the node keeps its placeholder and
                    // nothing is queried.
                    if (Globals.objDB == null)
                        Globals.ConnectDB();

                    if (Globals.objDB != null)
                    {
                        e.Node.Nodes.Clear();

                        if (Globals.objDB.State == ConnectionState.Closed)
                            Globals.objDB.Open();
                        string s = "SELECT cname,mslink from category order by cname";
                        OleDbCommand cmd = new OleDbCommand(s, Globals.objDB);


                        OleDbDataReader rd = cmd.ExecuteReader();
                        while (rd.Read())
                        {
                            TreeNode t = new TreeNode();
                            t.Text = rd["cname"].ToString();

                            // A category node carries its mslink in its Name, e.g. "c:12", and
                            // gets a placeholder child so it can be expanded into its features.
                            t.Name = "c:" + rd["mslink"].ToString();

                            t.Nodes.Add(new TreeNode(""));

                            e.Node.Nodes.Add(t);
                        }
                        rd.Close();
                        Globals.objDB.Close();

                        e.Node.Name = e.Node.Name.ToUpper();

                    }
                    
                }
                // Upper-casing marks the category as loaded, because "C:12" no longer contains the
                // lowercase "c:". For "c:12" the replace leaves "12" and TryParse gives 12, or 0
                // when the text is not a number.
                if (e.Node.Name.IndexOf("c:") >= 0)
                {
                    if (Globals.objDB == null)
                        Globals.ConnectDB();

                    if (Globals.objDB != null)
                    {
                        e.Node.Name = e.Node.Name.ToUpper();
                        string strNum = e.Node.Name.Replace("C:", "");
                        e.Node.Nodes.Clear();

                        Globals.objDB.Open();
                        int iNum;
                        int.TryParse(strNum, out iNum);
                        string s = "SELECT fname,mslink from feature where category=? order by fname";
                        OleDbCommand cmd = new OleDbCommand(s, Globals.objDB);
                        // OLE DB binds ? placeholders by position, so the order of added
                        // parameters matters and the name is not used.
                        cmd.Parameters.AddWithValue("@category", iNum);


                        OleDbDataReader rd = cmd.ExecuteReader();
                        while (rd.Read())
                        {
                            TreeNode t = new TreeNode();
                            t.Text = rd["fname"].ToString();

                            t.Name = "c:" + rd["mslink"].ToString();

                            e.Node.Nodes.Add(t);
                        }
                        rd.Close();
                        Globals.objDB.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // On any error the message is shown and the node keeps whatever children were
                // added before it. Closing the connection also closes its reader.
                if (Globals.objDB != null)
                    Globals.objDB.Close();
                MessageBox.Show(ex.Message);
            }
        }

        private void rbLevels_CheckedChanged(object sender, EventArgs e)
        {
            TreeNode[] t = treeView1.Nodes.Find("lv", true);
        }

        /// <summary>
        /// Adds three fixed entries, then a northern and a southern entry for each zone 1 to 60 (i
        /// = 32 gives "ETRS89 32 N" and then "ETRS89 32 S"), 123 items in total. The saved settings
        /// are restored before the tree is built.
        /// </summary>
        private void frmFeature_Load(object sender, EventArgs e)
        {
            cmbUtmZone.Items.Clear();
            cmbUtmZone.Items.Add("s34j");
            cmbUtmZone.Items.Add("s34s");
            cmbUtmZone.Items.Add("s45b");
            int i;
            for (i = 1; i < 61; i++)
            {
                string s1 = "ETRS89 " + i.ToString() + " N";
                cmbUtmZone.Items.Add(s1);
                s1 = s1.Replace(" N", " S");
                cmbUtmZone.Items.Add(s1);
            }
            txtCellname.Text = Setup.Settings.GetValue("USTNCELL");

            ObveTia.Tools.CmbSetValue(cmbUtmZone, Setup.Settings.GetValue("USTNSRS"));
           
            BuildTree();
        }
        private void BuildTree()
        {
            TreeNode t = new TreeNode();
            t.Text = "Levels";
            t.Name = "lv";
            t.Tag = "lv";

            // Placeholder child so the node shows an expand glyph before its real children are
            // loaded.
            t.Nodes.Add(new TreeNode(""));
            treeView1.Nodes.Add(t);

            t = new TreeNode();
            t.Text = "Categories";
            t.Name = "cat";
            t.Tag = "cat";
            t.Nodes.Add(new TreeNode(""));

            treeView1.Nodes.Add(t);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // The settings are saved before validation, so a rejected click still stores the
            // chosen coordinate system and cell name. With a drop-down list, Text is empty only
            // when nothing is selected.
            strCSF = cmbUtmZone.Text;
            Setup.Settings.AddValue("USTNSRS", strCSF);
            Setup.Settings.AddValue("USTNCELL", txtCellname.Text);
            if (strCSF.Length == 0)
            {
                MessageBox.Show("Must select coordinate system");
                return;
            }
            // A root or a category is no feature.
            if (treeView1.SelectedNode == null || treeView1.SelectedNode.Parent == null || treeView1.SelectedNode.Parent.Name == "CAT")
            {
                // Level nodes, whose parent is named "lv", pass this check, so a level name is
                // accepted just like a database feature.
                MessageBox.Show("Must select feature");
                return;
            }
            strDB = txtDB.Text;
            strCELL = txtCellname.Text;
            // For node "Pipe" in a design file with Path "D:\maps" and Name "net.dgn", this gives
            // "Pipe@D:\maps\net.dgn".
            featureAndFile = treeView1.SelectedNode.Text + "@" + Globals.objUstn.ActiveDesignFile.Path + "\\" + Globals.objUstn.ActiveDesignFile.Name;
            feature = treeView1.SelectedNode.Text;
            // Setting DialogResult on a modal form closes it and makes ShowDialog return OK.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;


        }
        //cell@c:\temp\GIS4MOBILE\GIS4Mobile.DGN

        private void rbFeatures_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void treeView1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
    }
}
