/*
 * Lists the feature/theme pairs stored in the gis4mobile table and synchronizes MicroStation cell
 * elements with a remote feature service reached through svc. DoSync handles each checked grid
 * row: it looks up the password and the theme's attribute names, then runs ImportParseGML,
 * ExportLsaWKT and DeleteSync as the check boxes ask, and finally writes new import and export
 * timestamps back to the table. The three workers share a per-theme clsShaddow store keyed by
 * element ID64. It holds the remote GUID, date, checksum and mslink, and later runs use it to tell
 * new, changed and unchanged elements apart. The shared Globals.objDB connection is opened on
 * demand and closed again by each step. The native transform library is initialised in Load and
 * terminated in FormClosing, so Transform works only between those two events.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Xml;
using System.Data.OleDb;
using System.IO;
using System.Reflection;
using GIS4Mobile;

namespace MSGIS4Mobile
{
    /// <summary>
    /// A tool window whose grid rows each stand for one feature/theme pairing and whose list box
    /// serves as the running log of every sync step.
    /// </summary>
    public class frmOldWork : System.Windows.Forms.Form
    {
        /// <summary>
        /// Read once from the executing assembly; Load appends it to the window title and writes it
        /// as the first log entry.
        /// </summary>
        public static string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        /// <summary>
        /// Native entry points. Load calls InitLibrary once and FormClosing calls TerminateLibrary;
        /// the integer results of all three calls are ignored by this form.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("KMSTRLIB.DLL")]
        private static extern int KMSTR_InitLibrary();
        [System.Runtime.InteropServices.DllImport("KMSTRLIB.DLL")]
        private static extern int KMSTR_TerminateLibrary();
        /// <summary>
        /// Takes input and output system labels plus one coordinate and returns the result through
        /// the three ref doubles; Transform passes geographic values to it in radians.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("KMSTRLIB.DLL")]
        private static extern int KMSTR_Transform(string InLabel, string OutLabel, double XIn, double YIn, double ZIn,
                                                  ref double pXout, ref double pYout, ref double pZout);

        /// <summary>
        /// Opens the modal setup dialog; the grid is reloaded when the dialog closes.
        /// </summary>
        private System.Windows.Forms.Button cmdSetup;
        private System.Windows.Forms.Button cmdExit;
        /// <summary>
        /// Ticking this adds DeleteSync as the last step of each row's sync; its handler
        /// re-evaluates whether the sync button may be used.
        /// </summary>
        private System.Windows.Forms.CheckBox chkSynkDel;
        /// <summary>
        /// Hidden in the designer; its handler only logs a line per checked row.
        /// </summary>
        private System.Windows.Forms.Button cmdDelete;
        /// <summary>
        /// Log of every sync step; DoSync clears it at the start of each run and the workers append
        /// counts and errors to it.
        /// </summary>
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.RadioButton radioButton2;
        /// <summary>
        /// Checked by default in the designer. When it is unchecked (complete mode), every
        /// since-date becomes fifty years back, so the service returns all features.
        /// </summary>
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button cmdExport;
        /// <summary>
        /// Filled by ListFeatures. Tag holds the feature id as text, and sub-items 0 to 4 hold
        /// fname, theme, gdbuid, last_import and last_export; DoSync reads them by these indexes.
        /// </summary>
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.Button cmdImport;
        private System.Windows.Forms.StatusStrip statusStrip1;
        /// <summary>
        /// Hidden except while a worker loops over elements or features; each worker sets its own
        /// Maximum before stepping it.
        /// </summary>
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        /// <summary>
        /// Enables the import step; chkExport and chkSynkDel enable the other two, and setbut keeps
        /// cmdSync usable only while at least one of them is ticked.
        /// </summary>
        private System.Windows.Forms.CheckBox chkImport;
        private System.Windows.Forms.CheckBox chkExport;
        /// <summary>
        /// Limits export to the contents of the active fence; DoSync refuses to run when this is
        /// ticked and no fence is defined.
        /// </summary>
        private System.Windows.Forms.CheckBox chkFence;
        private System.Windows.Forms.Button cmdSync;
        /// <summary>
        /// Container for designer components; released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public frmOldWork()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Enables cmdSync when any of the three action check boxes is ticked and disables it
        /// otherwise; called from Load and from each check box handler.
        /// </summary>
        private void setbut()
        {
            if (chkImport.Checked == true || chkExport.Checked == true || chkSynkDel.Checked == true)
                this.cmdSync.Enabled = true;
            else
                this.cmdSync.Enabled = false;
        }

        /// <summary>
        /// Prepares the status strip, starts the native library before any Transform call can
        /// happen, resolves the database setting and fills the grid.
        /// </summary>
        private void frmOldWork_Load(object sender, System.EventArgs e)
        {
            toolStripProgressBar1.Visible = false;
            toolStripStatusLabel1.Text = "";
            // Must run before any export or import, because both reach KMSTR_Transform through
            // Transform.
            KMSTR_InitLibrary();
            System.Windows.Forms.ToolTip oToolTip = new System.Windows.Forms.ToolTip();
            oToolTip.SetToolTip(this.cmdExit, "Afslut");

            System.Windows.Forms.ToolTip oToolTip2 = new System.Windows.Forms.ToolTip();
            oToolTip2.SetToolTip(this.cmdSetup, "Opsætning");

            this.Text += " " + version;
            listBox1.Items.Add("MS GIS4Mobile version " + version);
            // Falls back to the USTNDB setting only when no database path has been set yet, so a
            // value already in Globals.strDB wins; ListFeatures then connects with it.
            if (Globals.strDB == "") Globals.strDB = Setup.Settings.GetValue("USTNDB");
            ListFeatures();
            setbut();
        }

        /// <summary>
        /// Rebuilds the grid from scratch: clears items and columns, reads every gis4mobile row and
        /// adds one unchecked item per row. Any exception ends in a message box, leaving whatever
        /// rows were already added.
        /// </summary>
        private void ListFeatures()
        {
            try
            {
                listView1.Clear();
                listView1.View = System.Windows.Forms.View.Details;
                listView1.CheckBoxes = true;
                listView1.FullRowSelect = true;
                listView1.GridLines = true;
                listView1.Columns.Clear();
                // A width of -1 sizes a column to its longest item and -2 to fit its header text,
                // as WinForms defines for ListView columns.
                listView1.Columns.Add("Featureclass", -1, HorizontalAlignment.Left);
                listView1.Columns.Add("Theme", -2, HorizontalAlignment.Left);
                listView1.Columns.Add("Username", -2, HorizontalAlignment.Left);
                listView1.Columns.Add("Last update", -2, HorizontalAlignment.Left);
                listView1.Columns.Add("Last export", -2, HorizontalAlignment.Left);

                // Connects lazily. If ConnectDB still leaves objDB null, the grid keeps only its
                // headers and no error is shown.
                if (Globals.objDB == null)
                    Globals.ConnectDB();

                if (Globals.objDB != null)
                {

                    if (Globals.objDB.State == System.Data.ConnectionState.Closed)
                        Globals.objDB.Open();

                    OleDbCommand objCmd = new OleDbCommand("SELECT fname,feature,theme,gdbuid,last_import,last_export,enable from gis4mobile", Globals.objDB);
                    OleDbDataReader objReader = objCmd.ExecuteReader();
                    while (objReader.Read())
                    {
                        // Trimmed values are stored, so DoSync can use the theme and user name
                        // text directly in service calls and parameterized queries.
                        ListViewItem lsvItem = new ListViewItem(objReader["fname"].ToString().Trim());
                        lsvItem.Checked = false;
                        // The feature id goes into Tag because it is not shown as a column; DoSync
                        // turns it back into an int with int.Parse.
                        lsvItem.Tag = objReader["feature"].ToString().Trim();
                        lsvItem.SubItems.Add(objReader["theme"].ToString().Trim());
                        lsvItem.SubItems.Add(objReader["gdbuid"].ToString().Trim());
                        lsvItem.SubItems.Add(objReader["last_import"].ToString().Trim());
                        lsvItem.SubItems.Add(objReader["last_export"].ToString().Trim());
                        listView1.Items.Add(lsvItem);
                    }
                    objReader.Close();
                    // Leaves the shared connection closed; every later user reopens it when it
                    // finds the state Closed.
                    Globals.objDB.Close();
                }
                // After loading, the first four columns are resized to fit; the Last export column
                // keeps the -2 width it was given when added.
                listView1.Columns[0].Width = -2;
                listView1.Columns[1].Width = 20;
                listView1.Columns[1].Width = -2;
                listView1.Columns[2].Width = -2;
                listView1.Columns[3].Width = -2;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Hides instead of closing, so FormClosing does not run, and the native library and the
        /// connection stay as they are.
        /// </summary>
        private void cmdExit_Click(object sender, System.EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Shows the setup dialog modally, then reloads the grid so that changes to the gis4mobile
        /// table or the database setting appear at once.
        /// </summary>
        private void cmdSetup_Click(object sender, System.EventArgs e)
        {
            frmMSSetup frm = new frmMSSetup();
            frm.ShowDialog();
            ListFeatures();
        }

        /// <summary>
        /// Asks the service to describe the theme and collects the name attribute of every
        /// xs:element nested anywhere under an xs:complexType. The result has a leading and a
        /// trailing comma: names ID and Name give ",ID,Name,". MakeGML splits it on commas and
        /// compares pieces case-insensitively with column names.
        /// </summary>
        public string GetAttribList(geodropbox.GDBox svc, string sTheme, string uid, string pwd)
        {
            XmlDocument xDesc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the service reply are not
            // fetched while loading.
            xDesc.XmlResolver = null;
            XmlNodeList nodes = null;
            string strAttribList = "";

            xDesc.LoadXml(svc.DescribeTheme(uid, pwd, sTheme));

            XmlNamespaceManager ns = new XmlNamespaceManager(xDesc.NameTable);
            ns.AddNamespace("xs", "http://www.w3.org/2001/XMLSchema");

            // The descendant axes match elements at any depth, so attributes inside nested
            // sequences or choices are included as well.
            nodes = xDesc.SelectNodes("//xs:complexType//xs:element/@name", ns);

            foreach (XmlNode n in nodes)
            {
                strAttribList += "," + n.InnerText;
            }
            return strAttribList + ",";
        }

        /// <summary>
        /// Converts one point in place. With toGps, projected x,y,z go through the library with the
        /// labels swapped, and the radian results are turned into degrees; zio is left as it was.
        /// Otherwise, degrees become radians, Z is forced to 0, and the projected x,y,z overwrite
        /// all three refs. Example: 9 degrees becomes 9/180*π ≈ 0.15708 rad before the call.
        /// </summary>
        private void Transform(ref double xio, ref double yio, ref double zio, bool toGps)
        {
            double InX = 0;
            double InY = 0;
            double InZ = 0;
            double OutX = 0;
            double OutY = 0;
            double OutZ = 0;
            string sInSys = "geo_wgs84";
            string sOutSys = "utm32_euref89";
            if (toGps)
            {
                InX = xio;
                InY = yio;
                InZ = zio;
                // sOutSys is passed first here, so the call runs from the projected system to the
                // geographic one.
                KMSTR_Transform(sOutSys, sInSys, InX, InY, InZ, ref OutX, ref OutY, ref OutZ);
                xio = OutX / Math.PI * 180;
                yio = OutY / Math.PI * 180;
            }
            else
            {
                // Input is in degrees; dividing by 180 and multiplying by π gives radians, the
                // unit the geographic side of the library call works in here.
                InX = xio / 180 * Math.PI;
                InY = yio / 180 * Math.PI;
                InZ = 0;
                KMSTR_Transform(sInSys, sOutSys, InX, InY, InZ, ref OutX, ref OutY, ref OutZ);
                xio = OutX;
                yio = OutY;
                zio = OutZ;
            }
        }

        /// <summary>
        /// Returns the mslink of the first database link on ele whose EntityNumber equals
        /// entitynum, or -1 when the element has no such link. ImportParseGML calls it to find the
        /// attribute row of an existing element.
        /// </summary>
        private Int64 GetMslink(MicroStationDGN.Element ele, Int32 entitynum)
        {
            System.Array DBLinks = null;
            Int64 intMsLink = -1;

            if (ele.HasAnyDatabaseLinks((MicroStationDGN.MsdDatabaseLinkage)0, entitynum))
            {
                DBLinks = ele.GetDatabaseLinks((MicroStationDGN.MsdDatabaseLinkage)0, entitynum);
                for (int n = 0; n < DBLinks.Length; n++)
                {
                    MicroStationDGN.DatabaseLink dblnk = DBLinks.GetValue(n) as MicroStationDGN.DatabaseLink;

                    // GetDatabaseLinks may list several links, so only one pointing at the
                    // requested table counts; the loop stops at the first match.
                    if (dblnk.EntityNumber == entitynum)
                    {
                        intMsLink = dblnk.Mslink;
                        break;
                    }
                }
            }
            return intMsLink;
        }

        /// <summary>
        /// Builds the GML body for one element. A cell header yields a Point; then, for every
        /// column whose name is in sAttrList and whose value is not empty, it adds an element named
        /// as in the list. Values come from drData when it is given. Otherwise they come from
        /// table, read by the mslink of the element's link, and that mslink is also written to the
        /// ref argument. With utm2gps false the text is used for checksums; with true it is
        /// uploaded.
        /// </summary>
        private string MakeGML(ref Int64 mslink, MicroStationDGN.Element ele, string sAttrList, string table, DataRow drData, bool utm2gps)
        {
            string strGml = "";
            if (ele.Type == MicroStationDGN.MsdElementType.msdElementTypeCellHeader)
            {
                MicroStationDGN.CellElement cell = ele.AsCellElement;
                if (cell != null)
                {
                    double X = cell.Origin.X;
                    double Y = cell.Origin.Y;
                    double Z = cell.Origin.Z;
                    if (utm2gps)
                        Transform(ref X, ref Y, ref Z, true);
                    // pos is written as "Y X" with six decimals. Example: X=512345.6789 and
                    // Y=6170000.5 give "6170000.500000 512345.678900". Replace turns a comma
                    // decimal separator from the current culture into a dot, so the output does
                    // not depend on regional settings.
                    strGml += "<Point xmlns=\"http://www.opengis.net/gml\"><pos>" + Y.ToString("0.000000").Replace(",", ".") + " " + X.ToString("0.000000").Replace(",", ".") + "</pos></Point>";
                }
            }
            if (drData != null)
            {
                // The tag uses the spelling from the attribute list, not the column's, so the
                // service gets its own names back even when the case differs.
                string[] attrib = sAttrList.Split(new Char[] { ',' });
                for (int n = 0; n < drData.Table.Columns.Count; n++)
                {
                    string sName = drData.Table.Columns[n].ColumnName.Trim();
                    for (int k = 0; k < attrib.Length; k++)
                    {
                        if (attrib[k].ToUpper() == sName.ToUpper())
                        {
                            string sValue = drData[n].ToString();
                            if (sValue != "")
                                strGml += "<" + attrib[k] + ">" + System.Security.SecurityElement.Escape(sValue) + "</" + attrib[k] + ">";
                        }
                    }
                }
            }
            else
            {
                // With an empty table name and no row, only the Point part (if any) is produced;
                // ImportParseGML relies on this for features without an attribute table.
                if (table != "")
                {
                    System.Array DBLinks = null;
                    // Globals.GetTableNum turns the table name into the entity number stored in
                    // element links, so only links into this table are read.
                    int entitynum = Globals.GetTableNum(table);
                    if (ele.HasAnyDatabaseLinks((MicroStationDGN.MsdDatabaseLinkage)0, entitynum))
                    {
                        DBLinks = ele.GetDatabaseLinks((MicroStationDGN.MsdDatabaseLinkage)0, entitynum);
                        for (int n = 0; n < DBLinks.Length; n++)
                        {
                            MicroStationDGN.DatabaseLink dblnk = DBLinks.GetValue(n) as MicroStationDGN.DatabaseLink;
                            if (dblnk.EntityNumber == entitynum)
                            {
                                // Opens the shared connection if needed and leaves it open; the
                                // calling worker's finally block closes it.
                                if ((Globals.objDB.State == ConnectionState.Closed))
                                    Globals.objDB.Open();
                                mslink = dblnk.Mslink;
                                // mslink is stored through the ref before the query, so the caller
                                // learns the linked row even when the row yields no attributes.
                                string strSql = "SELECT * from " + table + " where mslink=" + dblnk.Mslink.ToString();

                                OleDbCommand objCmd = new OleDbCommand(strSql, Globals.objDB);
                                OleDbDataReader objReader = objCmd.ExecuteReader();
                                string[] attrib = sAttrList.Split(new Char[] { ',' });
                                // Only the first returned row is used; mslink is expected to
                                // identify one row.
                                if (objReader.Read())
                                {
                                    for (int k = 0; k < objReader.FieldCount; k++)
                                    {
                                        string s = objReader.GetName(k).Trim();
                                        for (int j = 0; j < attrib.Length; j++)
                                        {
                                            if (attrib[j].ToUpper() == s.ToUpper())
                                            {
                                                string strData = objReader.GetValue(k).ToString();
                                                if (strData != "")
                                                    strGml += "<" + attrib[j] + ">" + System.Security.SecurityElement.Escape(strData) + "</" + attrib[j] + ">";
                                            }
                                        }
                                    }
                                }
                                // Each matching link runs its own query, so an element with two
                                // links into the same table contributes its attributes twice.
                                objReader.Dispose();
                            }
                        }
                    }
                }
            }
            return strGml;
        }

        /// <summary>
        /// Copies the string held in the first non-null data block stored under user attribute id
        /// 666 on ele into strGuid and returns true; returns false when there is none, leaving
        /// strGuid untouched.
        /// </summary>
        private bool GetGuidFromEle(ref string strGuid, MicroStationDGN.Element ele)
        {
            System.Array userData = ele.GetUserAttributeData(666);
            for (int n = 0; n < userData.Length; n++)
            {
                MicroStationDGN.DataBlock datablock = userData.GetValue(n) as MicroStationDGN.DataBlock;
                if (datablock != null)
                {
                    datablock.CopyString(ref strGuid, false);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes the element's data blocks under user attribute id 666, attaches a new block
        /// holding strGuid and, when rewrite is set, calls Rewrite so an element already in the
        /// model stores the change.
        /// </summary>
        private void AddGuidToEle(MicroStationDGN.Element ele, string strGuid, bool rewrite)
        {
            MicroStationDGN.DataBlock datablock = null;
            System.Array userData = ele.GetUserAttributeData(666);
            for (int n = 0; n < userData.Length; n++)
            {
                ele.DeleteUserAttributeData(666, (short)n);
            }
            datablock = new MicroStationDGN.DataBlockClass();
            datablock.CopyString(ref strGuid, true);
            ele.AddUserAttributeData(666, datablock);
            if (rewrite)
                ele.Rewrite();
        }

        /// <summary>
        /// Uploads changed cells of one feature and returns the count of new plus updated features,
        /// or 0 when the level is absent or an error occurs. Cells come from the fence or from a
        /// scan for the feature's cell name. For each one it hashes the projected GML, skips it
        /// when the hash equals the stored checksum, and otherwise uploads the GPS form and stores
        /// the returned GUID, time, checksum and mslink in the shadow.
        /// </summary>
        private Int64 ExportLsaWKT(bool bFence, string sAttrList, string sTheme, string uid, string pwd, string strFeature, int lngFeature, DateTime exportSince, geodropbox.GDBox svc)
        {
            clsShaddow objShd = new clsShaddow();
            Int64 intCountNew = 0;
            Int64 intCountUpd = 0;

            try
            {
                string strCellName = "";
                string strTableName = "";
                string strGuid = "";
                string strMSlink = "";
                string strTemp = "";
                Int64 mslink = 0;
                int nTot = 0;

                MicroStationDGN.ElementEnumerator elemEnum = null;
                // The level is looked up by the feature name; when none exists, nothing is
                // exported and the method returns 0 without a log entry.
                MicroStationDGN.Level level = Globals.objUstn.ActiveDesignFile.Levels.Find(strFeature, null);

                if (level != null)
                {
                    DataSet dsFeature = new DataSet();
                    if (Globals.objDB == null)
                        Globals.ConnectDB();
                    if (Globals.objDB != null)
                    {
                        if (Globals.objDB.State == System.Data.ConnectionState.Closed)
                            Globals.objDB.Open();
                        OleDbDataAdapter objAd = new OleDbDataAdapter();
                        // Reads the attribute table name and the cell name for this feature id;
                        // both stay empty when the feature row does not exist.
                        objAd.SelectCommand = new OleDbCommand("select tablename,fcellname from feature where mslink=" + lngFeature.ToString(), Globals.objDB);
                        objAd.Fill(dsFeature);
                        Globals.objDB.Close();
                        if (dsFeature.Tables.Count > 0 && dsFeature.Tables[0].Rows.Count > 0)
                        {
                            strCellName = dsFeature.Tables[0].Rows[0][1].ToString();
                            strTableName = dsFeature.Tables[0].Rows[0][0].ToString();
                            int iTableNum = Globals.GetTableNum(strTableName);
                        }

                    }

                    // Fence contents can include elements of any type and level, so the loop below
                    // filters them; the scan branch already limits itself to cells with the
                    // feature's cell name.
                    if (bFence)
                        elemEnum = Globals.objUstn.ActiveDesignFile.Fence.GetContents(false, false);
                    else
                    {
                        MicroStationDGN.ElementScanCriteria oSearch = Globals.objUstn.CreateObjectInMicroStation("MicroStationDGN.ElementScanCriteria") as MicroStationDGN.ElementScanCriteria;
                        oSearch.IncludeOnlyCell(strCellName);
                        oSearch.IncludeType(MicroStationDGN.MsdElementType.msdElementTypeCellHeader);
                        elemEnum = Globals.objUstn.ActiveModelReference.Scan(oSearch);
                    }

                    // The shadow is keyed by folder setting, theme, design file name and feature;
                    // a failed Init throws and the catch below logs it.
                    if (!objShd.Init(Setup.Settings.GetValue("shdwFldr"), sTheme, Globals.objUstn.ActiveDesignFile.Name, "", strFeature))
                        throw new Exception("Fejl ved initialisering af skyggetabellen");

                    toolStripProgressBar1.Minimum = 0;
                    // BuildArrayFromContents walks the enumerator to count it, which is why Reset
                    // must follow before the real loop.
                    toolStripProgressBar1.Maximum = elemEnum.BuildArrayFromContents().Length;
                    toolStripProgressBar1.Visible = true;
                    elemEnum.Reset();
                    while (elemEnum.MoveNext())
                    {
                        nTot++;
                        toolStripProgressBar1.Value = nTot;
                        toolStripStatusLabel1.Text = nTot.ToString();
                        mslink = 0;
                        bool bDontUpd = false;
                        MicroStationDGN.Element ele = elemEnum.Current;
                        if (ele.Type == MicroStationDGN.MsdElementType.msdElementTypeCellHeader)
                        {
                            // In fence mode, a cell is kept only when its first sub-element is on
                            // the feature's level, compared by level number.
                            if (bFence)
                            {
                                MicroStationDGN.ElementEnumerator subElements = ele.AsCellElement.GetSubElements();
                                subElements.Reset();
                                subElements.MoveNext();
                                if (subElements.Current.Level.Number != level.Number)
                                    continue;
                            }
                            strGuid = "";
                            strMSlink = strTemp = "";

                            strTemp = ele.ID64.ToString();

                            // An empty GUID means the shadow knows no remote feature for this
                            // element ID, so the upload below creates one.
                            strGuid = objShd.GetGUID(strTemp);
                            string strGml = MakeGML(ref mslink, ele, sAttrList, strTableName, null, false);
                            // The checksum covers the projected text and the current attributes,
                            // so moving the cell or editing its row changes it and forces an
                            // upload.
                            int chkSum = strGml.GetHashCode();
                            if (strGuid.Length > 0)
                            {
                                // A GUID without a stored checksum is dropped, so the element is
                                // sent as a new feature rather than as an update.
                                string sOldHash = objShd.GetChkByGuid(strGuid);
                                if (sOldHash == "")
                                    strGuid = "";
                                else if (chkSum.ToString() == sOldHash)
                                    bDontUpd = true;
                            }
                            if (!bDontUpd)
                            {
                                // A second build with utm2gps true gives the GPS coordinates for
                                // upload; the stored checksum stays the one from the projected
                                // build.
                                strGml = MakeGML(ref mslink, ele, sAttrList, strTableName, null, true);
                                strGml = "<" + sTheme + ">" + strGml + "</" + sTheme + ">";
                                // An existing GUID asks the service to update that feature; new
                                // Guid() is Guid.Empty, used for a new one. The GUID the service
                                // returns is what the shadow keeps.
                                Guid g = svc.SaveOrUpdateFeature(uid, pwd, sTheme, "GML", 4326, strGml, (strGuid.Length > 0 ? new Guid(strGuid) : new Guid()));
                                // The count depends on whether a GUID was known before the call,
                                // not on what the service returned.
                                if (strGuid.Length == 0)
                                    intCountNew++;
                                else
                                    intCountUpd++;
                                // mslink stays 0 when the element has no link into the attribute
                                // table, and the shadow then gets an empty mslink.
                                if (mslink > 0)
                                    strMSlink = mslink.ToString();
                                strTemp = ele.ID64.ToString();
                                objShd.SetGUID(strTemp, g.ToString());
                                objShd.SetDate(strTemp, DateTime.Now);
                                objShd.SetChk(strTemp, chkSum.ToString());
                                objShd.SetMSLink(strTemp, strMSlink);
                            }
                        }
                    }
                    toolStripProgressBar1.Visible = false;
                    // The finally block saves the shadow as well, so entries written before an
                    // exception are also kept.
                    objShd.Save(DateTime.MinValue);
                    listBox1.Items.Add("Exporteret " + intCountNew.ToString() + " nye records til GeoDropBox");
                    listBox1.Items.Add("Opdateret " + intCountUpd.ToString() + " records i GeoDropBox");
                }
                return intCountUpd + intCountNew;
            }
            catch (Exception ex)
            {
                // Errors are logged rather than shown, so a DoSync run goes on with the next step
                // and the next row.
                listBox1.Items.Add("Error " + ex.Message);
                return 0;
            }
            finally
            {
                if (objShd != null)
                    objShd.Save(DateTime.MinValue);
                toolStripProgressBar1.Visible = false;
                toolStripStatusLabel1.Text = "";
                // Closes the shared connection that MakeGML may have left open during the loop.
                if ((Globals.objDB.State != System.Data.ConnectionState.Closed))
                    Globals.objDB.Close();

            }
        }

        /// <summary>
        /// Handles deletes in both directions. delKeys is the service's text listing features
        /// deleted since syncDate; dsCheck holds shadow rows with column 0 as element ID and column
        /// 1 as GUID. Each scanned cell that matches a row is deleted locally if its GUID is in
        /// delKeys, and that row is dropped. Rows left afterwards belong to elements gone from the
        /// drawing, so they are deleted on the service and in the shadow. Example: rows A, B, C;
        /// drawing A, B; server deleted B → B removed locally, C deleted remotely.
        /// </summary>
        private void DeleteSync(string sTheme, string strFeature, string uid, string pwd, int lngFeature, DateTime syncDate, geodropbox.GDBox svc)
        {

            try
            {
                int nDelCount = 0;
                int nTotDel = 0;
                clsShaddow objShd = new clsShaddow();
                string sId = "";
                string cellName = "";
                string uuid = "";       // GUID
                bool bGmlOk = false;

                string delKeys = svc.GetDeletedFeaturesSinceDate(uid, pwd, sTheme, syncDate);

                // The level only serves as a check that the feature exists in the design file; its
                // value is not used further.
                MicroStationDGN.Level level = Globals.objUstn.ActiveDesignFile.Levels.Find(strFeature, null);
                if (level != null)
                {
                    DataSet dsFeature = new DataSet();

                    if (Globals.objDB == null)
                        Globals.ConnectDB();
                    if (Globals.objDB != null)
                    {
                        if (Globals.objDB.State == System.Data.ConnectionState.Closed)
                            Globals.objDB.Open();
                        OleDbDataAdapter objAd = new OleDbDataAdapter();

                        objAd.SelectCommand = new OleDbCommand("select tablename,fcellname from feature where mslink=" + lngFeature.ToString(), Globals.objDB);
                        objAd.Fill(dsFeature);
                        Globals.objDB.Close();
                        if (dsFeature.Tables.Count > 0 && dsFeature.Tables[0].Rows.Count > 0)
                        {
                            cellName = dsFeature.Tables[0].Rows[0][1].ToString();
                        }
                        Globals.objDB.Close();
                    }

                    if (!objShd.Init(Setup.Settings.GetValue("shdwFldr"), sTheme, Globals.objUstn.ActiveDesignFile.Name, "", strFeature))
                        throw new Exception("Fejl ved initialisering af skyggefilen");

                    // Read once before the scan; rows are removed from it as elements match, so it
                    // shrinks during the loop.
                    DataSet dsCheck = objShd.GetKeys();
                    MicroStationDGN.ElementEnumerator elemEnum = null;

                    MicroStationDGN.ElementScanCriteria oSearch = Globals.objUstn.CreateObjectInMicroStation("MicroStationDGN.ElementScanCriteria") as MicroStationDGN.ElementScanCriteria;
                    oSearch.IncludeOnlyCell(cellName);
                    oSearch.IncludeType(MicroStationDGN.MsdElementType.msdElementTypeCellHeader);

                    elemEnum = Globals.objUstn.ActiveModelReference.Scan(oSearch);

                    // The extra 5 and the guard in the loop keep Value below Maximum, so stepping
                    // never throws.
                    toolStripProgressBar1.Maximum = elemEnum.BuildArrayFromContents().Length + 5;
                    toolStripProgressBar1.Visible = true;
                    elemEnum.Reset();
                    while (elemEnum.MoveNext())
                    {
                        MicroStationDGN.Element ele = elemEnum.Current;
                        if (toolStripProgressBar1.Value + 1 < toolStripProgressBar1.Maximum)
                            toolStripProgressBar1.Value += 1;
                        bGmlOk = false;
                        sId = ele.ID64.ToString();
                        uuid = objShd.GetGUID(sId);
                        // A row matches by element ID or by GUID, so an entry still pairs with the
                        // element when only one of the two agrees.
                        for (int n = 0; n < dsCheck.Tables[0].Rows.Count; n++)
                        {
                            if (dsCheck.Tables[0].Rows[n][0].ToString() == sId || dsCheck.Tables[0].Rows[n][1].ToString() == uuid)
                            {
                                bGmlOk = true;
                                // A row's GUID is looked up as a substring of the delKeys text, so
                                // the service's exact separator format does not matter.
                                if (delKeys.IndexOf(dsCheck.Tables[0].Rows[n][1].ToString()) > 0)
                                {
                                    nDelCount++;
                                    Globals.objUstn.ActiveModelReference.RemoveElement(ele);
                                    objShd.RemoveItem(dsCheck.Tables[0].Rows[n][0].ToString());
                                }
                                // Removing the matched row keeps it out of the remote-delete pass
                                // that follows; the break is needed because the loop index is no
                                // longer valid after the removal.
                                dsCheck.Tables[0].Rows.Remove(dsCheck.Tables[0].Rows[n]);
                                break;
                            }
                        }
                        // A cell with no shadow row is removed only when the GUID the shadow gives
                        // for its ID occurs in delKeys.
                        if (!bGmlOk)
                        {
                            if (delKeys.IndexOf(uuid) > 0)
                            {
                                nDelCount++;
                                Globals.objUstn.ActiveModelReference.RemoveElement(ele);
                            }
                        }
                    }
                    toolStripProgressBar1.Value = 0;
                    toolStripProgressBar1.Maximum = dsCheck.Tables[0].Rows.Count + 1;
                    // Every row still in dsCheck had no element in the drawing, so its feature is
                    // deleted on the service.
                    for (int n = 0; n < dsCheck.Tables[0].Rows.Count; n++)
                    {
                        toolStripProgressBar1.Value += 1;

                        if (svc.DeleteFeature(uid, pwd, sTheme, new Guid(dsCheck.Tables[0].Rows[n][1].ToString())))
                            nTotDel++;
                        // The shadow entry is dropped whether or not the service reported a
                        // successful delete.
                        objShd.RemoveItem(dsCheck.Tables[0].Rows[n][0].ToString());
                    }
                    // Saves only when a local delete happened or remote deletes were sent.
                    if (nDelCount > 0 || dsCheck.Tables[0].Rows.Count > 0)
                        objShd.Save(DateTime.MinValue);
                    toolStripProgressBar1.Visible = false;
                }
                // These counts are logged even when the level was not found, showing zeros.
                listBox1.Items.Add("Slettet " + nDelCount + " fra feature: " + strFeature);
                listBox1.Items.Add("Slettet " + nTotDel + " fra GeoDropBox theme " + sTheme);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                toolStripProgressBar1.Visible = false;
            }
        }

        /// <summary>
        /// Reserves a new row by inserting max(mslink)+1 with only mslink set and returns that
        /// value. An empty table gives NULL and then 1; a max of 41 gives 42. Any error is logged
        /// and 0 is returned, and the connection is left open for the caller.
        /// </summary>
        private Int64 AddRowToTable(string table)
        {
            try
            {
                if ((Globals.objDB.State == ConnectionState.Closed))
                    Globals.objDB.Open();

                string sql = "SELECT max(mslink) from " + table;
                OleDbCommand objCmd = new OleDbCommand(sql, Globals.objDB);
                OleDbDataReader objReader = objCmd.ExecuteReader();
                Int64 intMax = -1;
                if (objReader.Read())
                {
                    if (objReader.IsDBNull(0))
                        intMax = 0;
                    else
                        intMax = Int64.Parse(objReader.GetValue(0).ToString());
                }
                objReader.Dispose();
                // intMax stays -1 only when the aggregate query returned no row; then nothing is
                // inserted and 0 is returned.
                if (intMax >= 0)
                {
                    intMax++;
                    sql = "insert into " + table + " (mslink) values (" + intMax + ")";
                    OleDbCommand cmd = Globals.objDB.CreateCommand();
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                    return intMax;
                }
                else
                    return 0;
            }
            catch (Exception ex)
            {
                listBox1.Items.Add("Fejl ved opret record i tabel: " + ex.Message);
                listBox1.TopIndex = listBox1.Items.Count - 1;
                return 0;
            }
        }

        /// <summary>
        /// Imports one theme's GML into the active model. It loads the feature row, finds or
        /// creates the level numbered with the feature id, and finds or adds the maps row for the
        /// design file. For each featureMember named like the theme, it reads ID, LAST_EDITED,
        /// HASPICTURE and POINT. It creates a new cell, moves a known one whose server date is
        /// newer, or rejects it. For new cells it fills the attribute row and records GUID,
        /// checksum, date and mslink in the shadow, which is saved with the current time at the
        /// end.
        /// </summary>
        private void ImportParseGML(string sAttrList, string sTheme, string strFeature, string uid, string pwd, long lngFeature,
                                    geodropbox.GDBox svc, XmlDocument xGml)
        {

            string strTemp = "";
            clsShaddow objShd = new clsShaddow();
            try
            {
                int nNyeEle = 0;
                int nOpdEle = 0;
                int nSketch = 0;
                int nTotal = 0;
                int nIkke = 0;
                XmlNodeList nodes = null;
                string strImage = "";
                double x = 0;
                double y = 0;
                double z = 0;
                string strGuid = "";
                string strMapid = "";
                Int64 mslink = -1;
                bool bHasPicture = false;
                DateTime dtLastEdited = DateTime.Now;
                Array FeatureAttrib = Array.CreateInstance(typeof(string), 0, 2);
                MicroStationDGN.Level level = null;
                MicroStationDGN.Point3d p = new MicroStationDGN.Point3d();
                DataSet dsFeature = new DataSet();
                DataRow drfeature = null;

                if (Globals.objDB == null)
                    Globals.ConnectDB();

                if (Globals.objDB != null)
                {
                    if (Globals.objDB.State == ConnectionState.Closed)
                        Globals.objDB.Open();
                    OleDbDataAdapter objAd = new OleDbDataAdapter();

                    objAd.SelectCommand = new OleDbCommand("select * from feature where mslink=" + lngFeature.ToString(), Globals.objDB);
                    objAd.Fill(dsFeature);
                    if (dsFeature.Tables.Count > 0 && dsFeature.Tables[0].Rows.Count > 0)
                    {
                        drfeature = dsFeature.Tables[0].Rows[0];
                        // Levels are matched by number equal to the feature id; a missing one is
                        // created with the feature's fname, numbered, and saved with
                        // Levels.Rewrite.
                        level = Globals.objUstn.ActiveDesignFile.Levels.FindByNumber((int)lngFeature);
                        if (level == null)
                        {
                            level = Globals.objUstn.ActiveDesignFile.AddNewLevel(drfeature["fname"].ToString());
                            level.Number = (int)lngFeature;
                            Globals.objUstn.ActiveDesignFile.Levels.Rewrite();
                        }
                    }

                    // The map id links imported attribute rows to this design file through their
                    // MAPID column.
                    string sqlCmd = "select mslink from maps where mapname=?";
                    if ((Globals.objDB.State == System.Data.ConnectionState.Closed))
                        Globals.objDB.Open();
                    OleDbCommand cmd = Globals.objDB.CreateCommand();
                    cmd.CommandText = sqlCmd;
                    cmd.Parameters.AddWithValue("?", Globals.objUstn.ActiveDesignFile.Name);
                    OleDbDataReader objReader = cmd.ExecuteReader();
                    if (objReader.Read())
                    {
                        strMapid = objReader.GetValue(0).ToString();
                        objReader.Close();
                    }
                    else
                    {
                        objReader.Close();
                        // A design file without a maps row gets one: AddRowToTable reserves the
                        // mslink, and the update sets mapname and the category taken from the
                        // feature row.
                        Int64 intMax1 = AddRowToTable("maps");
                        strMapid = intMax1.ToString();
                        // cmd1 is the same command object as cmd, so its parameters are cleared
                        // before the new text and value are set.
                        OleDbCommand cmd1 = cmd;
                        cmd1.Parameters.Clear();
                        cmd1.CommandText = "update maps set mapname=?" +
                                                            ",category=" + drfeature["category"].ToString() +
                                                            " where mslink=" + strMapid;
                        cmd1.Parameters.AddWithValue("?", Globals.objUstn.ActiveDesignFile.Name);
                        cmd.ExecuteNonQuery();
                    }
                }
                string strId = "";
                if (!objShd.Init(Setup.Settings.GetValue("shdwFldr"), sTheme, Globals.objUstn.ActiveDesignFile.Name, "", strFeature))
                    throw new Exception("Fejl ved initialisering af skyggefilen");
                listBox1.Items.Add("Skyggefilen indeholder " + objShd.GetCount().ToString());
                XmlNamespaceManager ns = new XmlNamespaceManager(xGml.NameTable);
                ns.AddNamespace("gml", "http://www.opengis.net/gml");

                // Each featureMember's first child is expected to be an element named after the
                // theme; its children carry the ID, date, picture flag, point and attributes.
                nodes = xGml.SelectNodes("//gml:featureMember", ns);
                toolStripProgressBar1.Minimum = 0;
                toolStripProgressBar1.Maximum = nodes.Count;
                toolStripProgressBar1.Visible = true;
                listBox1.Items.Add("Checking " + nodes.Count + " records");
                listBox1.TopIndex = listBox1.Items.Count - 1;
                listBox1.Refresh();

                foreach (XmlNode node in nodes)
                {
                    bool bNew = false;
                    bool bUpd = false;

                    // The guard keeps Value within Maximum.
                    if (toolStripProgressBar1.Value < toolStripProgressBar1.Maximum)
                        toolStripProgressBar1.Value += 1;
                    XmlNode n2 = node.FirstChild;
                    string strGml = "";
                    nTotal++;
                    // Members of another theme are only logged; they count in nTotal but in none
                    // of the other counters.
                    if (n2.Name.ToUpper() == sTheme.ToUpper())
                    {
                        // Only strImage is reset per member; strGuid, dtLastEdited, bHasPicture
                        // and the coordinates keep the previous member's values when a member
                        // lacks those children.
                        strImage = "";
                        foreach (XmlNode n3 in n2.ChildNodes)
                        {
                            if (n3.Name.ToUpper() == "ID")
                                strGuid = n3.InnerText;
                            else if (n3.Name.ToUpper() == "LAST_EDITED")
                                dtLastEdited = System.Xml.XmlConvert.ToDateTime(n3.InnerText);
                            else if (n3.Name.ToUpper() == "HASPICTURE")
                            {
                                bHasPicture = n3.InnerText.ToUpper() == "TRUE";
                                if (bHasPicture)
                                {
                                    // With image download on, the path is imageFolder\GUID.bmp, or
                                    // imageFolder\theme\GUID.bmp when the theme setting is "1".
                                    // Without download, strImage holds a service address built
                                    // from the user name, theme and ID instead of a path.
                                    if (Setup.Settings.GetValue("downloadImg") == "1")
                                    {
                                        strImage = Setup.Settings.GetValue("imageFolder") + @"\";
                                        if (!Directory.Exists(strImage))
                                            Directory.CreateDirectory(strImage);
                                        if (Setup.Settings.GetValue("addThemeNameToImgFolder") == "1")
                                            strImage += sTheme + @"\";
                                        strImage = strImage.Replace(@"\\", @"\");
                                        if (!Directory.Exists(strImage))
                                            Directory.CreateDirectory(strImage);
                                        Guid imgId;
                                        // The ID is checked as a GUID before it becomes part of a
                                        // file name; an invalid one throws and ends the whole
                                        // import through the outer catch.
                                        if (!Guid.TryParse(strGuid, out imgId))
                                            throw new Exception("Ugyldigt id: " + strGuid);
                                        strImage += strGuid + ".bmp";
                                    }
                                    else
                                    {
                                        strImage = "http://www.geoimages.example/geoboxmap/getimg.aspx?user=" + uid + "&theme=" + sTheme + "&id=" + strGuid;
                                    }
                                }
                            }
                            else if (n3.Name.ToUpper() == "POINT")
                            {
                                string s = n3.InnerText;
                                string[] xy = s.Split(new Char[] { ' ' });
                                // pos holds "first second". The first value goes to y and the
                                // second to x, mirroring the "Y X" order MakeGML writes. Transform
                                // then turns degrees into projected coordinates.
                                x = MyParse(xy[1]);
                                y = MyParse(xy[0]);
                                Transform(ref x, ref y, ref z, false);
                            }
                            else
                            {
                                if (!FeatureAttrib.IsFixedSize)
                                    FeatureAttrib.SetValue(n3.Name, FeatureAttrib.GetUpperBound(1));
                            }
                        }
                        bNew = false;
                        bUpd = false;

                        // GetIDbyGUID returns the element ID recorded for this GUID, or empty when
                        // the GUID is unknown, which makes the member new.
                        strId = objShd.GetIDbyGUID(strGuid);
                        mslink = -1;
                        if (strId.Length > 0)
                        {
                            bNew = false;
                            DateTime dtOldLastEdited = objShd.GetDate(strId);
                            // ts is stored date minus server date, so a negative value means the
                            // server copy is newer. Example: stored 10:00 and server 10:05 give -5
                            // minutes, an update; an equal date gives 0 and the member is
                            // rejected.
                            TimeSpan ts = dtOldLastEdited - dtLastEdited;

                            if (ts.TotalMinutes < 0)
                            {
                                bUpd = true;
                                nOpdEle++;
                            }
                            else
                            {
                                bUpd = false;
                                nIkke++;
                            }
                        }
                        else
                        {
                            bNew = true;
                            nNyeEle++;
                        }

                        if (bNew || bUpd)
                        {
                            // The image is fetched before the element is created; FileMode.Create
                            // overwrites a file left from an earlier import of the same ID.
                            if (strImage != "" && Setup.Settings.GetValue("downloadImg") == "1")
                            {
                                using (System.IO.FileStream stream = new System.IO.FileStream(strImage, FileMode.Create, FileAccess.Write))
                                {
                                    BinaryWriter writer = new BinaryWriter(stream);
                                    byte[] imgData = svc.GetImage(uid, pwd, sTheme, new Guid(strGuid));
                                    writer.Write(imgData);
                                    writer.Close();
                                }
                            }
                            p.X = x;
                            p.Y = y;
                            p.Z = z;
                            mslink = -1;
                            MicroStationDGN.Element ele = null;

                            if (bNew == true)
                            {
                                if (drfeature["fcellname"].ToString() != "")
                                {
                                    try
                                    {
                                        // CreateCellElement3 places the named cell at p; a failure
                                        // is rethrown with the cell name and ends the import.
                                        ele = Globals.objUstn.CreateCellElement3(drfeature["fcellname"].ToString(), ref p, true);
                                    }
                                    catch (Exception)
                                    {
                                        nSketch++;
                                        throw new Exception("Fejl ved get cell:" + drfeature["fcellname"].ToString());
                                    }
                                    MicroStationDGN.DatabaseLink dblnk = null;

                                    // When the feature has an attribute table, a new row is
                                    // reserved and linked to the cell; a reserve failure (0) just
                                    // leaves the link out.
                                    if (drfeature["tablename"].ToString().Length > 0)
                                    {
                                        mslink = AddRowToTable(drfeature["tablename"].ToString());
                                        if (mslink > 0)
                                        {
                                            dblnk = Globals.objUstn.CreateDatabaseLink((int)mslink, Globals.GetTableNum(drfeature["tablename"].ToString()),
                                                                                                                      (MicroStationDGN.MsdDatabaseLinkage)128, true, 1);
                                            ele.AddDatabaseLink(dblnk);
                                        }
                                    }
                                    // A second link points at the feature table with the feature
                                    // id as mslink.
                                    dblnk = Globals.objUstn.CreateDatabaseLink((int)lngFeature, Globals.GetTableNum("feature"),
                                                                                                                        (MicroStationDGN.MsdDatabaseLinkage)128, true, Globals.GetTableNum("feature"));
                                    ele.AddDatabaseLink(dblnk);
                                    ele.let_Level(level);
                                    Globals.objUstn.ActiveModelReference.AddElement(ele);
                                    // ID64 is read after AddElement, so the shadow is keyed by the
                                    // ID the element has in the model.
                                    strId = ele.ID64.ToString();
                                    objShd.SetGUID(strId, strGuid);
                                }
                                else
                                {
                                    nSketch++;
                                    throw new Exception("Denne feature har ikke en celle:" + strFeature);
                                }
                            }
                            else if (bUpd == true)
                            {
                                int iTableNum = Globals.GetTableNum(drfeature["tablename"].ToString());
                                // The element is fetched by the ID stored in the shadow; when it
                                // is gone, nothing is moved.
                                ele = Globals.objUstn.ActiveModelReference.GetElementByID64(long.Parse(strId));
                                if (ele != null)
                                {
                                    if (iTableNum > 0)
                                        mslink = GetMslink(ele, iTableNum);
                                    else
                                        mslink = -1;

                                    // p becomes the offset from the current origin to the new
                                    // point, because Move translates by a vector. Example: origin
                                    // (100,200) and new point (103,198) give the offset (3,-2).
                                    p.X = p.X - ele.AsCellElement.Origin.X;
                                    p.Y = p.Y - ele.AsCellElement.Origin.Y;
                                    // A zero Z offset keeps the cell's height.
                                    p.Z = 0;
                                    ele.Move(ref p);
                                    ele.Rewrite();
                                }
                                // An update only moves the element, and an element deleted in the
                                // drawing stays deleted. The continue skips the attribute table
                                // write and the shadow update below, so the stored date and
                                // checksum stay as they were.
                                continue;
                            }

                            // Reached only for new elements; attributes are written when an
                            // attribute row was created.
                            if (mslink > 0 && ele != null)
                            {
                                string sqlUpd = "";
                                OleDbDataAdapter objAd = new OleDbDataAdapter();
                                DataSet dsData = new DataSet();
                                objAd.SelectCommand = new OleDbCommand("select * from " + drfeature["tablename"].ToString() + " where mslink=" + mslink.ToString(), Globals.objDB);
                                // FillSchema supplies column types and MaxLength, which the loop
                                // below uses for its conversions and length limits.
                                new OleDbCommandBuilder(objAd);
                                objAd.FillSchema(dsData, SchemaType.Mapped);
                                objAd.Fill(dsData);

                                DataTable dt = dsData.Tables[0];
                                // The row is the one AddRowToTable just inserted for this element.
                                DataRow dr = dt.Rows[0];
                                for (int m = 0; m < dt.Columns.Count; m++)
                                {
                                    DataColumn col = dt.Columns[m];
                                    string name = dt.Columns[m].ColumnName;
                                    if (name.ToUpper() == "IMAGEFILE")
                                    {
                                        if (strImage.Length > 0)
                                        {
                                            // A path longer than the column allows is logged and
                                            // not stored.
                                            if (strImage.Length > col.MaxLength)
                                                listBox1.Items.Add("Kan ikke gemme " + strImage.Length + " i " + name);
                                            else
                                            {
                                                sqlUpd += "," + name + "='" + strImage.Replace("'", "''") + "'";
                                                dr[m] = strImage;
                                            }
                                        }
                                    }
                                    else if (name.ToUpper() == "MAPID")
                                    {
                                        if (strMapid.Length > 0)
                                        {
                                            sqlUpd += "," + name + "=" + strMapid;
                                            dr[m] = strMapid;
                                        }
                                    }
                                    else if (name.ToUpper() == "MSLINK")
                                    {
                                    }
                                    else if (name.ToUpper() == "LAST_EDITED")
                                    {
                                        // The date is written as a #yyyy-MM-dd HH:mm:ss# literal,
                                        // the form the OLE DB provider accepts for date values in
                                        // SQL text.
                                        sqlUpd += "," + name + "=#" + dtLastEdited.ToString("yyyy-MM-dd HH:mm:ss") + "#";
                                        dr[m] = dtLastEdited;
                                    }
                                    else
                                    {
                                        // Each GML child whose name matches the column
                                        // case-insensitively and whose text is not empty sets that
                                        // column.
                                        foreach (XmlNode n3 in n2)
                                        {
                                            if (n3.Name.ToUpper() == name.ToUpper() && n3.InnerText.Length>0)
                                            {
                                                string strData = n3.InnerText;
                                                // Int32 columns accept "false" and "true" as 0 and
                                                // 1; text that still does not parse as an int is
                                                // ignored.
                                                if (col.DataType == typeof(Int32))
                                                {
                                                    if (strData == "false") strData = "0";
                                                    if (strData == "true") strData = "1";
                                                    int iValue;
                                                    if (int.TryParse(strData, out iValue))
                                                    {
                                                        sqlUpd += "," + name + "=" + iValue;
                                                        dr[m] = strData;
                                                    }
                                                }
                                                else
                                                {
                                                    if (col.DataType == typeof(string))
                                                    {
                                                        // Strings are cut to MaxLength-1 characters, or to
                                                        // 49 when no maximum is known. Example: MaxLength 10
                                                        // and 15 characters of text give 9 characters.
                                                        if (col.MaxLength > 0)
                                                        {
                                                            if (col.MaxLength < strData.Length)
                                                                strData = strData.Substring(0, col.MaxLength - 1);
                                                        }
                                                        else
                                                        {
                                                            if (strData.Length > 50)
                                                                strData = strData.Substring(0, 49);
                                                        }
                                                    }
                                                    // Doubled single quotes keep a quote inside the
                                                    // value from ending the SQL string literal.
                                                    sqlUpd += "," + name + "='" + strData.Replace("'", "''") + "'";
                                                    dr[m] = strData;
                                                }
                                            }
                                        }
                                    }
                                }
                                // Every assignment begins with a comma, so Substring(1) drops the
                                // first one; a length of at least 2 means at least one column was
                                // set.
                                if (sqlUpd.Length > 1)
                                {
                                    sqlUpd = sqlUpd.Substring(1);
                                    strTemp = "update " + drfeature["tablename"].ToString() + " set " + sqlUpd + " where mslink=" + mslink;
                                    OleDbCommand cmd = Globals.objDB.CreateCommand();
                                    cmd.CommandText = strTemp;
                                    // A failed update is logged with its statement and the import
                                    // carries on with the next member.
                                    try
                                    {
                                        cmd.ExecuteNonQuery();
                                    }
                                    catch (Exception ex)
                                    {
                                        listBox1.Items.Add("Fejl ved db operation");
                                        listBox1.Items.Add(ex.Message);
                                        listBox1.Items.Add(strTemp);
                                    }
                                }
                                // The checksum is built from the values just written and with
                                // utm2gps false, the same projected form ExportLsaWKT hashes.
                                strGml = MakeGML(ref mslink, ele, sAttrList, drfeature["tablename"].ToString(), dr, false);
                                dsData.Dispose();
                            }
                            else
                                strGml = MakeGML(ref mslink, ele, sAttrList, "", null, false);

                            // Records GUID, checksum and server date for the element; the date is
                            // what the next import compares against.
                            objShd.SetGDBProp(strId, strGuid, strGml.GetHashCode().ToString(), dtLastEdited);
                            objShd.SetMSLink(strId, mslink.ToString());
                        }
                    }
                    else
                    {
                        listBox1.Items.Add("Theme: " + n2.Name + " matcher ikke " + sTheme);
                        listBox1.TopIndex = listBox1.Items.Count - 1;
                    }

                }
                listBox1.Items.Add("Checked " + nTotal.ToString() + " received objects");
                listBox1.Items.Add("Imported " + nNyeEle.ToString() + " new objects");
                listBox1.Items.Add("Updated " + nOpdEle.ToString() + " objects");
                listBox1.Items.Add("Rejected " + nIkke.ToString() + " objects");

            }
            catch (Exception ex)
            {
                listBox1.Items.Add("Error " + ex.Message);
            }
            finally
            {
                // Saving in finally keeps shadow entries for elements already created, even when a
                // later member threw.
                objShd.Save(DateTime.Now);
                if (Globals.objDB.State == ConnectionState.Open)
                    Globals.objDB.Close();
                toolStripProgressBar1.Visible = false;
            }
        }

        /// <summary>
        /// Splits sWKT on semicolons and, for entries beginning with POINT, parses the coordinates
        /// in pairs into local values. An entry shorter than five characters makes Substring throw,
        /// and the message box shows it. datapath points to geo.csf beside the assembly.
        /// </summary>
        private void ParseWKT(string sWKT, string sFeature, string sConnName)
        {
            try
            {
                // CodeBase is a file URI; after GetDirectoryName it starts with "file:\", which
                // the next statement removes together with a \debug folder, and it is lower-cased.
                string datapath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
                datapath = datapath.ToLower().Replace("\\debug", "").Replace("file:\\", "");
                datapath += "\\geo.csf";
                string[] sFeatures = sWKT.Split(new Char[] { ';' });
                if (sFeatures.Length > 0)
                {
                    foreach (string sName in sFeatures)
                    {
                        if (sName.Substring(0, 5).ToUpper() == "POINT")
                        {
                            string sCoordinate = sName.Replace("POINT", "").Replace("(", "").Replace(")", "").Trim();
                            string[] crdList = sCoordinate.Split(new Char[] { ' ' });
                            for (int m = 0; m < crdList.Length; m += 2)
                            {
                                double x = MyParse(crdList[m]);
                                double y = MyParse(crdList[m + 1]);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Parses numbers with either decimal separator. Formatting 0.5 shows which separator the
        /// current culture uses, and s is rewritten to match. Example: with a comma culture, "12.5"
        /// becomes "12,5" and parses as 12.5. Thousands separators are not handled.
        /// </summary>
        private double MyParse(string s)
        {
            double xx = 0.5;
            string s1 = xx.ToString();
            if (s1.IndexOf(',') > 0)
                xx = Double.Parse(s.Replace(".", ","));
            else
                xx = Double.Parse(s.Replace(",", "."));
            return xx;
        }

        /// <summary>
        /// Hidden in the designer; the handler does nothing.
        /// </summary>
        private void cmdExport_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// For each checked row, computes dtLast: fifty years back in complete mode or when
        /// sub-item 2 is empty, otherwise that text parsed as a date. Then it logs one line.
        /// </summary>
        private void cmdDelete_Click(object sender, System.EventArgs e)
        {
            try
            {
                geodropbox.GDBox svc = new geodropbox.GDBox();

                for (int n = 0; n < listView1.Items.Count; n++)
                {
                    ListViewItem lsv = listView1.Items[n];
                    if (lsv.Checked)
                    {
                        string feature = lsv.SubItems[0].Text;
                        string theme = lsv.SubItems[1].Text;
                        DateTime dtLast;
                        if (lsv.SubItems[2].Text == "" || radioButton1.Checked == false)
                            dtLast = System.DateTime.Now.AddYears(-50);
                        else
                            dtLast = DateTime.Parse(lsv.SubItems[2].Text);
                        listBox1.Items.Add("Sletter ..");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Fejl: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs the chosen steps for every checked row in grid order: import, then export, then
        /// delete, then saving the timestamps. Any exception shows a message box and stops the
        /// remaining rows.
        /// </summary>
        private void DoSync()
        {
            System.Xml.XmlDocument xGml = new XmlDocument();
            xGml.XmlResolver = null;
            string strAttribList = "";
            try
            {
                // Checked before the log is cleared or the service is contacted, so a missing
                // fence stops the run at once.
                if (chkFence.Checked && !Globals.objUstn.ActiveDesignFile.Fence.IsDefined)
                    throw new Exception("No fence defined");
                geodropbox.GDBox svc = new geodropbox.GDBox();
                listBox1.Items.Clear();
                for (int n = 0; n < listView1.Items.Count; n++)
                {
                    string feature = "";
                    string theme = "";
                    string uid = "";
                    string pwd = "";
                    int nfeaId = 0;
                    ListViewItem lsv = listView1.Items[n];
                    if (lsv.Checked)
                    {
                        // Tag was filled by ListFeatures; text that is not a number throws and
                        // ends the run.
                        nfeaId = int.Parse(lsv.Tag.ToString());
                        feature = lsv.SubItems[0].Text;
                        theme = lsv.SubItems[1].Text;
                        uid = lsv.SubItems[2].Text;

                        listBox1.Items.Add("Tema: " + theme + "->" + feature + " (" + nfeaId.ToString() + ")");
                        OleDbDataAdapter adapter;
                        DataSet ds;
                        if (Globals.objDB.State == ConnectionState.Closed)
                            Globals.objDB.Open();
                        adapter = new OleDbDataAdapter();
                        ds = new DataSet();
                        // The password is looked up by feature id and user name; when no row
                        // matches, Rows[0] throws and the run ends.
                        string sql = "select gdbuid,gdbpw from gis4mobile where feature=" + nfeaId + " and gdbuid=?";
                        adapter.SelectCommand = new OleDbCommand(sql, Globals.objDB);
                        adapter.SelectCommand.Parameters.AddWithValue("?", uid);
                        adapter.Fill(ds);
                        pwd = ds.Tables[0].Rows[0][1].ToString();
                        ds.Dispose();
                        adapter.Dispose();

                        // Fetched once per row and shared by import and export, so both use the
                        // same attribute set.
                        strAttribList = GetAttribList(svc, theme, uid, pwd);

                        if (radioButton1.Checked == false)
                            listBox1.Items.Add("Complete sync starting " + feature);
                        else
                            listBox1.Items.Add("Partly sync starting " + feature);
                        listBox1.Refresh();
                        DateTime dtLastExport;
                        // Fifty years back works as "since the beginning" for complete mode or a
                        // row that has never been synced.
                        if (lsv.SubItems[4].Text == "" || radioButton1.Checked == false)
                            dtLastExport = System.DateTime.Now.AddYears(-50);
                        else
                            dtLastExport = DateTime.Parse(lsv.SubItems[4].Text);
                        DateTime dtLastImport;
                        if (lsv.SubItems[3].Text == "" || radioButton1.Checked == false)
                            dtLastImport = System.DateTime.Now.AddYears(-50);
                        else
                            dtLastImport = DateTime.Parse(lsv.SubItems[3].Text);
                        // Deletes are fetched since the last import, from before this run's import.
                        DateTime dtDeletedSince = dtLastImport;

                        // Import runs before export, so elements created by the import already
                        // have shadow GUIDs when export runs and are updated rather than sent as
                        // new.
                        if (chkImport.Checked)
                        {
                            listBox1.Items.Add("Get from server " + theme);
                            listBox1.Refresh();
                            xGml.LoadXml(svc.GetFeaturesSinceDate(uid, pwd, theme, "GML", 4326, 0, 0, 0, 0, dtLastImport));
                            listBox1.Refresh();
                            ImportParseGML(strAttribList, theme, feature, uid, pwd, nfeaId, svc, xGml);
                            // The new import time is taken after the import finishes and shown in
                            // the grid at once; it is stored in the database below.
                            dtLastImport = DateTime.Now;
                            lsv.SubItems[3].Text = dtLastImport.ToString();
                            listBox1.Items.Add("Store complete ");
                            listBox1.Refresh();
                        }
                        if (chkExport.Checked)
                        {
                            listBox1.Items.Add("Export ..");
                            listBox1.Refresh();
                            // The returned count is not checked; the export date moves forward
                            // even when the export logged an error.
                            ExportLsaWKT(chkFence.Checked, strAttribList, theme, uid, pwd, feature, nfeaId, dtLastExport, svc);
                            dtLastExport = DateTime.Now;
                            lsv.SubItems[4].Text = dtLastExport.ToString();
                            listBox1.Items.Add("Export complete");
                            listBox1.Refresh();
                        }
                        if (chkSynkDel.Checked)
                        {
                            listBox1.Items.Add("Deleting ..");
                            listBox1.Refresh();
                            DeleteSync(theme, feature, uid, pwd, nfeaId, dtDeletedSince, svc);
                            listBox1.Items.Add("Delete complete");
                            listBox1.Refresh();
                        }
                        listBox1.Items.Add("Update table");
                        if (Globals.objDB == null)
                            Globals.ConnectDB();
                        if (Globals.objDB != null)
                        {
                            if (Globals.objDB.State == ConnectionState.Closed)
                                Globals.objDB.Open();
                            adapter = new OleDbDataAdapter();
                            ds = new DataSet();
                            // mslink is selected so the command builder can generate the UPDATE.
                            // Only the first row with this theme and feature is changed.
                            adapter.SelectCommand = new OleDbCommand("select mslink,last_import,last_export from gis4mobile where theme=? and feature=?", Globals.objDB);
                            adapter.SelectCommand.Parameters.AddWithValue("?", theme);
                            adapter.SelectCommand.Parameters.AddWithValue("?", nfeaId);
                            new OleDbCommandBuilder(adapter);
                            adapter.Fill(ds);
                            DataTable dt = ds.Tables[0];
                            // Assumes the row exists, as it did when the grid was filled;
                            // otherwise the exception ends the run.
                            DataRow dr = dt.Rows[0];
                            if (chkExport.Checked)
                                dr[2] = dtLastExport;
                            if (chkImport.Checked)
                                dr[1] = dtLastImport;
                            // The command builder produces the UPDATE, so only the date columns
                            // changed above are written, keyed by mslink.
                            adapter.Update(dt);
                            listBox1.Items.Add("Sync complete!");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Fejl: " + ex.Message);
            }
        }

        /// <summary>
        /// Releases the native library and closes the shared connection; any exception, such as a
        /// null connection, is ignored so closing always goes ahead.
        /// </summary>
        private void frmOldWork_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                KMSTR_TerminateLibrary();
                Globals.objDB.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fence only applies to export, so it is enabled only while export is ticked.
        /// </summary>
        private void chkExport_CheckedChanged(object sender, System.EventArgs e)
        {
            setbut();
            this.chkFence.Enabled = chkExport.Checked;

        }

        private void chkSynkDel_CheckedChanged(object sender, System.EventArgs e)
        {
            setbut();
        }

        /// <summary>
        /// Empty handler.
        /// </summary>
        private void cmdSync_SizeChanged(object sender, System.EventArgs e)
        {
        }

        private void cmdSync_Click(object sender, System.EventArgs e)
        {
            DoSync();
        }

        private void chkImport_CheckedChanged(object sender, System.EventArgs e)
        {
            setbut();
        }

        /// <summary>
        /// Releases designer components when disposing from code; the base class disposes the
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer-built layout. Import, Export and Delete buttons are hidden, Incremental update
        /// starts checked, and the list box and grid are anchored so they stretch with the window.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkSynkDel = new System.Windows.Forms.CheckBox();
            this.cmdDelete = new System.Windows.Forms.Button();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.cmdExport = new System.Windows.Forms.Button();
            this.listView1 = new System.Windows.Forms.ListView();
            this.cmdImport = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.chkImport = new System.Windows.Forms.CheckBox();
            this.chkExport = new System.Windows.Forms.CheckBox();
            this.cmdExit = new System.Windows.Forms.Button();
            this.cmdSetup = new System.Windows.Forms.Button();
            this.chkFence = new System.Windows.Forms.CheckBox();
            this.cmdSync = new System.Windows.Forms.Button();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkSynkDel
            // 
            this.chkSynkDel.AutoSize = true;
            this.chkSynkDel.Location = new System.Drawing.Point(262, 183);
            this.chkSynkDel.Name = "chkSynkDel";
            this.chkSynkDel.Size = new System.Drawing.Size(90, 17);
            this.chkSynkDel.TabIndex = 31;
            this.chkSynkDel.Text = "Sync. deletes";
            this.chkSynkDel.UseVisualStyleBackColor = true;
            this.chkSynkDel.CheckedChanged += new System.EventHandler(this.chkSynkDel_CheckedChanged);
            // 
            // cmdDelete
            // 
            this.cmdDelete.Location = new System.Drawing.Point(167, 195);
            this.cmdDelete.Name = "cmdDelete";
            this.cmdDelete.Size = new System.Drawing.Size(38, 17);
            this.cmdDelete.TabIndex = 30;
            this.cmdDelete.Text = "Delete";
            this.cmdDelete.UseVisualStyleBackColor = true;
            this.cmdDelete.Visible = false;
            this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
            // 
            // listBox1
            // 
            this.listBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(9, 205);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(486, 134);
            this.listBox1.TabIndex = 29;
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new System.Drawing.Point(131, 149);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(105, 17);
            this.radioButton2.TabIndex = 28;
            this.radioButton2.Text = "Complete update";
            this.radioButton2.UseVisualStyleBackColor = true;
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Checked = true;
            this.radioButton1.Location = new System.Drawing.Point(9, 149);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(116, 17);
            this.radioButton1.TabIndex = 27;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "Incremental update";
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 35);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(96, 13);
            this.label2.TabIndex = 25;
            this.label2.Text = "Features / themes.";
            // 
            // cmdExport
            // 
            this.cmdExport.Location = new System.Drawing.Point(103, 195);
            this.cmdExport.Name = "cmdExport";
            this.cmdExport.Size = new System.Drawing.Size(42, 16);
            this.cmdExport.TabIndex = 24;
            this.cmdExport.Text = "Export";
            this.cmdExport.UseVisualStyleBackColor = true;
            this.cmdExport.Visible = false;
            this.cmdExport.Click += new System.EventHandler(this.cmdExport_Click);
            // 
            // listView1
            // 
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listView1.CheckBoxes = true;
            this.listView1.Location = new System.Drawing.Point(6, 52);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(486, 90);
            this.listView1.TabIndex = 23;
            this.listView1.UseCompatibleStateImageBehavior = false;
            // 
            // cmdImport
            // 
            this.cmdImport.Location = new System.Drawing.Point(9, 195);
            this.cmdImport.Name = "cmdImport";
            this.cmdImport.Size = new System.Drawing.Size(42, 17);
            this.cmdImport.TabIndex = 22;
            this.cmdImport.Text = "Import";
            this.cmdImport.UseVisualStyleBackColor = true;
            this.cmdImport.Visible = false;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProgressBar1,
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 348);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(504, 22);
            this.statusStrip1.TabIndex = 32;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(250, 16);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(118, 17);
            this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
            // 
            // chkImport
            // 
            this.chkImport.AutoSize = true;
            this.chkImport.Location = new System.Drawing.Point(262, 149);
            this.chkImport.Name = "chkImport";
            this.chkImport.Size = new System.Drawing.Size(55, 17);
            this.chkImport.TabIndex = 33;
            this.chkImport.Text = "Import";
            this.chkImport.UseVisualStyleBackColor = true;
            this.chkImport.CheckedChanged += new System.EventHandler(this.chkImport_CheckedChanged);
            // 
            // chkExport
            // 
            this.chkExport.AutoSize = true;
            this.chkExport.Location = new System.Drawing.Point(262, 166);
            this.chkExport.Name = "chkExport";
            this.chkExport.Size = new System.Drawing.Size(56, 17);
            this.chkExport.TabIndex = 34;
            this.chkExport.Text = "Export";
            this.chkExport.UseVisualStyleBackColor = true;
            this.chkExport.CheckedChanged += new System.EventHandler(this.chkExport_CheckedChanged);
            // 
            // cmdExit
            // 
            this.cmdExit.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.cmdExit.Image = global::MSGIS4Mobile.Properties.Resources.exit;
            this.cmdExit.Location = new System.Drawing.Point(4, 3);
            this.cmdExit.Name = "cmdExit";
            this.cmdExit.Size = new System.Drawing.Size(47, 29);
            this.cmdExit.TabIndex = 1;
            this.cmdExit.UseVisualStyleBackColor = false;
            this.cmdExit.Click += new System.EventHandler(this.cmdExit_Click);
            // 
            // cmdSetup
            // 
            this.cmdSetup.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.cmdSetup.Image = global::MSGIS4Mobile.Properties.Resources.settings;
            this.cmdSetup.Location = new System.Drawing.Point(57, 3);
            this.cmdSetup.Name = "cmdSetup";
            this.cmdSetup.Size = new System.Drawing.Size(47, 29);
            this.cmdSetup.TabIndex = 0;
            this.cmdSetup.UseVisualStyleBackColor = false;
            this.cmdSetup.Click += new System.EventHandler(this.cmdSetup_Click);
            // 
            // chkFence
            // 
            this.chkFence.AutoSize = true;
            this.chkFence.Location = new System.Drawing.Point(339, 166);
            this.chkFence.Name = "chkFence";
            this.chkFence.Size = new System.Drawing.Size(56, 17);
            this.chkFence.TabIndex = 35;
            this.chkFence.Text = "Fence";
            this.chkFence.UseVisualStyleBackColor = true;
            // 
            // cmdSync
            // 
            this.cmdSync.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdSync.Image = global::MSGIS4Mobile.Properties.Resources.sync;
            this.cmdSync.Location = new System.Drawing.Point(436, 147);
            this.cmdSync.Name = "cmdSync";
            this.cmdSync.Size = new System.Drawing.Size(56, 52);
            this.cmdSync.TabIndex = 36;
            this.cmdSync.UseVisualStyleBackColor = true;
            this.cmdSync.Click += new System.EventHandler(this.cmdSync_Click);
            // 
            // frmOldWork
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.ClientSize = new System.Drawing.Size(504, 370);
            this.Controls.Add(this.cmdSync);
            this.Controls.Add(this.chkFence);
            this.Controls.Add(this.chkExport);
            this.Controls.Add(this.chkImport);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.chkSynkDel);
            this.Controls.Add(this.cmdDelete);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.radioButton2);
            this.Controls.Add(this.radioButton1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmdExport);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.cmdImport);
            this.Controls.Add(this.cmdExit);
            this.Controls.Add(this.cmdSetup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "frmOldWork";
            this.Text = "GIS4Mobile syncronize GeoDropBox (c) GIS4Mobile ";
            this.Load += new System.EventHandler(this.frmOldWork_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmOldWork_FormClosing);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
