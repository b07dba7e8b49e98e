using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using GIS4Mobile;
using MSGIS4Mobile;
using MSGIS4Mobile.geodropbox;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs 5-7: GeoSync through G4Mctrl in frmWork as clsG4M.Show opens it, on a stand-in drawing,
    /// the database and the GDBox service stand-in. Theme GsPipe (tests/data/GsPipe.xsd) is these
    /// tests' own; each test only looks at server features edited since it started.
    /// </summary>
    public class GeoSyncTests : IDisposable
    {
        const string U = "g4m/demo", P = "demo", Theme = "GsPipe";
        const string Gml = "<GsPipe><Point xmlns=\"http://www.opengis.net/gml\"><pos>{0}</pos></Point></GsPipe>";
        /// <summary>
        /// xUnit makes a new instance for each test, so start marks the start of that test;
        /// Server() and each sync's LastImport use it.
        /// </summary>
        readonly DateTime start = DateTime.Now;
        MicroStationDGN.Application app;
        clsG4M host;
        /// <summary>
        /// This window's handle is passed to Show as the owner.
        /// </summary>
        Form owner = new Form();

        public GeoSyncTests()
        {
            Env.Setting("uid", U);
            Env.Setting("pwd", P);
        }

        public void Dispose()
        {
            // The password is set back because ServiceAndTableErrorsAreLogged stores "wrong", and
            // the user settings outlast the test.
            Env.Setting("pwd", P);
            if (host != null)
                host.frm.Dispose();
            owner.Dispose();
        }

        /// <summary>A drawing holding the given stand-in XML, and its sync file with the syncs.</summary>
        void Drawing(string name, string xml, params string[] syncs)
        {
            app = Env.NewDrawing(name);
            // Overwrites the new drawing with the given elements, then reopens it with write
            // access, so the application works on this content.
            File.WriteAllText(app.ActiveDesignFile.FullName, "<design>" + xml + "</design>");
            app.OpenDesignFile(app.ActiveDesignFile.FullName, false, MicroStationDGN.MsdV7Action.msdV7ActionWriteAccess);
            // The drawing's folder is named after the test and is reused, and NewDrawing deletes
            // only the .dgn file, so an old sync file is removed here.
            File.Delete(SyncFile);
            // Each sync is "layer|code|csf[|file]". The layer name fills Layer and Feature and
            // prefixes datasource, and a fourth part replaces the drawing path. For example,
            // "GsErr|7161|ETRS89 32 N|/nonexistent/gs.dgn" gives the datasource
            // "GsErr@/nonexistent/gs.dgn".
            if (syncs.Length > 0)
                Save(syncs.Select(s => s.Split('|')).Select(s => new SyncLog
                {
                    Theme = Theme, Layer = s[0], Feature = s[0], ustnCode = s[1], ustnCSF = s[2], LastImport = start,
                    datasource = s[0] + "@" + (s.Length > 3 ? s[3] : app.ActiveDesignFile.FullName)
                }).ToList());
        }

        /// <summary>
        /// The sync file lives in the drawing's folder, beside the .dgn.
        /// </summary>
        string SyncFile { get { return Path.Combine(app.ActiveDesignFile.Path, "GeoSync.xml"); } }

        void Save(List<SyncLog> syncs)
        {
            using (StreamWriter w = new StreamWriter(SyncFile))
                new XmlSerializer(typeof(List<SyncLog>)).Serialize(w, syncs);
        }

        List<SyncLog> Syncs()
        {
            using (StreamReader r = new StreamReader(SyncFile))
                return (List<SyncLog>)new XmlSerializer(typeof(List<SyncLog>)).Deserialize(r);
        }

        G4Mctrl Show()
        {
            host = new clsG4M();
            host.SetAppl(app);
            // As the host does it: Mono's Form.Show needs an owner handle of a real window.
            host.Show((long)owner.Handle);
            // Show itself builds host.frm; the returned control is the one named g4Mctrl1 on it.
            return UI.Find<G4Mctrl>(host.frm, "g4Mctrl1");
        }

        T C<T>(string name) where T : Control
        {
            return UI.Find<T>(host.frm, name);
        }

        List<string> Log { get { return C<ListBox>("lstLog").Items.Cast<string>().ToList(); } }

        static string[] Names(ComboBox c)
        {
            // The feature combos hold TreeNodes. Each becomes "Name=Text", such as
            // "l:7111=GsRoad", where the name's prefix is l, c or f for a level, category or
            // feature entry.
            return c.Items.Cast<TreeNode>().Select(t => t.Name + "=" + t.Text).ToArray();
        }

        static void Choose(ComboBox c, string name)
        {
            // First throws when no entry has that name, which fails the test at this point.
            c.SelectedItem = c.Items.Cast<TreeNode>().First(t => t.Name == name);
        }

        void RunSync()
        {
            // Every sync row is checked, so cmdSync runs them all.
            foreach (ListViewItem it in C<ListView>("lvSync").Items)
                it.Checked = true;
            C<Button>("cmdSync").PerformClick();
        }

        /// <summary>The theme's features edited since the test started: ID and geometry.</summary>
        Dictionary<string, myGeo> Server()
        {
            XmlDocument doc = new XmlDocument();
            // The zero bounding values and the start time are passed as they are, so the result is
            // this theme's features edited since this test began.
            doc.LoadXml(new GDBox().GetFeaturesSinceDate(U, P, Theme, "GML", 4326, 0, 0, 0, 0, start));
            Dictionary<string, myGeo> res = new Dictionary<string, myGeo>();
            foreach (XmlElement f in doc.GetElementsByTagName(Theme))
            {
                myGeo g = null;
                // GML2Geo fills g through the ref parameter; each feature is keyed by the text of
                // its ID element.
                util.GML2Geo(f.OuterXml, ref g);
                res[f["ID"].InnerText] = g;
            }
            return res;
        }

        /// <summary>The drawing's elements as saved, in file order.</summary>
        List<XElement> Saved()
        {
            // Level definitions are skipped, so index 0 is the first drawn element.
            return XDocument.Load(app.ActiveDesignFile.FullName).Root.Elements().Where(e => e.Name != "level").ToList();
        }

        static string G4mId(XElement e)
        {
            // The id is the first d element under an xdata element whose app attribute is G4M; an
            // empty string means the element was never synced.
            XElement d = e.Elements("xdata").Where(x => (string)x.Attribute("app") == "G4M").Elements("d").FirstOrDefault();
            return d == null ? "" : d.Value;
        }

        static double[] Vertex(myGeo g, int part, int i)
        {
            double x = 0, y = 0;
            Assert.True(g.GetVertex(part, i, ref x, ref y));
            return new[] { x, y };
        }

        [Fact]
        public void DefineASyncFromACategoryFeature()
        {
            Drawing("gs_define", "<level name='GsRoad' number='7111' />");
            Env.Sql("insert into category (mslink, cname) values (7110, 'GsCat')");
            Env.Sql("insert into feature (mslink, fname, category, tablename, fcellname) values (7112, 'GsValve', 7110, 'gs_valve', '')");
            Env.Sql("create table gs_valve (mslink int, NAME varchar(20), G4MID varchar(36))");
            // As the program starts: not connected, and the database only in "USTNDB" (as start.sh sets it).
            Globals.strDB = "";
            Env.Setting("USTNDB", "G4M");
            Show();
            Assert.Contains(Theme, C<ComboBox>("cmbTheme").Items.Cast<string>());
            Assert.Contains("Damage", C<ComboBox>("cmbTheme").Items.Cast<string>());
            // Before the categories option is chosen, the feature combo lists levels only.
            Assert.Equal(new[] { "l:7111=GsRoad" }, Names(C<ComboBox>("cmbFeature")));

            C<RadioButton>("rbCategories").Checked = true;
            Assert.Contains("c:7110=GsCat", Names(C<ComboBox>("cmbFeature")));
            Choose(C<ComboBox>("cmbFeature"), "c:7110");
            Assert.Equal(new[] { "f:7112=GsValve" }, Names(C<ComboBox>("cmbSubFeature")));
            Choose(C<ComboBox>("cmbSubFeature"), "f:7112");
            ComboBox fields = C<ComboBox>("cmbFields");
            Assert.Equal(new[] { "mslink", "NAME", "G4MID" }, fields.Items.Cast<object>().Select(o => o.ToString()));
            Assert.Equal("G4MID", fields.SelectedItem);
            // The label shows the feature as name@full drawing path.
            Assert.Equal("GsValve@" + app.ActiveDesignFile.FullName, C<Label>("lblSpec").Text);

            C<ComboBox>("cmbTheme").SelectedItem = Theme;
            // The dialog is filled in after the timer's tick returns, so a message it shows is answered too.
            var seen = UI.Run(() => C<Button>("cmdAdd").PerformClick(), f => f is frmFeature ? f.BeginInvoke((Action)(() =>
            {
                TreeNode root = UI.Find<TreeView>(f, "treeView1").Nodes["cat"];
                root.Expand();
                TreeNode cat = root.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == "GsCat");
                if (cat != null)
                {
                    cat.Expand();
                    UI.Find<TreeView>(f, "treeView1").SelectedNode = cat.Nodes.Cast<TreeNode>().First(n => n.Text == "GsValve");
                }
                // The zone, database and cell name typed here are what the sync entry holds below
                // as ustnCSF, ustnDB and ustnCell.
                UI.Find<ComboBox>(f, "cmbUtmZone").SelectedItem = "ETRS89 32 N";
                UI.Find<TextBox>(f, "txtDB").Text = "G4M";
                UI.Find<TextBox>(f, "txtCellname").Text = "GSVALVE";
                UI.Click(f, "OK");
            })) != null : CloseAll());
            // UI.Run reports exactly one window while Add runs.
            Assert.Single(seen);
            SyncLog s = Syncs().Single();
            // Here the path is joined as Path + "\\" + Name, which differs from the FullName used
            // in lblSpec above.
            string spec = "GsValve@" + app.ActiveDesignFile.Path + "\\" + app.ActiveDesignFile.Name;
            Assert.Equal(new[] { Theme, spec, spec, "GsValve", "7112", "ETRS89 32 N", "GSVALVE", "G4M" },
                         new[] { s.Theme, s.Feature, s.datasource, s.Layer, s.ustnCode, s.ustnCSF, s.ustnCell, s.ustnDB });
            Assert.Equal(new[] { Theme, spec }, C<ListView>("lvSync").Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Take(2).Select(x => x.Text));
            // Add also stores the chosen database under "<feature code>_USTNDB", here 7112; the
            // other tests set that key directly to stand in for an earlier Add.
            Assert.Equal("G4M", Env.Setting("7112_USTNDB"));
        }

        [Fact]
        public void AddWithoutSelectedFeatureIsRefusedAndCancelled()
        {
            Drawing("gs_nosel", "<level name='GsNoSel' number='7115' />");
            Show();
            C<ComboBox>("cmbTheme").SelectedItem = Theme;
            Choose(C<ComboBox>("cmbFeature"), "l:7115");
            // OK with nothing selected, then with a root selected; each message is closed.
            var seen = UI.Run(() => C<Button>("cmdAdd").PerformClick(), f => f is frmFeature && f.BeginInvoke((Action)(() =>
            {
                TreeView t = UI.Find<TreeView>(f, "treeView1");
                // Choosing the zone first means the only thing missing on OK is the selected
                // feature.
                UI.Find<ComboBox>(f, "cmbUtmZone").SelectedItem = "s34j";
                // The first OK has no node selected, and the second has only the root "lv"
                // selected; each should bring up a "Must select feature" message. Closing the
                // dialog then cancels the Add.
                UI.Find<Button>(f, "button1").PerformClick();
                t.SelectedNode = t.Nodes["lv"];
                UI.Find<Button>(f, "button1").PerformClick();
                f.Close();
            })) != null);
            Assert.Equal(2, seen.Count(x => x.Contains("Must select feature")));
            Assert.Contains("Add cancelled", Log);
            Assert.Empty(C<ListView>("lvSync").Items);
            // A cancelled Add neither adds a row nor writes a sync file.
            Assert.False(File.Exists(SyncFile));
        }

        [Fact]
        public void VerifyAsksAndAddsTheMissingColumns()
        {
            Drawing("gs_verify", "<level name='GsVerify' number='7121' />", "GsVerify|7121|ETRS89 32 N");
            Env.Sql("insert into feature (mslink, fname, category, tablename, fcellname) values (7121, 'GsVerify', 0, 'gs_verify', '')");
            // The table already has name and has created instead of LAID, so verifying against the
            // theme leaves the remaining fields to be added.
            Env.Sql("create table gs_verify (mslink int, name varchar(20), created date)");
            Env.Setting("7121_USTNDB", "G4M");
            G4Mctrl ctrl = Show();
            List<myField> flds = null;
            int pictures = -1;
            // VerifyTable hands over the theme's field list and the number of picture fields; the
            // handler keeps both for the checks.
            ctrl.VerifyTable += (code, f, n) => { flds = (List<myField>)f; pictures = n; };
            C<ListView>("lvSync").Items[0].Selected = true;
            // Every question is answered OK except the one naming [LAID], which is cancelled.
            var seen = UI.Run(() => C<Button>("cmdVerify").PerformClick(), f => UI.Click(f, UI.MessageText(f).Contains("[LAID]") ? "Cancel" : "OK"));

            Assert.Equal(new[] { "NAME string", "DIAMETER double", "LAID dateTime", "VALVES integer", "PICTURE1 string", "PICTURE2 string" },
                         flds.Select(f => f.GisName + " " + f.g4mType));
            Assert.Equal(2, pictures);
            // Eight windows appear in all, counting the questions and the final VERIFY COMPLETE
            // message.
            Assert.Equal(8, seen.Count);
            Assert.Contains(seen, x => x.Contains("[IMAGEFILE] til gs_verify?"));
            Assert.Contains(seen, x => x.Contains("VERIFY COMPLETE"));
            // Every proposed column is added except LAID, which was refused, along with IMAGEFILE
            // and Last_edited; the existing name and created columns stay as they were.
            Assert.Equal("mslink int,name varchar,created date,DIAMETER double,VALVES int,PICTURE1 varchar,PICTURE2 varchar,IMAGEFILE varchar,Last_edited datetime",
                         Env.Scalar("select group_concat(concat(column_name, ' ', data_type) order by ordinal_position) from information_schema.columns"
                                    + " where table_schema = database() and table_name = 'gs_verify'").ToString());
        }

        /// <summary>Closes an unexpected message and the dialog under it, so the test ends.</summary>
        static bool CloseAll()
        {
            // Modal forms are closed in reverse order, the last opened first; BeginInvoke delays
            // each close until the current handler has returned.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x.Modal).Reverse().ToList())
                f.BeginInvoke((Action)f.Close);
            return true;
        }

        [Fact]
        public void ExportThenImportRoundTripThroughUtm()
        {
            // The cell lies at easting 500000, the central meridian of UTM zone 32, which is 9°E.
            Drawing("gs_trip", "<level name='GsTrip' number='7131' /><cell id='5' level='7131' name='GSTREE' x='500000' y='6200000' z='0' />",
                    "GsTrip|7131|ETRS89 32 N");
            Env.Sql("insert into feature (mslink, fname, category, tablename, fcellname) values (7131, 'GsTrip', 0, 'gs_trip', 'GSTREE')");
            // A feature already on the server but in no drawing gives the sync one thing to
            // import.
            Guid mobile = new GDBox().SaveOrUpdateFeature(U, P, Theme, "GML", 4326, string.Format(Gml, "56 9"), Guid.Empty);
            // As the host starts: no database chosen yet; the sync's own is the setting Add stored.
            Globals.strDB = "";
            Env.Setting("7131_USTNDB", "G4M");
            Show();
            RunSync();

            Assert.Equal(new[] { "GsPipe: exported 1 (1 new)", "GsPipe: imported 1" }, Log);
            List<XElement> cells = Saved();
            // The drawing now holds the exported cell first and the imported one after it.
            Assert.Equal(2, cells.Count);
            string sent = G4mId(cells[0]);
            Dictionary<string, myGeo> server = Server();
            Assert.Equal(new[] { mobile.ToString(), sent }.OrderBy(x => x), server.Keys.OrderBy(x => x));
            // On the central meridian, longitude comes out at exactly 9, and northing 6200000
            // becomes latitude 55.945375.
            Assert.Equal("POINT(9 55.945375)", server[sent].wkt(0));
            Assert.Equal(new object[] { "cell", "GSTREE", "7131", mobile.ToString() },
                         new object[] { cells[1].Name.LocalName, (string)cells[1].Attribute("name"), (string)cells[1].Attribute("level"), G4mId(cells[1]) });
            Assert.Equal(500000, (double)cells[1].Attribute("x"), 3);
            // The imported position "56 9" is projected back into zone 32: longitude 9 gives x =
            // 500000, and latitude 56 gives y ≈ 6206079.587, about 6080 m north of the exported
            // cell at 55.945375.
            Assert.Equal(6206079.587, (double)cells[1].Attribute("y"), 2);
            SyncLog s = Syncs().Single();
            // Export runs before import within a sync, so LastImport is later than LastExport.
            Assert.True(s.LastExport >= start && s.LastImport > s.LastExport);

            // The next sync updates both features and imports none: their ids are on drawing rows.
            RunSync();
            // Skip(2) leaves only the second sync's two log lines.
            Assert.Equal(new[] { "GsPipe: exported 2 (0 new)", "GsPipe: imported 0" }, Log.Skip(2));
            Assert.Equal(2, Saved().Count);
            Assert.Equal(2, Server().Count);
        }

        [Fact]
        public void GetDatasetReadsNamedCellLineShapeAndRingedCell()
        {
            // The elements are a named cell linked to row 3 of entity 7140, a line, a closed
            // shape, an unnamed cell holding an outer shape, a line and a hole, and finally a line
            // on level 7142. The last line belongs to no sync, so it stays without an id.
            Drawing("gs_shapes", "<level name='GsShapes' number='7141' />"
                    + "<cell id='1' level='7141' name='GSMARK' x='500000' y='6200000' z='0'><link mslink='3' entity='7140' linkage='128' /></cell>"
                    + "<line id='2' level='7141'><v x='500000' y='6200000' /><v x='500100' y='6200000' /></line>"
                    + "<shape id='3' level='7141'><v x='500000' y='6200000' /><v x='500100' y='6200000' /><v x='500100' y='6200100' /><v x='500000' y='6200000' /></shape>"
                    + "<cell id='4' level='7141' name='' x='0' y='0' z='0'>"
                    + "<shape><v x='500000' y='6200000' /><v x='500100' y='6200000' /><v x='500100' y='6200100' /><v x='500000' y='6200000' /></shape>"
                    + "<line><v x='500000' y='6200000' /><v x='500100' y='6200100' /></line>"
                    + "<shape hole='true'><v x='500010' y='6200010' /><v x='500020' y='6200010' /><v x='500020' y='6200020' /><v x='500010' y='6200010' /></shape></cell>"
                    + "<line id='6' level='7142'><v x='500000' y='6200000' /><v x='500100' y='6200000' /></line>",
                    "GsShapes|7141|ETRS89 32 N");
            Env.Sql("insert into feature (mslink, fname, category, tablename, fcellname) values (7141, 'GsShapes', 0, 'gs_shapes', '')");
            // This catalog row maps entity 7140 to gs_shapes, so the cell's link finds its
            // database row.
            Env.Sql("insert into mscatalog (tablename, entitynum) values ('gs_shapes', 7140)");
            Env.Sql("create table gs_shapes (mslink int, NAME varchar(20), LAID datetime, RINGS int)");
            Env.Sql("insert into gs_shapes values (3, 'm3', '2024-05-01 10:00:00', 2)");
            Env.Setting("7141_USTNDB", "G4M");
            Show();
            RunSync();

            Assert.Equal("GsPipe: exported 4 (4 new)", Log[0]);
            List<XElement> saved = Saved();
            Assert.Equal(new[] { true, true, true, true, false }, saved.Select(e => G4mId(e) != ""));
            Dictionary<string, myGeo> server = Server();
            myGeo[] g = saved.Take(4).Select(e => server[G4mId(e)]).ToArray();
            Assert.Equal(new[] { "POINT", "LINESTRING", "POLYGON", "POLYGON" }, g.Select(x => x.wkt(0).Substring(0, x.wkt(0).IndexOf('('))));
            Assert.Equal(new[] { 1, 2, 4, 8 }, g.Select(x => x.GetPointCount(0)));
            Assert.Equal(4, g[3].GetPointCount(1));
            Assert.Equal(new[] { 9, 55.945375 }, Vertex(g[0], 1, 1));
            // The plain shape and the ringed cell's outer ring both have (500100, 6200100) as
            // their third point, so both transform to the same position.
            Assert.Equal(Vertex(g[2], 1, 3), Vertex(g[3], 1, 3));
            // A step of 100 m east at about 55.95°N is 100 / (111320 · cos 55.945°) ≈ 0.0016
            // degrees, which gives 9.001601.
            Assert.Equal(new[] { 9.001601, 55.945375 }, Vertex(g[1], 1, 2));
            // The hole runs backwards: its second point is the third drawn, (500020, 6200020).
            Assert.Equal(new[] { 9.00032, 55.945555 }, Vertex(g[3], 2, 2));

            // The linked cell's row carries its attributes, an int column as int.
            USTNFeatureTable table = new USTNFeatureTable("");
            table.featureCode = 7141;
            Assert.True(table.Open(Syncs().Single()));
            System.Data.DataTable dt = new System.Data.DataTable();
            // The progress and message callbacks are left empty.
            table.GetDataset(dt, p => { }, m => { });
            System.Data.DataRow linked = dt.Select("mslink = 3").Single();
            // LAID comes back as text, and RINGS keeps its int type.
            Assert.Equal(new object[] { "m3", "2024-05-01 10:00:00", 2 }, new[] { linked["NAME"], linked["LAID"], linked["RINGS"] });
        }

        [Fact]
        public void S34GoesThroughTheKmsLibraryAndAPointWithoutCellBecomesAPointString()
        {
            // The sync's coordinate system is "s34j", and the cell lies at a negative easting.
            Drawing("gs_s34", "<level name='GsS34' number='7151' /><cell id='1' level='7151' name='GSS' x='-200000' y='6100000' z='0' />",
                    "GsS34|7151|s34j");
            Env.Sql("insert into feature (mslink, fname, category, tablename, fcellname) values (7151, 'GsS34', 0, 'gs_s34', '')");
            Guid mobile = new GDBox().SaveOrUpdateFeature(U, P, Theme, "GML", 4326, string.Format(Gml, "55.5 12"), Guid.Empty);
            Show();
            RunSync();

            Assert.Equal(new[] { "GsPipe: exported 1 (1 new)", "GsPipe: imported 1" }, Log);
            List<XElement> saved = Saved();
            // The stand-in refuses System 34 and leaves its outputs at 0: both ways give 0 0.
            Assert.Equal("POINT(0 0)", Server()[G4mId(saved[0])].wkt(0));
            // The feature has an empty fcellname, so the imported point is drawn as a line element
            // rather than a cell, still on the sync's level and carrying the server id.
            Assert.Equal(new[] { "line", "7151", mobile.ToString() },
                         new[] { saved[1].Name.LocalName, (string)saved[1].Attribute("level"), G4mId(saved[1]) });
            // Math.Abs on x makes a negative zero print as "0", like y.
            Assert.Equal(new[] { "0 0", "0 0" }, saved[1].Elements("v").Select(v => Math.Abs((double)v.Attribute("x")) + " " + (double)v.Attribute("y")));
        }

        [Fact]
        public void ServiceAndTableErrorsAreLogged()
        {
            // Both syncs use the same level: the first points its datasource at a file that does
            // not exist, and the second at this drawing.
            Drawing("gs_errors", "<level name='GsErr' number='7161' /><cell id='1' level='7161' name='GSE' x='500000' y='6200000' z='0' />",
                    "GsErr|7161|ETRS89 32 N|/nonexistent/gs.dgn", "GsErr|7161|ETRS89 32 N");
            // With the wrong password, listing themes fails and the theme combo stays empty.
            Env.Setting("pwd", "wrong");
            Show();
            Assert.Empty(C<ComboBox>("cmbTheme").Items);
            RunSync();

            // Listing themes fails at Show, the first sync fails to open its file, and the second
            // is refused by the service; each failure is one log line.
            Assert.Equal(new[] { "Error listing themes: Unknown user or wrong password", "GsPipe: Fejl ved open:File not found: /nonexistent/gs.dgn",
                                 "GsPipe: error Unknown user or wrong password" }, Log);
            // The cell gets no G4M id because nothing was exported.
            Assert.Equal("", G4mId(Saved()[0]));
            // The second sync's LastExport stays at DateTime.MinValue, as export never succeeded.
            Assert.Equal(DateTime.MinValue, Syncs()[1].LastExport);
        }
    }
}
