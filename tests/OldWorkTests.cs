/*
 * Drives the sync window through its own controls against a shared database and a GDBox service.
 * Each test seeds server features with Put, opens a fresh drawing with Open and presses Sync with
 * chosen boxes. It then checks the drawing's cells, the ow_damage rows, the shadow XML and what
 * the service still holds. The constructor seeds catalog rows once through the static dbReady
 * flag, rewrites the theme's gis4mobile row and empties the theme on the service; Dispose writes
 * back every setting named in Keys. The last two tests reach the shadow class by reflection to
 * check its id, GUID and checksum bookkeeping.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using MSGIS4Mobile;
using MSGIS4Mobile.geodropbox;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs 8 and 9: the old sync window frmOldWork and its setup dialog frmMSSetup, on a stand-in
    /// drawing, the database and the GDBox service stand-in. Theme OwDamage (tests/data/OwDamage.xsd),
    /// category 8010, feature 8011 (level 8011, cell OWCELL, table ow_damage) and entities 8000-8001
    /// are these tests' own.
    /// </summary>
    public class OldWorkTests : IDisposable
    {
        /// <summary>
        /// The same account is written into the gis4mobile row, and the window syncs with the row's
        /// credentials, as the wrong-password test shows.
        /// </summary>
        const string U = "g4m/demo", P = "demo", Theme = "OwDamage", Cell = "OWCELL";
        const int Fea = 8011;
        /// <summary>
        /// Settings read before each test and restored by Dispose, so a test may change any of
        /// them; uid and pwd are written by the setup dialog's Save.
        /// </summary>
        static readonly string[] Keys = { "USTNDB", "shdwFldr", "imageFolder", "downloadImg", "addThemeNameToImgFolder", "uid", "pwd" };
        /// <summary>
        /// Static, so only the first test constructed inserts the catalog rows and creates
        /// ow_damage; later tests reuse them.
        /// </summary>
        static bool dbReady;
        readonly Dictionary<string, string> saved;
        readonly GDBox svc;
        MicroStationDGN.Application app;
        frmOldWork frm;
        string dir;

        public OldWorkTests()
        {
            Env.Init();
            svc = new GDBox();
            saved = Keys.ToDictionary(k => k, k => Env.Setting(k));
            if (!dbReady)
            {
                // Entity 8000 maps to the feature table and 8001 to ow_damage; imported cells
                // carry a link for each, which Link reads back by entity number.
                Env.Sql("insert into mscatalog (tablename, entitynum) values ('feature', 8000), ('ow_damage', 8001)");
                Env.Sql("insert into category (mslink, cname) values (8010, 'OwCat')");
                Env.Sql("insert into feature (mslink, fname, category, tablename, fcellname) values (8011, 'OwDamage', 8010, 'ow_damage', 'OWCELL')");
                // The columns cover text, double, int, datetime and a boolean kept as int, so one
                // import exercises each conversion.
                Env.Sql("create table ow_damage (mslink int primary key, NAME varchar(20), DEPTH double, COUNT int, FOUND datetime, FIXED int, IMAGEFILE varchar(200), MAPID int, LAST_EDITED datetime)");
                dbReady = true;
            }
            // The theme row is rebuilt for every test because the setup test deletes it and the
            // error test changes its password.
            Env.Sql("delete from gis4mobile where theme=?", Theme);
            Env.Sql("insert into gis4mobile (feature, fname, theme, gdbuid, gdbpw) values (?, 'OwDamage', ?, ?, ?)", Fea, Theme, U, P);
            // Every GUID the service lists for the theme over a wide time span, separated by
            // semicolons, is deleted, so each test starts with no server features.
            foreach (string id in svc.GetGUIDListInTimeSpan(U, P, Theme, DateTime.Now.AddYears(-60), DateTime.Now.AddDays(1)).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                svc.DeleteFeature(U, P, Theme, new Guid(id));
        }

        public void Dispose()
        {
            if (frm != null) frm.Dispose();
            // Each value saved in the constructor is written back, including the settings that
            // Open overwrites.
            foreach (var kv in saved) Env.Setting(kv.Key, kv.Value);
        }

        /// <summary>A new drawing and the old sync window on it; the window takes the database from USTNDB.</summary>
        void Open(string name)
        {
            // Clearing Globals.strDB keeps a database chosen by an earlier window from carrying
            // over.
            app = Env.NewDrawing(name);
            dir = Path.GetDirectoryName(app.ActiveDesignFile.FullName);
            Globals.strDB = "";
            Env.Setting("USTNDB", "G4M");
            // Shadow files go into a folder next to the drawing, and image download starts off;
            // tests change these after Open when they need to.
            Env.Setting("shdwFldr", Path.Combine(dir, "shadow"));
            Env.Setting("downloadImg", "0");
            frm = new frmOldWork();
            frm.Show();
        }

        T Ctl<T>(string name) where T : Control { return UI.Find<T>(frm, name); }

        /// <summary>
        /// The list row for this theme, found by its second column; Single fails the test if the
        /// theme is missing or listed twice.
        /// </summary>
        ListViewItem Row { get { return Ctl<ListView>("listView1").Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == Theme); } }

        /// <summary>
        /// The window's log lines joined with newlines, which the tests search with Contains.
        /// </summary>
        string Log { get { return string.Join("\n", Ctl<ListBox>("listBox1").Items.Cast<object>()); } }

        /// <summary>Checks the theme's row and the named boxes, presses Sync and returns the dialogs shown.</summary>
        List<string> Sync(params string[] boxes)
        {
            // Every one of the four boxes is set on each call, so a box checked earlier is cleared
            // unless it is named again.
            Row.Checked = true;
            foreach (string b in new[] { "chkImport", "chkExport", "chkFence", "chkSynkDel" })
                Ctl<CheckBox>(b).Checked = boxes.Contains(b);
            // The handler returns false for every dialog; the tests treat an empty result as a
            // sync without an error message.
            return UI.Run(() => Ctl<Button>("cmdSync").PerformClick(), f => false);
        }

        Guid Put(string pos, string attrs, Guid id = default(Guid))
        {
            // Sends a GML point with the given latitude and longitude text in spatial reference
            // 4326, plus the attribute elements; the default empty GUID adds a feature, while a
            // known GUID updates that feature, as the move test relies on.
            return svc.SaveOrUpdateFeature(U, P, Theme, "GML", 4326, "<OwDamage><Point xmlns=\"http://www.opengis.net/gml\"><pos>" + pos + "</pos></Point>" + attrs + "</OwDamage>", id);
        }

        List<XElement> Cells
        {
            // The drawing file is read as XML for its cell elements; a drawing that has not been
            // written yet gives an empty list.
            get { return File.Exists(app.ActiveDesignFile.FullName) ? XDocument.Load(app.ActiveDesignFile.FullName).Root.Elements("cell").ToList() : new List<XElement>(); }
        }

        /// <summary>
        /// The shadow file is named after the theme inside the shadow folder; loading fails if no
        /// sync has saved it yet.
        /// </summary>
        XElement Shadow { get { return XDocument.Load(Path.Combine(dir, "shadow", "ustn_OwDamage_shdw.xml")).Root; } }

        /// <summary>
        /// GUIDs of all features the service still holds for the theme.
        /// </summary>
        Guid[] Live { get { return Server.Select(f => new Guid(f.Element("ID").Value)).ToArray(); } }

        List<XElement> Server
        {
            get
            {
                XNamespace gml = "http://www.opengis.net/gml";
                // Asks for features from fifty years back, with the four numeric arguments zero;
                // the first child of each featureMember is the feature element itself.
                return XElement.Parse(svc.GetFeaturesSinceDate(U, P, Theme, "GML", 4326, 0, 0, 0, 0, DateTime.Now.AddYears(-50)))
                               .Elements(gml + "featureMember").Select(m => m.Elements().First()).ToList();
            }
        }

        static int Link(XElement cell, int entity)
        {
            // Gives the mslink of the cell's link for one entity: 8000 gives the feature number
            // and 8001 the ow_damage row; Single fails if the link is missing or repeated.
            return (int)cell.Elements("link").Single(l => (int)l.Attribute("entity") == entity).Attribute("mslink");
        }

        void Level(int number, string name)
        {
            // The number is set after the level is added, and the level table is rewritten so the
            // number is saved with the drawing.
            app.ActiveDesignFile.AddNewLevel(name).Number = number;
            app.ActiveDesignFile.Levels.Rewrite();
        }

        /// <summary>A cell as a user places it, optionally linked to its ow_damage row.</summary>
        MicroStationDGN.Element Draw(double x, double y, int level, int mslink = 0)
        {
            MicroStationDGN.Point3d p = new MicroStationDGN.Point3d { X = x, Y = y };
            // The cell is placed at the point and moved to the level with that number.
            MicroStationDGN.Element e = app.CreateCellElement3(Cell, ref p, true);
            e.let_Level(app.ActiveDesignFile.Levels.FindByNumber(level));
            // Only the ow_damage link, entity 8001, is added; a cell drawn with mslink 0 has no
            // link at all.
            if (mslink > 0)
                e.AddDatabaseLink(app.CreateDatabaseLink(mslink, 8001, MicroStationDGN.MsdDatabaseLinkage.msdDatabaseLinkageOle, true, 1));
            app.ActiveModelReference.AddElement(e);
            return e;
        }

        // UTM zone 32 (EUREF89) of latitude 55.7, longitude 12.5, as the KMS library gives it.
        const double X0 = 719925.34399193316, Y0 = 6178243.1476661945;

        [Fact]
        public void ImportCreatesCellsWithAttributeRowsLinksAndShadow()
        {
            // Feature a has a value of each column type; feature b has an over-long name and a
            // COUNT that is no number, and it also gets an image.
            Guid a = Put("55.7 12.5", "<NAME>crack</NAME><DEPTH>1.5</DEPTH><COUNT>3</COUNT><FOUND>2024-01-02T10:00:00</FOUND><FIXED>true</FIXED>");
            Guid b = Put("55.71 12.51", "<NAME>abcdefghijklmnopqrstuvwxy</NAME><COUNT>many</COUNT>");
            svc.SaveOrUpdateImage(U, P, Theme, b, new byte[] { 7 });
            Open("owimport");
            // The window found the database through the USTNDB setting.
            Assert.Equal(new[] { "OwDamage", Theme, U, "", "" }, Row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text));
            // No row is checked yet, so the Sync button is disabled.
            Assert.False(Ctl<Button>("cmdSync").Enabled);
            Assert.Empty(Sync("chkImport"));
            Assert.DoesNotContain("Fejl", Log);
            Assert.Contains("Imported 2 new objects", Log);
            // After the import, the fourth column shows the last import time, and last_import is
            // set in the table.
            Assert.NotEqual("", Row.SubItems[3].Text);
            Assert.NotNull(Env.Scalar("select last_import from gis4mobile where theme=?", Theme) as DateTime?);

            // The import adds a level named after the feature, numbered 8011, because the new
            // drawing has none.
            Assert.Equal("OwDamage", (string)XDocument.Load(app.ActiveDesignFile.FullName).Root.Elements("level").Single(l => (int)l.Attribute("number") == Fea).Attribute("name"));
            XElement[] cells = Cells.ToArray();
            Assert.Equal(2, cells.Length);
            Assert.All(cells, c => Assert.Equal(Fea, (int)c.Attribute("level")));
            // Every cell links entity 8000 to the feature number and 8001 to a new ow_damage row
            // of its own.
            Assert.All(cells, c => Assert.Equal(Fea, Link(c, 8000)));
            Assert.Equal(X0, (double)cells[0].Attribute("x"), 3);
            Assert.Equal(Y0, (double)cells[0].Attribute("y"), 3);

            int ma = Link(cells[0], 8001), mb = Link(cells[1], 8001);
            // The row's MAPID comes from a maps row for this drawing's file name in category 8010,
            // which must exist after the import.
            object map = Env.Scalar("select mslink from maps where mapname='owimport.dgn' and category=8010");
            Assert.NotNull(map);
            // The boolean true is stored as 1, the datetime in SQL form, and LAST_EDITED is filled
            // in.
            Assert.Equal("crack|1.5|3|2024-01-02 10:00:00|1|" + map, Env.Scalar(
                "select concat_ws('|', NAME, DEPTH, COUNT, FOUND, FIXED, MAPID) from ow_damage where mslink=? and LAST_EDITED is not null", ma));
            // Text is cut to one below the column's length; text that is no number leaves an int column empty.
            Assert.Equal("abcdefghijklmnopqrs|", Env.Scalar("select concat_ws('|', NAME, ifnull(COUNT, '')) from ow_damage where mslink=?", mb));
            // Without image download the row keeps the service's address of the picture, with no password.
            Assert.Equal("http://www.geoimages.example/geoboxmap/getimg.aspx?user=g4m/demo&theme=OwDamage&id=" + b,
                         Env.Scalar("select IMAGEFILE from ow_damage where mslink=?", mb));

            // The shadow pairs each cell's element id with its GUID and mslink, in import order,
            // and every entry has a checksum.
            XElement[] es = Shadow.Element("feature").Elements("e").ToArray();
            Assert.Equal(new[] { cells[0].Attribute("id").Value + "|" + a + "|" + ma, cells[1].Attribute("id").Value + "|" + b + "|" + mb },
                         es.Select(e => e.Element("id").Value + "|" + e.Element("guid").Value + "|" + e.Element("mslink").Value));
            Assert.All(es, e => Assert.NotEqual("", e.Element("chk").Value));
        }

        [Fact]
        public void ImportMovesACellEditedOnTheServerAndKeepsItsRow()
        {
            Guid a = Put("55.7 12.5", "<NAME>crack</NAME>");
            Open("owmove");
            Sync("chkImport");
            int m = Link(Cells.Single(), 8001);
            // Putting with a's GUID updates the server feature, moving it north and renaming it.
            Put("55.8 12.5", "<NAME>renamed</NAME>", a);
            Assert.Empty(Sync("chkImport"));
            Assert.Contains("Updated 1 objects", Log);
            XElement cell = Cells.Single();
            // The cell moves to the new position but keeps its ow_damage link, and NAME stays
            // crack: the update moves the geometry only and leaves the attributes alone.
            Assert.Equal(719363.07166744, (double)cell.Attribute("x"), 3);
            Assert.Equal(6189364.80648625, (double)cell.Attribute("y"), 3);
            Assert.Equal(m, Link(cell, 8001));
            Assert.Equal("crack", Env.Scalar("select NAME from ow_damage where mslink=?", m));

            // An edit of a cell deleted in the drawing leaves it deleted, and the import goes on.
            app.ActiveModelReference.RemoveElement(app.ActiveModelReference.GetElementByID64(long.Parse(cell.Attribute("id").Value)));
            Put("55.9 12.5", "<NAME>edited</NAME>", a);
            Put("55.6 12.5", "<NAME>new</NAME>");
            Assert.Empty(Sync("chkImport"));
            Assert.Contains("Imported 1 new objects", Log);
            // Only the new feature's cell is in the drawing; the edit does not bring back the
            // deleted cell.
            Assert.Single(Cells);
        }

        [Fact]
        public void ExportSendsChangedCellsAndSkipsUnchanged()
        {
            Guid a = Put("55.71 12.51", "<NAME>crack</NAME><DEPTH>2.5</DEPTH><FOUND>2024-01-02T10:00:00</FOUND><FIXED>false</FIXED>");
            Open("owexport");
            Sync("chkImport");
            // The row and cell are added as a user would add them, with XML special characters in
            // NAME that must reach the server unchanged.
            Env.Sql("insert into ow_damage (mslink, NAME, COUNT) values (8050, 'drawn & <b>', 4)");
            Draw(X0, Y0, Fea, 8050);

            // Export sends the drawn cell as a new feature and sends nothing for the imported
            // cell, which has not changed.
            Assert.Empty(Sync("chkExport"));
            Assert.Contains("Exporteret 1 nye records til GeoDropBox", Log);
            Assert.Contains("Opdateret 0 records i GeoDropBox", Log);
            XElement drawn = Server.Single(f => new Guid(f.Element("ID").Value) != a);
            Assert.Equal("drawn & <b>", drawn.Element("NAME").Value);
            Assert.Equal("4", drawn.Element("COUNT").Value);
            // The position goes out as latitude and longitude with six decimals, the reverse of
            // the import's conversion.
            Assert.Equal("55.700000 12.500000", drawn.Elements().Single(e => e.Name.LocalName == "Point").Value);
            Assert.NotNull(Env.Scalar("select last_export from gis4mobile where theme=?", Theme) as DateTime?);

            // Changing only the ow_damage row makes the imported cell count as changed, so the
            // next export updates a instead of adding a feature.
            Env.Sql("update ow_damage set NAME='mended' where mslink=?", Link(Cells.First(), 8001));
            Sync("chkExport");
            Assert.Contains("Exporteret 0 nye records til GeoDropBox", Log);
            Assert.Contains("Opdateret 1 records i GeoDropBox", Log);
            Assert.Equal(2, Live.Length);
            Assert.Equal("mended", Server.Single(f => new Guid(f.Element("ID").Value) == a).Element("NAME").Value);
        }

        [Fact]
        public void SyncDeletesBothWays()
        {
            Guid a = Put("55.7 12.5", "<NAME>gone on server</NAME>");
            Guid b = Put("55.71 12.51", "<NAME>gone in drawing</NAME>");
            Open("owdelete");
            Sync("chkImport");
            // The element id of b's cell is looked up through the shadow, which maps GUIDs to
            // element ids.
            long idb = long.Parse(Shadow.Descendants("e").Single(e => e.Element("guid").Value == b.ToString()).Element("id").Value);
            app.ActiveModelReference.RemoveElement(app.ActiveModelReference.GetElementByID64(idb));
            // With only SynkDel checked, b is deleted on the server because its cell is gone from
            // the drawing, and b also leaves the shadow.
            Assert.Empty(Sync("chkSynkDel"));
            Assert.Contains("Slettet 1 fra GeoDropBox theme OwDamage", Log);
            Assert.Equal(new[] { a.ToString() }, Shadow.Descendants("guid").Select(g => g.Value));
            // a is then removed on the service directly, outside the window.
            svc.DeleteFeature(U, P, Theme, a);

            // Checked with Import, as a user syncs: the deletes since the last import still count.
            Assert.Empty(Sync("chkImport", "chkSynkDel"));
            // The run removes a's cell, leaving the drawing, the service and the shadow all empty.
            Assert.Contains("Slettet 1 fra feature: OwDamage", Log);
            Assert.Empty(Cells);
            Assert.Empty(Live);
            Assert.Empty(Shadow.Descendants("e"));
        }

        [Fact]
        public void FenceExportTakesOnlyCellsInsideTheFenceOnTheFeatureLevel()
        {
            Open("owfence");
            // The levels are created by hand because no import ran in this drawing.
            Level(Fea, "OwDamage");
            Level(8099, "OwOther");
            // Only this cell is both on the feature level and inside the fence added later, 1000
            // around it; the next one lies 5000 east and the third is on another level.
            long inside = Draw(X0, Y0, Fea).ID64;
            Draw(X0 + 5000, Y0, Fea);
            Draw(X0 + 100, Y0 + 100, 8099);
            // Without a fence, the export stops with an error dialog and sends nothing.
            Assert.Contains(Sync("chkExport", "chkFence"), x => x.Contains("Fejl: No fence defined"));
            Assert.Empty(Live);

            string path = app.ActiveDesignFile.FullName;
            XDocument d = XDocument.Load(path);
            // The fence is written into the drawing file as XML, and the file is reopened so the
            // window sees it.
            d.Root.Add(new XElement("fence", new XAttribute("x1", X0 - 1000), new XAttribute("y1", Y0 - 1000), new XAttribute("x2", X0 + 1000), new XAttribute("y2", Y0 + 1000)));
            d.Save(path);
            app.OpenDesignFile(path, false, MicroStationDGN.MsdV7Action.msdV7ActionWriteAccess);
            Assert.Empty(Sync("chkExport", "chkFence"));
            Assert.Contains("Exporteret 1 nye records til GeoDropBox", Log);
            // The shadow holds only the inside cell, paired with the one GUID the service now has.
            Assert.Equal(new[] { inside.ToString() + "|" + Live.Single() }, Shadow.Descendants("e").Select(e => e.Element("id").Value + "|" + e.Element("guid").Value));
        }

        [Fact]
        public void ImageDownloadWritesTheFileAndItsPath()
        {
            Guid a = Put("55.7 12.5", "<NAME>pictured</NAME>");
            svc.SaveOrUpdateImage(U, P, Theme, a, new byte[] { 1, 2, 3 });
            Open("owimage");
            // These settings change after Open and still take effect, so the window reads them
            // when it syncs.
            Env.Setting("downloadImg", "1");
            Env.Setting("imageFolder", Path.Combine(dir, "images"));
            Env.Setting("addThemeNameToImgFolder", "1");
            Assert.Empty(Sync("chkImport"));
            // The picture is saved, bytes unchanged, as the GUID plus .bmp in a subfolder named
            // after the theme, and IMAGEFILE holds that full path with backslashes.
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(dir, "images", Theme, a + ".bmp")));
            Assert.Equal(Path.Combine(dir, "images") + @"\" + Theme + @"\" + a + ".bmp",
                         Env.Scalar("select IMAGEFILE from ow_damage where mslink=?", Link(Cells.Single(), 8001)));
        }

        [Fact]
        public void SyncStopsWithAMessageOnAWrongPasswordOrAnotherDrawingsShadow()
        {
            Put("55.7 12.5", "<NAME>crack</NAME>");
            // A wrong password in the gis4mobile row stops the import with the service's message,
            // and no cells are added.
            Env.Sql("update gis4mobile set gdbpw='wrong' where theme=?", Theme);
            Open("owerrors");
            Assert.Contains(Sync("chkImport"), x => x.Contains("Fejl: Unknown user or wrong password"));
            Assert.Empty(Cells);

            // A second drawing with the first one's shadow folder: the shadow names the other file.
            Env.Sql("update gis4mobile set gdbpw=? where theme=?", P, Theme);
            string shadow = Env.Setting("shdwFldr");
            frm.Dispose();
            Open("owerrors2");
            // Set after Open, because Open points shdwFldr at the new drawing's folder.
            Env.Setting("shdwFldr", shadow);
            Sync("chkImport");
            frm.Dispose();
            Open("owerrors");
            Env.Setting("shdwFldr", shadow);
            // Reopening owerrors with that folder fails when the shadow is set up: a dialog and a
            // log line appear, and no cell is drawn.
            Assert.Contains(Sync("chkImport"), x => x.Contains("Filename doesnt match: 'owerrors2.dgn'"));
            Assert.Contains("Error Fejl ved initialisering af skyggefilen", Log);
            Assert.Empty(Cells);
        }

        [Fact]
        public void SetupListsThemesShowsAttributesMapsAndSaves()
        {
            // With the theme row gone, the window lists no row for the theme until the dialog
            // saves one.
            Env.Sql("delete from gis4mobile where theme=?", Theme);
            Open("owsetup");
            Level(8013, "OwLevel");
            Assert.Empty(Ctl<ListView>("listView1").Items.Cast<ListViewItem>().Where(i => i.SubItems[1].Text == Theme));
            List<string> shown = new List<string>(), themes = null;
            Exception err = null;
            // The dialog is used from its own message loop, so the timer can still close a message box.
            List<string> seen = UI.Run(() => Ctl<Button>("cmdSetup").PerformClick(), f => f is frmMSSetup && f.BeginInvoke((Action)(() =>
            {
                try
                {
                    Func<string, Control> c = n => UI.Find<Control>(f, n);
                    DataGridView g = (DataGridView)c("dataGridView1");
                    TreeView t = (TreeView)c("treeView1");
                    Button use = (Button)c("cmdUseFeature");
                    c("txtUID").Text = U;
                    c("txtPWD").Text = P;
                    c("txtShdwFldr").Text = Path.Combine(dir, "shadow2");
                    ((CheckBox)c("chkDownloadImg")).Checked = true;
                    // pick lists the service's themes, selects this theme's grid row and records
                    // its number, its name and the attribute names shown in listBox2.
                    Action pick = () =>
                    {
                        ((Button)c("cmdList")).PerformClick();
                        int i = g.Rows.Cast<DataGridViewRow>().First(r => r.Cells[0].Value.ToString() == Theme).Index;
                        g.CurrentCell = g[0, i];
                        themes = g.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value.ToString()).ToList();
                        shown.Add(g[1, i].Value + "|" + g[2, i].Value
                                  + "|" + string.Join(",", ((ListBox)c("listBox2")).Items.Cast<object>()));
                    };
                    pick();
                    // Selecting the root of the levels leaves cmdUseFeature disabled; selecting a
                    // single level enables it.
                    t.Nodes["lv"].Expand();
                    t.SelectedNode = t.Nodes["lv"];
                    shown.Add("lv " + use.Enabled);
                    t.SelectedNode = t.Nodes["lv"].Nodes.Cast<TreeNode>().Single(n => n.Text == "OwLevel");
                    shown.Add("level " + use.Enabled);
                    // Using the level and saving writes a row, so the second pick shows 8013 and
                    // OwLevel.
                    use.PerformClick();
                    ((Button)c("cmdSave")).PerformClick();
                    pick();
                    // Tree node keys are looked up without regard to case, so cat and CAT name the
                    // same node; the feature under OwCat then replaces the level.
                    t.Nodes["cat"].Expand();
                    TreeNode cat = t.Nodes["CAT"].Nodes.Cast<TreeNode>().Single(n => n.Text == "OwCat");
                    cat.Expand();
                    t.SelectedNode = cat.Nodes.Cast<TreeNode>().Single(n => n.Text == "OwDamage");
                    use.PerformClick();
                    ((Button)c("cmdSave")).PerformClick();
                    // A number that is no feature is not saved, and OK then keeps the dialog open.
                    g[1, g.Rows.Cast<DataGridViewRow>().First(r => Theme.Equals(r.Cells[0].Value)).Index].Value = "x";
                    ((Button)c("button1")).PerformClick();
                    // OK with the bad number shows a message, which is the second dialog seen.
                    shown.Add("open " + f.Visible);
                }
                catch (Exception e) { err = e; }
                f.Close();
            })) != null);
            Assert.Null(err);
            // The dialogs seen are the setup form and a message that quotes the rejected value.
            Assert.Equal(2, seen.Count);
            Assert.Contains("<x>", seen[1]);
            // The listing also holds a theme named Damage from the service.
            Assert.Contains("Damage", themes);
            // The second listing shows the row the first Save wrote.
            string attrs = "|NAME,DEPTH,COUNT,FOUND,FIXED";
            // The first pick has an empty number and name, but the attribute names are already
            // listed.
            Assert.Equal(new[] { "|" + attrs, "lv False", "level True", "8013|OwLevel" + attrs, "open True" }, shown);
            Assert.Equal(U, Env.Setting("uid"));
            Assert.Equal("1", Env.Setting("downloadImg"));
            Assert.Equal(Path.Combine(dir, "shadow2"), Env.Setting("shdwFldr"));
            // The settings are also saved to Settings.xml in the user's application data folder.
            Assert.Contains(Path.Combine(dir, "shadow2"), File.ReadAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MSGIS4Mobile", "Settings.xml")));
            // Only one row exists for the theme, and it ends on feature 8011 with the typed
            // account.
            Assert.Equal("1|8011|OwDamage|g4m/demo|demo", Env.Scalar("select concat_ws('|', count(*), max(feature), max(fname), max(gdbuid), max(gdbpw)) from gis4mobile where theme=?", Theme));
            Assert.Equal("OwDamage", Row.Text);
        }

        static object NewShadow(string folder, string table, string warehouse)
        {
            // The shadow class is found by reflection in the window's assembly; Init takes the
            // folder, the table name and the drawing name, and must return true without raising
            // any dialog.
            object s = Activator.CreateInstance(typeof(frmOldWork).Assembly.GetType("GIS4Mobile.clsShaddow"));
            bool ok = false;
            Assert.Empty(UI.Run(() => ok = (bool)Call(s, "Init", folder, table, warehouse, "", "info"), f => false));
            Assert.True(ok);
            return s;
        }

        /// <summary>
        /// Finds a public method by name only, so a method name with overloads would make GetMethod
        /// throw.
        /// </summary>
        static object Call(object s, string method, params object[] args) { return s.GetType().GetMethod(method).Invoke(s, args); }

        [Fact]
        public void ShadowIdLookupWithPrefixesRepointsGuidsAndListsKeys()
        {
            // The table name holds a quote and a dot; GetKeys later shows both replaced by
            // underscores.
            object s = NewShadow(Path.Combine(Env.Dir, "owshadow1"), "Ow'x.y", "w.dgn");
            Call(s, "SetGDBProp", "12", "g1", "c1", DateTime.Now);
            // An id with msl: or id: finds the bare id and then keeps the given form.
            Assert.Equal("g1", Call(s, "GetGUID", "msl:12"));
            // A lookup by GUID returns the stored form msl:12, while the bare 12 finds nothing.
            Assert.Equal("msl:12", Call(s, "GetIDbyGUID", "g1"));
            Assert.Equal("", Call(s, "GetGUID", "12"));
            Assert.Equal("c1", Call(s, "GetChk", "msl:12"));
            Assert.Equal("c1", Call(s, "GetChkByGuid", "g1"));
            Assert.Equal("", Call(s, "GetChkByGuid", "g9"));
            Call(s, "SetGDBProp", "13", "g2", "c2", DateTime.Now);
            Assert.Equal("g2", Call(s, "GetGUID", "id:13"));
            // A known GUID moves to the new element id, with its checksum.
            Call(s, "SetGUID", "20", "g1");
            Assert.Equal("20", Call(s, "GetIDbyGUID", "g1"));
            Assert.Equal("c1", Call(s, "GetChk", "20"));
            // The old id no longer maps to g1.
            Assert.Equal("", Call(s, "GetGUID", "msl:12"));
            // SetMSLink on an unknown id adds an entry with no GUID, which shows as a null column
            // in the keys.
            Call(s, "SetMSLink", "21", "7");
            System.Data.DataTable keys = ((System.Data.DataSet)Call(s, "GetKeys")).Tables[0];
            Assert.Equal("Ow_x_y", keys.TableName);
            // The keys keep insertion order, and each id keeps the form it was stored in.
            Assert.Equal(new[] { "20|g1", "id:13|g2", "21|" }, keys.Rows.Cast<System.Data.DataRow>().Select(r => r[0] + "|" + r[1]));
            Assert.True(keys.Rows[2].IsNull(1));
            // The prefix is stripped and entry 20 is removed, leaving two.
            Call(s, "RemoveItem", "msl:20");
            Assert.Equal(2, Call(s, "GetCount"));
        }

        [Fact]
        public void ShadowSavedIsReadBackByTheSameWarehouseInAnyCase()
        {
            string folder = Path.Combine(Env.Dir, "owshadow2");
            DateTime dt = new DateTime(2024, 1, 2, 10, 0, 0), last = new DateTime(2024, 3, 4, 5, 6, 7);
            object s = NewShadow(folder, "OwSave", "w.dgn");
            Call(s, "SetGDBProp", "12", "g1", "c1", dt);
            Call(s, "SetMSLink", "12", "5");
            Call(s, "SetLastImport", last);
            // Save writes the given date as lastexport, in DateTime.ToString form.
            Call(s, "Save", last);
            Assert.Equal(last.ToString(), XDocument.Load(Path.Combine(folder, "ustn_OwSave_shdw.xml")).Root.Element("feature").Element("lastexport").Value);
            // Opening with the drawing name in upper case and padded with spaces still loads the
            // saved entries.
            object r = NewShadow(folder, "OwSave", " W.DGN ");
            Assert.Equal(new object[] { "12", "c1", dt, 1 }, new[] { Call(r, "GetIDbyGUID", "g1"), Call(r, "GetChkByGuid", "g1"), Call(r, "GetDate", "12"), Call(r, "GetCount") });
            // An id with no entry gives DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, Call(r, "GetDate", "13"));
            Assert.Equal(last, Call(r, "GetLastImport"));
        }
    }
}
