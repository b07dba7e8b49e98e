/*
 * Hosts the G4Mctrl control and answers its events with MicroStation and OLE DB data. It supplies
 * combo-box lists of levels, categories and features, and the column list of a feature's table. It
 * also opens a feature table for synchronisation, runs feature selection through frmFeature, and
 * offers to add missing columns to a feature's table. All database work goes through the shared
 * Globals.strDB and Globals.objDB, and several handlers first set Globals.strDB from a per-feature
 * setting named by the feature code followed by "_USTNDB". On load the control is given a sync
 * file next to the active design file and the GIS name "USTN", and GDAL is prepared.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using ObveTia;
using GIS4Mobile;
using System.IO;
namespace MSGIS4Mobile
{
    public partial class frmWork : System.Windows.Forms.Form
    {

        public frmWork()
        {
            InitializeComponent();


            // Defaults are written only when the "uid" setting is empty; an existing setup is left
            // untouched.
            if (Setup.Settings.GetValue("uid") == "")
            {
                Setup.Settings.AddValue("uid", "g4m/demo");
                Setup.Settings.AddValue("pwd", "YOUR_PASSWORD");
                Setup.Settings.AddValue("imageFolder", "c:\\GIS4Mobile");
                Setup.Settings.AddValue("shdwFldr", "c:\\GIS4Mobile");
                Setup.Settings.AddValue("DAMAGE", "Damage");
                Setup.Settings.AddValue("DAMAGE_LYR", "C:\\GIS4Mobile\\MicroStation\\msg4m.dgn|Damage");
                Setup.Settings.AddValue("DAMAGE_CODE", "5251");
                Setup.Settings.AddValue("DOWNLOADIMG", "0");
                Setup.Settings.AddValue("LOGFILE", "0");
                Setup.Settings.AddValue("WGS84ZONE", "32 N");
                Setup.Settings.AddValue("USTNDB", "C:\\GIS4Mobile\\MicroStation\\G4M.udl");

            }
        }

        private void cmbUtmZone_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private string g4Mctrl1_CreateFeature(string strName, int type)
        {

            return null;

        }

        /// <summary>
        /// strFeatureTypes picks the list. "lv" gives levels named "l:" plus the level number,
        /// "cat" gives categories named "c:" plus mslink, and any text containing "c:" gives that
        /// category's features named "f:" plus mslink. The result is always 0.
        /// </summary>
        private int g4Mctrl1_GetFeatures(string strFeatureTypes, ref ComboBox cBox, string strDefault, bool bUseLayerNames)
        {
            cBox.Items.Clear();
            if (strFeatureTypes == "lv")
            {
                foreach (MicroStationDGN.Level lv in Globals.objUstn.ActiveDesignFile.Levels)
                {
                    TreeNode t = new TreeNode();
                    t.Text = lv.Name;
                    t.Name = "l:" + lv.Number.ToString();
                    cBox.Items.Add(t);
                  
                }
            }



            if (strFeatureTypes == "cat")
            {
                
                    if (Globals.objDB == null)
                        Globals.ConnectDB();

                        if (Globals.objDB != null)
                        {
                        if (Globals.objDB.State == ConnectionState.Closed)
                            Globals.objDB.Open();

                        string s = "SELECT cname,mslink from category order by cname";
                        OleDbCommand cmd = new OleDbCommand(s, Globals.objDB);


                        OleDbDataReader rd = cmd.ExecuteReader();
                        while (rd.Read())
                        {
                           
                            TreeNode t = new TreeNode();
                            t.Text = rd["cname"].ToString();
                            t.Name = "c:" + rd["mslink"].ToString();
                            t.Nodes.Add(new TreeNode(""));
                            cBox.Items.Add(t);
                        }
                        rd.Close();
                        Globals.objDB.Close();
                    }

            }
            // "cat" does not contain "c:", so the branches never overlap. The id is upper-cased
            // before stripping, so "c:7" becomes "C:7", then "7", then 7.
            if(strFeatureTypes.IndexOf("c:")>=0)
            {

                Globals.strDB = "";
                if (Globals.objDB == null)
                    Globals.ConnectDB();

                if (Globals.objDB != null)
                {
                    string strNum = strFeatureTypes.ToUpper().Replace("C:", "");
                if (Globals.objDB.State == ConnectionState.Closed)
                        Globals.objDB.Open();

                    int iNum;
                    int.TryParse(strNum, out iNum);
                    string s = "SELECT fname,mslink from feature where category=? order by fname";
                    OleDbCommand cmd = new OleDbCommand(s, Globals.objDB);
                    cmd.Parameters.AddWithValue("@category", iNum);


                    OleDbDataReader rd = cmd.ExecuteReader();
                    while (rd.Read())
                    {
                       
                        TreeNode t = new TreeNode();
                        t.Text = rd["fname"].ToString();

                        t.Name = "f:" + rd["mslink"].ToString();

                        cBox.Items.Add(t);
                    }
                    rd.Close();
                    Globals.objDB.Close();
                }

            }
            return 0;

        }


        /// <summary>
        /// Looks up the feature's database in the "&lt;feature&gt;_USTNDB" setting and fills cBox
        /// with the columns of that feature's table, preselecting strDefault. It returns 0 whatever
        /// GetOLEDBFields reports.
        /// </summary>
        private int g4Mctrl1_GetFields(ref ComboBox cBox, string strFeature, string strDefault)
        {

            string tableName = "";
            int iReturn = 0;
            

           string targetDB = Setup.Settings.GetValue(strFeature + "_USTNDB");

              iReturn = GetOLEDBFields(ref cBox,targetDB, strFeature, strDefault, out tableName);

            return 0;

        }
        /// <summary>
        /// Points Globals.strDB at the database stored for sync.ustnCode, then builds a table over
        /// sync.datasource and hands it back through the ref parameter. featureCode becomes 0 when
        /// ustnCode is not numeric, and the result is whatever Open returns.
        /// </summary>
        private bool g4Mctrl1_GetTable(ref G4MFeatureTable table, string name, string theme, SyncLog sync)
        {
            Globals.strDB = Setup.Settings.GetValue(sync.ustnCode + "_USTNDB");
            USTNFeatureTable t = new USTNFeatureTable(sync.datasource);
            int.TryParse(sync.ustnCode, out t.featureCode);
            t.Name = name;
            table = t;
            return t.Open(sync);
        }
        /// <summary>
        /// Builds the GDAL folder from the assembly location: a directory such as
        /// file:\C:\App\Debug loses "file:\" and every "\Debug" or "\Release", giving C:\App and
        /// then C:\App\GDAL, so debug and release builds share one GDAL folder.
        /// </summary>
        private void SetGdal()
        {
            string exePath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
            exePath = exePath.Replace(@"file:\", "");
            exePath = exePath.Replace(@"\Debug", "").Replace(@"\Release", "");
            string gdalPath = exePath + "\\GDAL";

            string path = Environment.GetEnvironmentVariable("PATH");
            string gdalDirs = gdalPath + @"\bin;" + gdalPath + @"\bin\gdal\csharp;";
            string gdalBin = gdalPath + @"\bin";
            // The bin and csharp folders are prepended only when that exact combined text is not
            // already in PATH, so repeated calls do not keep growing it.
            if (!path.Contains(gdalDirs))
            {
                path = gdalDirs + ";" + path;
                Environment.SetEnvironmentVariable("PATH", path);
            }

            OSGeo.GDAL.Gdal.SetConfigOption("GDAL_DATA", gdalBin);
            Environment.SetEnvironmentVariable("PGCLIENTENCODING", "UTF8");
            OSGeo.GDAL.Gdal.SetConfigOption("PGCLIENTENCODING", "UTF8");

            // Runs after PATH and the GDAL options are set, so driver registration sees the
            // prepared environment.
            OSGeo.OGR.Ogr.RegisterAll();


        }
        private void frmWork_Load(object sender, EventArgs e)
        {
            this.Text = this.Text + " (" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + ") ";

            // The sync file is GeoSync.xml in the active design file's folder, e.g.
            // D:\maps\net.dgn gives D:\maps\GeoSync.xml.
            g4Mctrl1.strSyncfile = Globals.objUstn.ActiveModelReference.DesignFile.FullName;
            
            g4Mctrl1.strSyncfile = System.IO.Path.GetDirectoryName(g4Mctrl1.strSyncfile) + "\\GeoSync.xml";
            // The general USTNDB setting is used only when no handler has set a database yet.
            if (Globals.strDB == "") Globals.strDB = Setup.Settings.GetValue("USTNDB");
            g4Mctrl1.SetGIS("USTN",false);
            
            SetGdal();
        }

        /// <summary>
        /// Reads the tablename of the feature row whose mslink equals strCode, then asks the
        /// provider's schema for that table's columns. It adds every column name to cBox without
        /// clearing it first and selects the one equal to strDefault, case-sensitively. tableName
        /// is set only when the table has at least one column, so callers can test it for "" to
        /// detect a missing row or table. The connection is left open, which VerifyTable relies on
        /// for its ALTER TABLE commands.
        /// </summary>
        private int GetOLEDBFields(ref ComboBox cBox, string strDB, string strCode, string strDefault, out string tableName)
        {
            
            tableName = "";
            int iDefaultItem =-1;

            Globals.strDB = strDB;

            if (Globals.objDB == null)
                Globals.ConnectDB();
                      
           if (Globals.objDB != null)
           {
               
               if (Globals.objDB.State == ConnectionState.Closed)
                   Globals.objDB.Open();



               string sTable = "";
               string sCommand = "select tablename from feature where mslink=?";

               OleDbCommand cmd = new OleDbCommand(sCommand, Globals.objDB);
               int iCode;
               int.TryParse(strCode, out iCode);
               cmd.Parameters.AddWithValue("@mslink", iCode);



               OleDbDataReader rd = cmd.ExecuteReader();
               // Only the first matching row is used; when there is none, HasRows is false and
               // cBox is left unchanged.
               rd.Read();
               if (rd.HasRows)
               {
                   sTable = rd["tablename"] + "";
                   // The reader is disposed before the schema query runs on the same connection.
                   rd.Dispose();
                   cmd.Dispose();

                   // Restrictions follow the Columns schema order of catalog, schema, table and
                   // column, and a null entry applies no filter.
                   object[] restrictions = { null, null, sTable, null };

                   System.Data.DataTable tblColumns;






                   tblColumns = Globals.objDB.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, restrictions);
                   
               
                   if (tblColumns.Rows.Count > 0)
                   {
                       tableName = sTable;
                       foreach (System.Data.DataRow dr in tblColumns.Rows)
                       {

                           int iItem = cBox.Items.Add(dr["COLUMN_NAME"]);

                           if (dr["COLUMN_NAME"].ToString() == strDefault)
                           {
                               iDefaultItem = iItem;
                           }
                       }
                   }//table exists

                   tblColumns.Dispose();
                    if (iDefaultItem > -1)
                    {
                        cBox.SelectedIndex = iDefaultItem;
                    }
                   }
                   else
                   {
                       rd.Dispose();
                       cmd.Dispose();
                   }
               
           }//objDB!=null
           return 0;
        }

        private void g4Mctrl1_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Shows frmFeature modally. On OK the chosen database, coordinate system and cell go into
        /// sync, and featureAndFile becomes both Feature and datasource and is returned; on cancel
        /// "" is returned.
        /// </summary>
        private string g4Mctrl1_SelectFeature(SyncLog sync, int type, List<myField> lstG4MFlds)
        {

            frmFeature f = new frmFeature();
            DialogResult dr = f.ShowDialog();
            if (dr == System.Windows.Forms.DialogResult.OK)
            {
                sync.ustnDB = f.strDB;
                sync.ustnCSF = f.strCSF;
                sync.ustnCell = f.strCELL;
                sync.Feature = f.featureAndFile;
                sync.datasource = f.featureAndFile;

                return f.featureAndFile;
            }
            else
                return "";


        }
        /// <summary>
        /// Replaces fields with one G4MID string field of size 36 and appends "POINT" to geometry
        /// without clearing it. It returns the text before "@", e.g. "Pipe@D:\maps\net.dgn" gives
        /// "Pipe"; text without "@" comes back whole.
        /// </summary>
        private string g4Mctrl1_DescribeFeature(ref List<myField> fields, ref List <string>geometry, string strFeature)
        
        {
            fields = new List<myField>();
            
            string[] parts = strFeature.Split('@');

            myField mf = new myField("G4MID", DbType.AnsiString, 0);
			mf.Typ = DbType.String;
			mf.GisSize = 36;
            fields.Add(mf);
            geometry.Add("POINT");
            
            return parts[0];
        }

        /// <summary>
        /// Always succeeds with an empty filter and a spec of the feature name, "@" and the full
        /// path of the active design file.
        /// </summary>
        private bool g4Mctrl1_GetFilespecForLayer(string featureName, out string layerSpec, out string filter)
        {
            {
                layerSpec = "";
                filter = "";
                string fullname = Globals.objUstn.ActiveModelReference.DesignFile.FullName;
                layerSpec = featureName + "@" + fullname;
                return true;
            }
        }

        private string g4Mctrl1_DescribeFeature()
        {
            return null;
        }

        /// <summary>
        /// Requires a database in the "&lt;code&gt;_USTNDB" setting and a table found by
        /// GetOLEDBFields, whose column names fill the scratch combo box cbx. For each GIS field
        /// missing from that list it asks the user and adds the column. The same check then runs
        /// for IMAGEFILE, Created and Last_edited.
        /// </summary>
        private void g4Mctrl1_VerifyTable(string featureCode, object objFields, int imgCount)
        {
            string strName = "";
            string tableName = "";
            string strMsg = "";
            // If objFields is not a List<myField>, gFields is null and the loop throws, ending in
            // the catch below.
            List<myField> gFields = objFields as List<myField>;
            String strSQL = "";

            ComboBox cbx = new ComboBox();
            try
            {

                Globals.strDB = Setup.Settings.GetValue(featureCode + "_USTNDB");
                if (Globals.strDB.Length == 0)
                {
                    MessageBox.Show("No database specified for " + featureCode);
                    return;
                }
                GetOLEDBFields(ref cbx,Globals.strDB, featureCode, "", out tableName);
                if (tableName == "")
                {
                    MessageBox.Show("No tablename found in feature");
                    return;
                }


                List<int> lstFields = new List<int>();
                Boolean gisFieldExists;
                for (int i = 0; i < gFields.Count; i++)
                {
                    gisFieldExists = false;

                    strName = gFields[i].GisName;
                    // Names are compared case-insensitively, so an existing "DEPTH" column matches
                    // a GIS field "Depth".
                    for (int j = 0; j < cbx.Items.Count; j++)
                    {
                        if (cbx.Items[j].ToString().ToLower() == strName.ToLower())
                        {
                            gisFieldExists = true;
                            break;
                        }

                    }
                    if (!gisFieldExists)
                    {

                        strMsg = "Klik OK for at tilføje feltet [" + strName + "] til " + tableName + "?";
                        if (MessageBox.Show(strMsg, "", MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                        {
                            // The column type comes from g4mType: "integer" and "boolean" become
                            // int, "string" becomes varchar(150) NULL, "dateTime" becomes date,
                            // and anything else becomes double. For example, field "Depth" of type
                            // "integer" gives "alter table T add Depth int".
                            strSQL = "alter table " + tableName + " add " + strName;

                            if (gFields[i].g4mType == "integer")
                                strSQL = strSQL + " int";
                            else if (gFields[i].g4mType == "string")
                                strSQL = strSQL + " varchar(150) NULL";
                            else if (gFields[i].g4mType == "boolean")
                                strSQL = strSQL + " int";
                            else if (gFields[i].g4mType == "dateTime")
                                strSQL = strSQL + " date";
                            else
                                strSQL = strSQL + " double";


                            // Runs on the connection GetOLEDBFields left open.
                            OleDbCommand cmdsql = new OleDbCommand(strSQL, Globals.objDB);
                            cmdsql.ExecuteNonQuery();
                        }
                    }

                }
                gisFieldExists = false;
                // These checks use cbx as read before this call, so columns added above are not
                // listed in it.
                for (int i = 0; i < cbx.Items.Count; i++)
                {
                    if (cbx.Items[i].ToString().ToLower() == "imagefile")
                    {
                        gisFieldExists = true;
                        break;
                    }

                }
                if (!gisFieldExists)
                {

                    strMsg = "Klik OK for at tilføje feltet [IMAGEFILE] til " + tableName + "?";
                    if (MessageBox.Show(strMsg, "", MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                    {
                             strSQL = "alter table " + tableName + " add IMAGEFILE varchar(250) NULL";
                             OleDbCommand cmdsql = new OleDbCommand(strSQL, Globals.objDB);
                             cmdsql.ExecuteNonQuery();
                     }
               }

                gisFieldExists = false;
                for (int i = 0; i < cbx.Items.Count; i++)
                {
                    if (cbx.Items[i].ToString().ToLower() == "created")
                    {
                        gisFieldExists = true;
                        break;
                    }

                }
                if (!gisFieldExists)
                {

                    strMsg = "Klik OK for at tilføje feltet [Created] til " + tableName + "?";
                    if (MessageBox.Show(strMsg, "", MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                    {
                        strSQL = "alter table " + tableName + " add Created date NULL";
                        OleDbCommand cmdsql = new OleDbCommand(strSQL, Globals.objDB);
                        cmdsql.ExecuteNonQuery();
                    }
                }
                gisFieldExists = false;
                for (int i = 0; i < cbx.Items.Count; i++)
                {
                    if (cbx.Items[i].ToString().ToLower() == "last_edited")
                    {
                        gisFieldExists = true;
                        break;
                    }

                }
                if (!gisFieldExists)
                {

                    strMsg = "Klik OK for at tilføje feltet [Last_edited] til " + tableName + "?";
                    if (MessageBox.Show(strMsg, "", MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                    {
                    strSQL = "alter table " + tableName + " add Last_edited datetime";
                    OleDbCommand cmdsql = new OleDbCommand(strSQL, Globals.objDB);
                    cmdsql.ExecuteNonQuery();
                    }
                }

                MessageBox.Show("VERIFY COMPLETE");

            }
            catch (Exception ex)
            {
                // The second box shows the last SQL text built, making a failing ALTER visible; it
                // is empty when the error came before any SQL was built.
                MessageBox.Show("Error: " + ex.Message);
                MessageBox.Show(strSQL);
            }


        }
    }
}
