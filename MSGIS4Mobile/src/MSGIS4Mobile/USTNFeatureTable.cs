/*
 * Presents a MicroStation design-file level, or a named cell, as a G4M feature table: it reads
 * element geometry and linked database attributes out, and writes features back as elements. Open
 * must run first. It resolves the datasource, prepares coordinate conversion (UTM through OSR, or
 * the s34 systems through the KMSTR native library), and finds or creates the level. It also reads
 * the attribute table's column layout over the shared OLE DB connection. GetDataset and
 * UpdateByDatarowHandler rely on the level, cell name, table name, column list and transforms that
 * Open sets. A G4MID is stored as "G4M" XData on elements on the way in and read back on the way
 * out.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Runtime.InteropServices;

using GIS4Mobile;

using MicroStationDGN;
using OSGeo.OGR;
using OSGeo.OSR;

namespace MSGIS4Mobile
{
  /// <summary>
  /// Feature table backed by the active MicroStation design file, with attribute rows reached
  /// through each element's OLE DB mslink.
  /// </summary>
  public class USTNFeatureTable : G4MFeatureTable
  {

    /// <summary>
    /// Native coordinate library, used only when the coordinate system name contains "s34". Open
    /// initialises it when no UTM zone can be parsed, and Close terminates it.
    /// </summary>
    [DllImport("KMSTRLIB.DLL")]
    private static extern int KMSTR_InitLibrary();
    [DllImport("KMSTRLIB.DLL")]
    private static extern int KMSTR_TerminateLibrary();
    [DllImport("KMSTRLIB.DLL")]
    private static extern int KMSTR_Transform(string InLabel, string OutLabel, 
                                               double XIn, double YIn, 
                                               double ZIn, ref double pXout, 
                                               ref double pYout, 
                                               ref double pZout);

    /// <summary>
    /// Cell to scan for or place when points are written; empty means the level alone selects
    /// elements.
    /// </summary>
    public string cellname = "";
    /// <summary>
    /// Level number of the feature, and also the mslink key of its row in the feature table. Open
    /// overwrites it with the number of the level it finds.
    /// </summary>
    public int featureCode = 0;
    private string tablename = "";
    private string DATASOURCE = "";
    /// <summary>
    /// Comma-separated select expressions for the attribute table, built in Open and used in
    /// GetDataset's per-element query.
    /// </summary>
    private string colList = "";
    /// <summary>
    /// Ordinal position of the G4MID column, or -1 when the table has none.
    /// </summary>
    private int fidG4MID = -1;
    /// <summary>
    /// Projected UTM system; it is set only when SetUTM parses a zone.
    /// </summary>
    private SpatialReference m_CRS = null;
    private SpatialReference m_InputCRS = null;
    /// <summary>
    /// WGS84 to design coordinates, used when writing elements. The reverse transform in the next
    /// field is used when reading.
    /// </summary>
    private CoordinateTransformation m_Transform = null;
    private CoordinateTransformation m_TransformRev = null;
    private MicroStationDGN.Element g_ele;
    /// <summary>
    /// Table number resolved from the table name; GetMslink uses it to pick the element's database
    /// link.
    /// </summary>
    private int entitynum = 0;
    /// <summary>
    /// Level that scanning, and placing new elements, are restricted to.
    /// </summary>
    private MicroStationDGN.Level lv = null;
    private long g_mslink=0;
    private MicroStationDGN.ElementEnumerator eReader = null;
    private bool UniqColAutoincr = false;
    private long MaxUniqVal = 0;
    private string UniqColName = "";

    private OleDbConnection objDB = null;

    public USTNFeatureTable(string strDATA)
    {
      // An empty string here makes Open fall back to the sync log's datasource.
      DATASOURCE = strDATA;
    }
    
    /// <summary>
    /// Parses a trailing zone and hemisphere from a space-separated name. For "UTM 32 N", the
    /// tokens are UTM, 32 and N, giving zone 32 north. Any last token other than "N" means south. A
    /// single token such as "s34j" returns false and leaves m_CRS null.
    /// </summary>
    private bool SetUTM(string strUtmZone)
    {
      string[] strA;

      strA = strUtmZone.Split(' ');
      if (strA.Length > 1)
      {
        m_CRS = new SpatialReference("");
        int z = int.Parse(strA[strA.Length - 2]);
        m_CRS.SetUTM(z, strA[strA.Length - 1] == "N" ? 1 : 0);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Lukker registeringsdatabasen
    /// </summary> 
    public override void Close()
    {
      try
      {
        // This is called whether or not Open initialised the library; any exception is swallowed
        // so the base close still runs.
        KMSTR_TerminateLibrary();
      }
      catch { };

      base.Close();
    }

    /// <summary>
    /// Converts one coordinate pair in place. When toG4M is true the pair goes from design
    /// coordinates to WGS84 degrees, otherwise the other way. With no s34 system and no transforms,
    /// the values are left unchanged.
    /// </summary>
    private void trfPoint(ref double x, ref double y, bool toG4M)
    {
      //Ved at bruge KMS's lib kan følgende sys34 projektioner også bruges:
      //System34Jylland (s34j)
      //System34Sjaelland (s34s)
      //System34Fyn (s34f)
      if (sync.ustnCSF == "System34") sync.ustnCSF = "s34j";
      if (sync.ustnCSF.IndexOf("s34") >= 0)
      {
        double xo, yo, zo, xu, yu, zu;
        xo = 0.0;
        yo = 0.0;
        zo = 0.0;
        xu = 0.0;
        yu = 0.0;
        zu = 0.0;
        string WGS84 = "geo_wgs84";
        string UTM = sync.ustnCSF;

        // The library works in radians for the geographic side, so results are converted to
        // degrees here. Design x is passed as its absolute value.
        if (toG4M)
        {
          xu = Math.Abs(x);
          yu = y;
          zu = 0;
          KMSTR_Transform(UTM, WGS84, xu, yu, zu, ref xo, ref yo, ref zo);
          x = xo / Math.PI * 180.0;
          y = yo / Math.PI * 180.0;
        }
        else
        {
          // Degrees are turned into radians before the call. The projected x that comes back is
          // negated, mirroring the Math.Abs on the way in.
          xo = x / 180.00 * Math.PI;
          yo = y / 180.00 * Math.PI;
          zo = 0.0;
          KMSTR_Transform(WGS84, UTM, xo, yo, zo, ref xu, ref yu, ref zu);
          x = -1 * xu;
          y = yu;
        }
        return;
      }

      // Writing uses m_Transform and reading uses m_TransformRev. Both exist only when Open built
      // them from a parsed UTM zone.
      if ((m_Transform != null) && (!toG4M))
      {
        double[] p = new double[2] {x, y};
        m_Transform.TransformPoint(p);
        x = p[0];
        y = p[1];
      }
      else if (m_TransformRev != null)
      {
        if (toG4M)
        {
          double[] p = new double[2] { x, y };
          m_TransformRev.TransformPoint(p);
          x = p[0];
          y = p[1];
        }
      }
    }

    /// <summary>
    /// Åbner et datagrundlag til opdatering eller udlevering
    /// </summary>
    /// <param name="Sync">Synkroniseringslog med datagrundlag og koordinatsystem</param>
    /// <returns>Returnerer true hvis det gik godt</returns>
    public bool Open(SyncLog Sync)
    {
      try
      {
        string sFileRef = "";
        sync = Sync;
        // An unset coordinate system defaults to s34j, which SetUTM cannot parse, so the KMSTR
        // library path is taken.
        if (sync.ustnCSF == "") sync.ustnCSF = "s34j";

        if (DATASOURCE.Length == 0) 
          DATASOURCE = sync.datasource;
        // The datasource has the form "level@designfile". The part before '@' names the level, and
        // the optional part after it is a design file to open.
        string[] sa = DATASOURCE.Split('@');
        if (sa.Length > 0)
        {
          sFileRef = sa[0];
          if (sa.Length > 1)
          {
            // The file is opened with write access only when it differs, case-insensitively, from
            // the active design file. A missing file throws, which the catch turns into ErrorMsg.
            if (sa[1].ToLower() != Globals.objUstn.ActiveDesignFile.FullName.ToLower())
            {
              if (!File.Exists(sa[1])) throw new Exception("File not found: " + sa[1]);
              if (Globals.objUstn.OpenDesignFile(sa[1], false, MsdV7Action.msdV7ActionWriteAccess) == null)
                return false;
            }
          }
        }

        if (!SetUTM(sync.ustnCSF))
        {
          KMSTR_InitLibrary();
        }

        m_InputCRS = new SpatialReference("GEOGCS['WGS 84',DATUM['WGS_1984',SPHEROID['WGS 84',6378137,298.257223563,AUTHORITY['EPSG','7030']],AUTHORITY['EPSG','6326']],PRIMEM['Greenwich',0,AUTHORITY['EPSG','8901']],UNIT['degree',0.01745329251994328,AUTHORITY['EPSG','9122']],AUTHORITY['EPSG','4326']]");
        // Both transforms are created only for UTM. In the s34 case they stay null and trfPoint
        // uses the native library instead.
        if ((m_InputCRS != null) && (m_CRS != null))
        {
          m_Transform = new OSGeo.OSR.CoordinateTransformation(m_InputCRS, m_CRS);
          m_TransformRev = new OSGeo.OSR.CoordinateTransformation(m_CRS, m_InputCRS);
        }

        // The level is looked up by name, then by featureCode as its number. A new level is
        // created only when both lookups fail.
        lv = Globals.objUstn.ActiveDesignFile.Levels[sFileRef];
        if (lv == null) lv = Globals.objUstn.ActiveDesignFile.Levels.FindByNumber(featureCode);
        if (lv != null) featureCode = lv.Number;
        if (lv == null)
        {
          // The new level takes the table's Name and the current featureCode, and the level table
          // is rewritten so the change is saved.
          lv = Globals.objUstn.ActiveDesignFile.AddNewLevel(this.Name);
          lv.Number = featureCode;
          Globals.objUstn.ActiveDesignFile.Levels.Rewrite();
        }

        Globals.ConnectDB();

        objDB = Globals.objDB;
        if (objDB != null)
        {
          if (objDB.State != ConnectionState.Open)
            objDB.Open();

          // Reads the attribute table name and default cell name from the feature table row keyed
          // by featureCode.
          string sqltext = "select tablename,fcellname from feature where mslink=" + featureCode.ToString();
          OleDbCommand objCMD = new OleDbCommand(sqltext, objDB);
          OleDbDataReader reader = objCMD.ExecuteReader();
          try
          {
            if (reader.Read())
            {
              tablename = reader[0].ToString();
              cellname = reader[1].ToString();
            }//if (reader.read())
          }
          finally
          {
            if (reader != null) reader.Dispose();
          }

          entitynum = Globals.GetTableNum(tablename);

          // The restriction order is catalog, schema, table and column, so this returns every
          // column of tablename.
          object[] restriction = new object[4] {null, null, tablename, null};
          DataTable schemaTable = objDB.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, restriction);

          foreach (DataRow row in schemaTable.Rows)
          {
            string colName = row["COLUMN_NAME"].ToString();
            string oletype = row["DATA_TYPE"].ToString();
            // IUnknown columns are skipped entirely, so they appear neither in colList nor as fields.
            if (oletype == ((int)OleDbType.IUnknown).ToString())
              continue; //Skal ignoreres for udlevering til MS
            else if (oletype == ((int)OleDbType.DBTimeStamp).ToString())
              colList += ",to_char(" + tablename + "." + colName + ",'YYYY-MM-DD HH24:MI:SS') AS " + colName;
            else
              colList += "," + tablename + "." + colName;

            // G4MID is still selected in colList but gets no field definition. Every other column
            // becomes a field.
            if ((colName.ToUpper() == "G4MID"))
            {
              fidG4MID = int.Parse(row["ORDINAL_POSITION"].ToString());
            }
            else
            {
              if ((colName.ToUpper() == "MSLINK"))
              {
                UniqColName = colName;
              }
              // An empty maximum length becomes "0". The "0" prefix below then keeps "50" parsing
              // as 50.
              string maxLength = row["CHARACTER_MAXIMUM_LENGTH"].ToString();
              if (maxLength == "")
                maxLength = "0";

              DbType sType = DbType.String;
              // The field type is picked by substring of the OleDbType enum name. For example,
              // Integer becomes Int32, Numeric becomes Double, and anything unmatched becomes
              // String.
              oletype = ((OleDbType)int.Parse(oletype)).ToString();
              if (oletype.ToLower().IndexOf("int") >= 0) sType = DbType.Int32;
              else if (oletype.ToLower().IndexOf("numeric") >= 0) sType = DbType.Double;
              else if (oletype.ToLower().IndexOf("date") >= 0) sType = DbType.DateTime;
              else if (oletype.ToLower().IndexOf("real") >= 0) sType = DbType.Double;
              else if (oletype.ToLower().IndexOf("bool") >= 0) sType = DbType.Boolean;
              else
                sType = DbType.String;

              AddFieldDef(colName,
                          sType,
                          int.Parse("0" + maxLength),
                          (int)MyParse(row["ORDINAL_POSITION"].ToString()));
            }
          }//foreach (DataRow...)
          schemaTable.Dispose();

          // Every expression was appended with a leading comma, so only the first one needs
          // trimming.
          colList = colList.TrimStart(',');
          // When an MSLINK column exists, its current maximum is read into MaxUniqVal.
          if (UniqColName != "")
          {
            sqltext = "select max(" + UniqColName + ") from " + tablename;
            objCMD = new OleDbCommand(sqltext, objDB);
            reader = objCMD.ExecuteReader();
            try
            {
              if (reader.Read())
              {
                MaxUniqVal = (long)MyParse(reader[0].ToString());
              }//if (reader.read())
            }
            finally
            {
              if (reader != null) reader.Dispose();
            }
          }
          return true;
        }

        // Without a database connection, Open still succeeds, and GetDataset then fills only
        // geometry, ROWID and g4mid.
        return true;
      }
      catch (Exception ex)
      {
        // Any failure ends here; the message goes to ErrorMsg and the method returns false.
        ErrorMsg = "Fejl ved open:" + ex.Message;
        return false;
      }
    }//public bool Open(SyncLog Sync)


    /// <summary>
    /// Opdaterer en kolonne i feltdefinitionens zoomtabel med data fra et objekt
    /// </summary>
    public override int UpdateByDatarowHandler(object dr, 
                                               bool updImagefilesOnly, 
                                               bool updateG4MIdOnly, 
                                               int id, 
                                               Action<string> msg)
    {
      DataRow ourDr = dr as DataRow;
      MicroStationDGN.Element ele = null;

      // The base handler runs first for every row. A positive id then means an existing element to
      // rewrite, and anything else means a new element built from the row's geometry.
      base.UpdateByDatarowHandler(dr, updImagefilesOnly, updateG4MIdOnly, id, msg);
      if (id > 0)
      {
        ele = Globals.objUstn.ActiveModelReference.GetElementByID64(id);
      }
      else
      {
        ele = null;
        double xn = 0.0; double yn = 0.0;
        myGeo MyGeometry = (myGeo)ourDr["geom"];
        string wkt = MyGeometry.wkt(2);

        // Any WKT containing POINT takes this branch. Only the first vertex (part 1, vertex 1) is
        // placed.
        if (wkt.IndexOf("POINT") >= 0)
        {
          if (MyGeometry.GetVertex(1, 1, ref xn, ref yn))
          {
            trfPoint(ref xn, ref yn, false);
            // An empty cell name falls back to the active cell setting, and that value is kept in
            // the field for later rows and scans.
            if (cellname == "")
              cellname = Globals.objUstn.ActiveSettings.CellName;
            if (cellname.Length > 0)
            {
              MicroStationDGN.Point3d enh;
              enh.X = xn;
              enh.Y = yn;
              enh.Z = 0;
              ele = Globals.objUstn.CreateCellElement3(cellname, ref enh, true);
            }
            else
            {
              // Without a cell, a point is written as a point string with two identical vertices
              // at the same position.
              Array enh = Array.CreateInstance(typeof(MicroStationDGN.Point3d), 2);
              MicroStationDGN.Point3d buf;
              buf = default(MicroStationDGN.Point3d);
              buf.X = xn; buf.Y = yn; enh.SetValue(buf, 0);
              buf = default(MicroStationDGN.Point3d);
              buf.X = xn; buf.Y = yn; enh.SetValue(buf, 1);
              ele = Globals.objUstn.CreatePointStringElement1(null, ref enh, true);
            }
          }
        }
        else //Ikke punkter
        {
          int n = MyGeometry.GetPointCount(0);
          // The array is 3 rows by n vertices. Only x and y are filled, so z stays 0. Geometry
          // vertices are read with 1-based indexes.
          System.Array vertices = System.Array.CreateInstance(typeof(double), 3, n);
          for (int i = 0; i < n; i++)
          {
            MyGeometry.GetVertex(1, i+1, ref xn, ref yn);
            trfPoint(ref xn, ref yn, false);
            vertices.SetValue(xn, 0, i);
            vertices.SetValue(yn, 1, i);
          }
          ele = Globals.objUstn.CreateLineElement1(null, ref vertices);
        }
        // A point whose vertex cannot be read leaves ele null, and 0 is returned.
        if (ele == null) return 0;
        ele.Level = lv;
      }//if (id > 0) else

      // G4MID is attached as "G4M" string XData only when the element has no XData yet, so an
      // existing tag is kept. GetDataset reads it back as g4mid.
      if (!ele.HasAnyXData())
      {
        Array xData = null;
        Globals.objUstn.AppendXDatum(ref xData, MicroStationDGN.MsdXDatumType.msdXDatumTypeString, ourDr["G4MID"].ToString());
        ele.SetXData("G4M", ref xData);
      }
      if (id > 0)
      {
        ele.Rewrite();
      }
      else
      {
        Globals.objUstn.ActiveModelReference.AddElement(ele);
      }

      // Returns the element's 64-bit ID narrowed to int.
      return (int)ele.ID64;
    }
    /// <summary>
    /// Builds a comma-separated list of "x y" pairs in WGS84, formatted with usCulture. Elements
    /// that are neither lines nor shapes give an empty string.
    /// </summary>
    private string GetPoints(MicroStationDGN.Element ele)
    {
      string res = "";
      if (ele.IsLineElement)
      {
        for (int i = 0; i < ele.AsLineElement.VerticesCount; i++)
        {
          MicroStationDGN.Point3d buf = ele.AsLineElement.get_Vertex(i + 1);
          trfPoint(ref buf.X, ref buf.Y, true);
          res = res+ ","
                         + buf.X.ToString(this.usCulture)
                         + " " + buf.Y.ToString(this.usCulture);
        }
      }
      else if (ele.IsShapeElement)
      {
        if (ele.AsShapeElement.IsHole)
        {
          // Hole vertices are emitted in reverse. With 4 vertices the order is 4, 3, 2, 1.
          for (int i = ele.AsShapeElement.VerticesCount; i > 0; i--)
          {
            MicroStationDGN.Point3d buf = ele.AsShapeElement.get_Vertex(i);
            trfPoint(ref buf.X, ref buf.Y, true);
            res = res+","
                           + buf.X.ToString(this.usCulture)
                           + " " + buf.Y.ToString(this.usCulture);
          }
        }
        else
        {
          for (int i = 0; i < ele.AsShapeElement.VerticesCount; i++)
          {
            MicroStationDGN.Point3d buf = ele.AsShapeElement.get_Vertex(i + 1);
            trfPoint(ref buf.X, ref buf.Y, true);
            res = res+","
                           + buf.X.ToString(this.usCulture)
                           + " " + buf.Y.ToString(this.usCulture);
          }
        }
      }//if (ele.IsShapeElement)
      res = res.TrimStart(',');
      return res;
    }//private string GetPoints

    public override int GetDataset(DataTable dt, Action<int> percentage, Action<string> msg)
    {
      MicroStationDGN.Element ele = null;
      // Elements are selected by cell name when one is set. Otherwise every level is excluded
      // except lv.
      base.GetDataset(dt, percentage, msg);
      MicroStationDGN.ElementScanCriteria scanCrit = new MicroStationDGN.ElementScanCriteria();

      if (cellname.Length > 0)
      {
        scanCrit.IncludeOnlyCell(cellname);
      }
      else
      {
        scanCrit.ExcludeAllLevels();
        scanCrit.IncludeLevel(lv);
      }

      eReader = Globals.objUstn.ActiveModelReference.Scan(scanCrit);
      while (eReader.MoveNext())
      {
        string wkt = "";
        ele = eReader.Current;
        {
          if (ele.IsCellElement)
          {
            MicroStationDGN.CellElement cell = ele.AsCellElement;
            if (cell != null)
            {
              // A named cell becomes a POINT at its origin. An unnamed cell becomes a POLYGON made
              // of its shape sub-elements as rings.
              if (cell.Name.Length > 0)
              {
                MicroStationDGN.Point3d origin = cell.Origin;
                trfPoint(ref origin.X, ref origin.Y, true);
                wkt= "POINT("+origin.X.ToString(this.usCulture) 
                                 +" "+origin.Y.ToString(this.usCulture) +")";
              }
              else
              {
                MicroStationDGN.ElementEnumerator subeles = cell.GetSubElements();
                wkt = "";
                while (subeles.MoveNext())
                {
                  MicroStationDGN.Element subele = subeles.Current;
                  if (subele.IsShapeElement)
                  {
                    if (wkt.Length == 0)
                    {
                      wkt = "POLYGON(";
                    }
                    wkt= wkt + "(" + GetPoints(subele) + ")";
                  }
                }
                if (wkt.Length > 0)
                {
                  wkt += ")";
                  // Adjacent rings are separated with commas. For example, "POLYGON((a)(b))"
                  // becomes "POLYGON((a),(b))".
                  wkt = wkt.Replace(")(", "),(");
                }
              }
            }
          }
          else if (ele.IsLineElement)
          {
            wkt= "LINESTRING(" + GetPoints(ele) + ")";
          }
          else if (ele.IsShapeElement)
          {
            wkt= "POLYGON((" + GetPoints(ele) + "))";
          }

          // Element types other than cells, lines and shapes give an empty WKT and add no row.
          if (wkt != "")
          {
            DataRow dr = dt.NewRow();
            OSGeo.OGR.Geometry geom = OSGeo.OGR.Geometry.CreateFromWkt(wkt);
            geom.AssignSpatialReference(m_InputCRS);

            myGeo g = null;
            util.GML2Geo(wkt, ref g);
            // A row is added only when the WKT converts to a myGeo. ROWID holds the element ID as
            // text.
            if (g != null)
            {
              string id = ele.ID64.ToString();

              dr["ROWID"] = id;
              dr["geom"] = g;
              if (ele.HasAnyXData())
              {
                Array xData = ele.GetXData("G4M");
                if ((xData != null) && (xData.Length > 0))
                {
                  // Only the first datum of the "G4M" XData is read, as a string.
                  MicroStationDGN.XDatum xDatum = (MicroStationDGN.XDatum)xData.GetValue(0);
                  string xdval = (string)xDatum.Value;
                  dr["g4mid"] = xdval;
                }
              }
              if (objDB != null)
              {
                // With no table number, or no matching link, g_mslink is -1, and the row keeps
                // geometry and g4mid only.
                if (entitynum > 0) g_mslink = (int)GetMslink(ele, entitynum);
                else g_mslink = -1;
                if (g_mslink >= 0)
                {
                  dr["mslink"] = g_mslink;
                  // Fetches the linked attribute row by mslink, using the select expressions built
                  // in Open.
                  string sqltext = "select " + colList;
                  sqltext = sqltext + " from " + tablename;
                  sqltext = sqltext + " where mslink=" + g_mslink.ToString();
                  using (OleDbCommand objCMD = new OleDbCommand(sqltext, objDB))
                  using (OleDbDataReader reader = objCMD.ExecuteReader())
                  {
                    // The attribute values fill the row's field columns; G4MID stays the
                    // element's own.
                    if (reader.Read())
                      for (int i = 0; i < reader.FieldCount; i++)
                        if (reader.GetName(i).ToUpper() != "G4MID" && dt.Columns.Contains(reader.GetName(i)) && !reader.IsDBNull(i))
                          dr[reader.GetName(i)] = reader.GetValue(i);
                  }//using (OleDbDataReader reader = objCMD.ExecuteReader())
                }
              }//if (objDB != null)
              dt.Rows.Add(dr);
            }
          }
        }
      }
      eReader = null;
      // Returns the total number of rows in dt after the scan.
      return dt.Rows.Count;
    }//public int GetDataset(DataTable dt)

    private int DecodeEle(MicroStationDGN.Element ele)
    {
      string wkt = "POINT(" + ele.AsCellElement.Origin.X.ToString() + "," + ele.AsCellElement.Origin.Y.ToString() + ")";

      return 0;
    }

    /// <summary>
    /// Reuses the shared Globals connection and opens it if needed. On any failure it clears objDB
    /// and returns false.
    /// </summary>
    public bool ConnectOLEDB()
    {
      try
      {
        objDB = Globals.objDB;
        if (objDB != null)
        {
          if (objDB.State == ConnectionState.Open)
            return true;
          objDB.Open();
          if (objDB.State == ConnectionState.Open)
            return true;
          else
            objDB = null;
        }
        return false;
      }
      catch(Exception e)
      {
        objDB = null;
        return false;
      }
    }

    /// <summary>
    /// Retrieve the mslink from a geographic object
    /// </summary>
    /// <param name="ele"></param>
    /// <param name="entitynum"></param>
    /// <returns></returns>
    private long GetMslink(MicroStationDGN.Element ele, int entitynum)
    {
      int i = 0;
      MicroStationDGN.DatabaseLink lnk;

      // Returns the mslink of the first OLE DB link whose entity number matches, or -1 when there
      // is none.
      if (ele.HasAnyDatabaseLinks(MsdDatabaseLinkage.msdDatabaseLinkageOle, entitynum))
      {
        System.Array links = ele.GetDatabaseLinks(MsdDatabaseLinkage.msdDatabaseLinkageOle, entitynum);
        for (i = 0; i < links.Length; i++)
        {
          lnk = links.GetValue(i) as DatabaseLink;
          if (lnk.EntityNumber == entitynum)
            return lnk.Mslink;
        }//for (i=0...
      }
      return -1;
    }
    private long AddRowToTable(string table)
    {
      OleDbCommand objCommand;
      OleDbDataReader r;
      long rid;
      string sqltext;
      OleDbCommand objCMD;
      try
      {
        // Get row id
        if (Globals.objDB.State == ConnectionState.Closed)
          Globals.objDB.Open();

        // The next mslink is the current maximum plus one; an empty table gives a null maximum and
        // so a first value of 1.
        objCommand = new OleDbCommand(@"SELECT max(mslink) from " + table, Globals.objDB);

        r = objCommand.ExecuteReader();
        rid = -1;
        if (r.Read())
        {
          if (r.IsDBNull(0))
            rid = 0;
          else
            rid = long.Parse(r.GetValue(0).ToString());
        }
        r.Dispose();
        if (rid >= 0)
        {
          rid++;

          // The new row is inserted with only mslink set, and that mslink is returned.
          sqltext = @"insert into " + table + @" (mslink) values (" + rid + ")";

          objCMD = Globals.objDB.CreateCommand();
          objCMD.CommandText = sqltext;
          objCMD.ExecuteNonQuery();
          return rid;
        }
        // Reached when the max query returns no row, since rid stays -1. Both this case and any
        // exception return 0.
        return 0;
      }
      catch (Exception ex)
      {
        return 0;
      }//try/catch
    }//
  }//public class USTNFeatureTable
}
