/*
 * Lets a user define pairs of a GDBox theme and a drawing level or feature, and run them, while
 * the host does the drawing and database work through events. SetGIS loads the saved SyncLog list
 * from strSyncfile, so that path must be set before it is called. Add builds a SyncLog from the
 * chosen theme and tree node, Verify sends a theme's fields to the host, and Sync runs every
 * checked SyncLog. Each run exports the drawing rows to the theme, then imports newer server
 * features, then stamps the sync's dates, which are written back to the sync file. The syncs list,
 * the chosen node and its file spec are shared between the handlers.
 */
namespace GIS4Mobile
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;
    using MSGIS4Mobile;
    using MSGIS4Mobile.geodropbox;

    /// <summary>
    /// The GeoSync control that frmWork hosts. The user picks a server theme and a level or
    /// feature, adds that pair as a sync (kept in strSyncfile), verifies its attribute table and
    /// runs the checked syncs. The host does the drawing and database work in the events; each
    /// is raised at one point. Errors go to the log list, never to the caller.
    /// </summary>
    public partial class G4Mctrl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Every event is optional: each raise point checks for a handler first, and skips the step
        /// or cancels the action when none is attached.
        /// </summary>
        public delegate bool GetFilespecForLayerHandler(string featureName, out string layerSpec, out string filter);
        public delegate void VerifyTableHandler(string featureCode, object objFields, int imgCount);
        /// <summary>
        /// The handler creates the table through the ref parameter; on false, RunSync logs the
        /// table's ErrorMsg if a table was made, and does not close it.
        /// </summary>
        public delegate bool GetTableHandler(ref G4MFeatureTable table, string name, string theme, SyncLog sync);
        public delegate int GetFieldsHandler(ref ComboBox cBox, string strFeature, string strDefault);
        public delegate int GetFeaturesHandler(string strFeatureTypes, ref ComboBox cBox, string strDefault, bool bUseLayerNames);
        public delegate string DescribeFeatureHandler(ref List<myField> fields, ref List<string> geometry, string strFeature);
        public delegate string SelectFeatureHandler(SyncLog sync, int type, List<myField> lstG4MFlds);

        public event GetFilespecForLayerHandler GetFilespecForLayer;
        public event VerifyTableHandler VerifyTable;
        public event GetTableHandler GetTable;
        public event GetFieldsHandler GetFields;
        public event GetFeaturesHandler GetFeatures;
        public event DescribeFeatureHandler DescribeFeature;
        public event SelectFeatureHandler SelectFeature;

        /// <summary>
        /// Read by SetGIS and overwritten whole by every save.
        /// </summary>
        public string strSyncfile = "";
        private string strGIS = "";
        private bool bUseLayerNames = false;
        /// <summary>
        /// The ListView items' Tags are these same objects, so a change made through a Tag reaches
        /// the saved list.
        /// </summary>
        private List<SyncLog> syncs = new List<SyncLog>();
        /// <summary>
        /// Set only for a level or feature node, never for a category; cmdAdd refuses to add while
        /// it is null.
        /// </summary>
        private TreeNode selFeature = null;
        private string selSpec = "";

        public G4Mctrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Read from the settings at each access, so a changed login is used on the next service
        /// call.
        /// </summary>
        private static string uid { get { return Setup.Settings.GetValue("uid"); } }

        private static string pwd { get { return Setup.Settings.GetValue("pwd"); } }

        /// <summary>
        /// Keeps the host's values, loads the sync list, lists the server's themes and the levels.
        /// </summary>
        public void SetGIS(string gis, bool b)
        {
            strGIS = gis;
            bUseLayerNames = b;
            // A new list, so a failed read leaves no syncs rather than the previous ones.
            syncs = new List<SyncLog>();
            try
            {
                if (File.Exists(strSyncfile))
                    using (StreamReader r = new StreamReader(strSyncfile))
                        syncs = (List<SyncLog>)new XmlSerializer(typeof(List<SyncLog>)).Deserialize(r);
            }
            catch (Exception ex)
            {
                Log("Error reading " + strSyncfile + ": " + ex.Message);
            }
            ShowSyncs();
            cmbTheme.Items.Clear();
            try
            {
                // The themes come as one ';'-separated string; empty pieces, such as after a
                // trailing ';', are skipped.
                foreach (string t in new GDBox().ListThemes(uid, pwd).Split(';'))
                    if (t != "")
                        cmbTheme.Items.Add(t);
            }
            catch (Exception ex)
            {
                Log("Error listing themes: " + ex.Message);
            }
            // Levels are listed first because rbLevels starts checked.
            LoadFeatures("lv", ref cmbFeature);
        }

        private void Log(string s)
        {
            lstLog.Items.Add(s);
            // Scrolls so the newest message is visible.
            lstLog.TopIndex = lstLog.Items.Count - 1;
        }

        /// <summary>Fills the list from syncs; checked syncs stay checked.</summary>
        private void ShowSyncs()
        {
            // Checks are restored by object identity, since SyncLog does not override Equals;
            // after SetGIS loads new objects, nothing stays checked.
            List<object> on = lvSync.CheckedItems.Cast<ListViewItem>().Select(i => i.Tag).ToList();
            lvSync.Items.Clear();
            foreach (SyncLog s in syncs)
            {
                ListViewItem it = new ListViewItem(new string[] { s.Theme, s.Feature, Date(s.LastImport), Date(s.LastExport) });
                it.Tag = s;
                it.Checked = on.Contains(s);
                lvSync.Items.Add(it);
            }
        }

        private static string Date(DateTime d)
        {
            // A date still at MinValue means that direction has never run, and it shows blank.
            return d == DateTime.MinValue ? "" : d.ToString("yyyy-MM-dd HH:mm:ss");
        }

        private void SaveSyncs()
        {
            // Throws if the file can't be written; both callers catch and log it.
            using (StreamWriter w = new StreamWriter(strSyncfile))
                new XmlSerializer(typeof(List<SyncLog>)).Serialize(w, syncs);
        }

        private void LoadFeatures(string types, ref ComboBox box)
        {
            try
            {
                if (GetFeatures != null)
                    GetFeatures(types, ref box, "", bUseLayerNames);
            }
            catch (Exception ex)
            {
                Log("Error: " + ex.Message);
            }
        }

        private void rbKind_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons share this handler, and it also fires for the one being
            // unchecked; only the newly checked one reloads.
            if (!((RadioButton)sender).Checked)
                return;
            selFeature = null;
            lblSpec.Text = "";
            cmbSubFeature.Items.Clear();
            cmbFields.Items.Clear();
            // "lv" or "cat" goes unchanged to the GetFeatures handler.
            LoadFeatures(rbLevels.Checked ? "lv" : "cat", ref cmbFeature);
        }

        /// <summary>
        /// A category ("c:n") lists its features in the second box; a level ("l:n") or feature
        /// ("f:m") is the chosen one.
        /// </summary>
        private void cmbFeature_SelectedIndexChanged(object sender, EventArgs e)
        {
            TreeNode t = ((ComboBox)sender).SelectedItem as TreeNode;
            if (t == null)
                return;
            selFeature = null;
            selSpec = lblSpec.Text = "";
            cmbFields.Items.Clear();
            // For example, choosing "c:3" fills cmbSubFeature, whose selection comes back here
            // through the same handler.
            if (t.Name.StartsWith("c:"))
            {
                LoadFeatures(t.Name, ref cmbSubFeature);
                return;
            }
            selFeature = t;
            try
            {
                // Substring(2) drops the two-character prefix, so "l:12" passes "12"; "G4MID" is
                // the field to preselect.
                if (GetFields != null)
                    GetFields(ref cmbFields, t.Name.Substring(2), "G4MID");
                string spec, filter;
                // The spec is shown and stored only when the handler returns true; otherwise it
                // stays "" from above.
                if (GetFilespecForLayer != null && GetFilespecForLayer(t.Text, out spec, out filter))
                    selSpec = lblSpec.Text = spec;
            }
            catch (Exception ex)
            {
                Log("Error: " + ex.Message);
            }
        }

        /// <summary>
        /// The theme's fields from its XML schema (element name and xs type). Picture fields are
        /// the elements named PICTURE..., counted in n.
        /// </summary>
        private List<myField> ThemeFields(string theme, out int n)
        {
            List<myField> flds = new List<myField>();
            n = 0;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(new GDBox().DescribeTheme(uid, pwd, theme));
            XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("xs", "http://www.w3.org/2001/XMLSchema");
            foreach (XmlElement x in doc.SelectNodes("//xs:complexType//xs:element", ns))
            {
                string name = x.GetAttribute("name");
                if (name == "")
                    continue;
                myField f = new myField(name, DbType.String, 0);
                // Keeps the text after the prefix, so "xs:string" gives "string"; with no colon
                // IndexOf is -1 and the whole text is kept.
                f.g4mType = x.GetAttribute("type").Substring(x.GetAttribute("type").IndexOf(':') + 1);
                flds.Add(f);
                // Case-insensitive, so "Picture1" also counts.
                if (name.ToUpper().StartsWith("PICTURE"))
                    n++;
            }
            return flds;
        }

        private void cmdAdd_Click(object sender, EventArgs e)
        {
            if (cmbTheme.Text == "" || selFeature == null)
            {
                Log("Choose a theme and a level or feature");
                return;
            }
            try
            {
                SyncLog s = new SyncLog();
                s.Theme = cmbTheme.Text;
                s.Feature = selFeature.Text;
                s.ustnCode = selFeature.Name.Substring(2);
                s.datasource = selSpec;
                int n;
                // Through short-circuiting, ThemeFields queries the server only when a handler
                // exists. s is passed so the handler can set its other fields, ustnDB among them,
                // which is read below; an empty result means cancel.
                if (SelectFeature == null || SelectFeature(s, 0, ThemeFields(s.Theme, out n)) == "")
                {
                    Log("Add cancelled");
                    return;
                }
                List<myField> flds = new List<myField>();
                List<string> geometry = new List<string>();
                if (DescribeFeature != null)
                    s.Layer = DescribeFeature(ref flds, ref geometry, s.Feature);
                // For ustnCode "12" the key is "12_USTNDB"; the sync's own database wins, else the
                // global USTNDB setting is copied.
                Setup.Settings.AddValue(s.ustnCode + "_USTNDB", s.ustnDB != "" ? s.ustnDB : Setup.Settings.GetValue("USTNDB"));
                Setup.Settings.Save();
                syncs.Add(s);
                ShowSyncs();
                SaveSyncs();
                Log("Added " + s.Theme + " - " + s.Layer);
            }
            catch (Exception ex)
            {
                Log("Error: " + ex.Message);
            }
        }

        private void cmdVerify_Click(object sender, EventArgs e)
        {
            if (lvSync.SelectedItems.Count == 0)
            {
                Log("Select a sync to verify");
                return;
            }
            try
            {
                SyncLog s = (SyncLog)lvSync.SelectedItems[0].Tag;
                int n;
                // The fields and picture count are fetched fresh from the server on each verify.
                List<myField> flds = ThemeFields(s.Theme, out n);
                if (VerifyTable != null)
                    VerifyTable(s.ustnCode, flds, n);
            }
            catch (Exception ex)
            {
                Log("Error: " + ex.Message);
            }
        }

        private void cmdSync_Click(object sender, EventArgs e)
        {
            // RunSync catches its own errors, so one failed sync does not stop the rest.
            foreach (ListViewItem it in lvSync.CheckedItems)
                RunSync((SyncLog)it.Tag);
            // Redraws the list so the new LastImport and LastExport dates show.
            ShowSyncs();
            try
            {
                SaveSyncs();
                Setup.Settings.Save();
            }
            catch (Exception ex)
            {
                Log("Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Export: every drawing row's geometry goes to the theme; a row without G4MID gets the
        /// new id written back. Import: server features changed since the last import whose id
        /// is on no drawing row become new drawing elements.
        /// </summary>
        private void RunSync(SyncLog s)
        {
            G4MFeatureTable table = null;
            try
            {
                if (GetTable == null || !GetTable(ref table, s.Layer, s.Theme, s))
                {
                    Log(s.Theme + ": " + (table == null ? "no table" : table.ErrorMsg));
                    // Cleared so the finally block does not Close a table that failed to open.
                    table = null;
                    return;
                }
                GDBox ws = new GDBox();
                DataTable dt = new DataTable();
                // Taken before the export, so LastExport marks when this run began.
                DateTime started = DateTime.Now;
                // GetDataset makes sure the ROWID, geom, G4MID and mslink columns exist; progress
                // is ignored and messages go to the log.
                table.GetDataset(dt, p => { }, Log);
                // Collects every id now on the drawing so the import below skips them; case is
                // ignored when comparing.
                HashSet<string> ids = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                int nNew = 0;
                foreach (DataRow r in dt.Rows)
                {
                    myGeo g = r["geom"] as myGeo;
                    string id = r["G4MID"].ToString();
                    // Guid.Empty asks the server for a new feature, whose id comes back; the GML
                    // is wrapped in an element named after the theme, e.g. "<Trees>…</Trees>" for
                    // theme "Trees", and sent with SRID 4326.
                    Guid gid = ws.SaveOrUpdateFeature(uid, pwd, s.Theme, "GML", 4326, "<" + s.Theme + ">" + g.gml() + "</" + s.Theme + ">",
                                                      id == "" ? Guid.Empty : new Guid(id));
                    if (id == "")
                    {
                        r["G4MID"] = gid.ToString();
                        // Writes only the new G4MID back to the drawing row found by its ROWID.
                        table.UpdateByDatarowHandler(r, false, true, int.Parse(r["ROWID"].ToString()), Log);
                        nNew++;
                    }
                    ids.Add(gid.ToString());
                }
                s.LastExport = started;
                Log(s.Theme + ": exported " + dt.Rows.Count + " (" + nNew + " new)");

                // LastImport is set only after the loop ends, so after an exception the next run
                // asks again from the old date.
                started = DateTime.Now;
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(ws.GetFeaturesSinceDate(uid, pwd, s.Theme, "GML", 4326, 0, 0, 0, 0, s.LastImport));
                XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
                ns.AddNamespace("gml", "http://www.opengis.net/gml");
                int nImp = 0;
                foreach (XmlNode m in doc.SelectNodes("//gml:featureMember", ns))
                {
                    // The feature is the first child of each featureMember, and its id is that
                    // element's ID child; features without one are skipped.
                    XmlNode f = m.FirstChild;
                    string id = (f == null || f["ID"] == null) ? "" : f["ID"].InnerText;
                    if (id == "" || ids.Contains(id))
                        continue;
                    myGeo g = null;
                    // GML2Geo leaves g null when the text can't be parsed.
                    util.GML2Geo(f.OuterXml, ref g);
                    if (g == null)
                    {
                        Log(s.Theme + ": no geometry in " + id);
                        continue;
                    }
                    DataRow r = dt.NewRow();
                    r["geom"] = g;
                    r["G4MID"] = id;
                    dt.Rows.Add(r);
                    // A new row has no ROWID, so id 0 is passed and updateG4MIdOnly is false for
                    // the host to create the element.
                    table.UpdateByDatarowHandler(r, false, false, 0, Log);
                    // Keeps the same id from being imported twice from one response.
                    ids.Add(id);
                    nImp++;
                }
                s.LastImport = started;
                Log(s.Theme + ": imported " + nImp);
            }
            catch (Exception ex)
            {
                Log(s.Theme + ": error " + ex.Message);
            }
            finally
            {
                if (table != null)
                    table.Close();
            }
        }
    }
}
