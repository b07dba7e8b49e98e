/*
 * Static helpers for text, numbers and dates, for setting up the native GDAL/OGR libraries and for
 * turning pipe-separated query output into DataTables. Result2Table uses FromQT for date columns,
 * and DescrLayerResult2Table uses QgisTypeToOledb for field types. SetGDALPathBITS has to finish
 * adjusting PATH before its first GDAL call, because that call is what loads the native libraries.
 */
namespace ObveTia
{
    using GIS4Mobile;
    using OSGeo.OGR;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Reflection;
    using System.Text;

    public static class ToolsQ
    {
        /// <summary>
        /// Replaces each two-character sequence that appears when UTF-8 text for the six Danish
        /// letters is read in a single-byte code page with the intended letter; all other text is
        /// left unchanged.
        /// </summary>
        public static string DanishTxt(string t)
        {
            string ret = t;
            ret = ret.Replace("Ã¦", "æ");
            ret = ret.Replace("Ã¸", "ø");
            ret = ret.Replace("Ã¥", "å");
            ret = ret.Replace("Ã†", "Æ");
            ret = ret.Replace("Ã˜", "Ø");
            ret = ret.Replace("Ã…", "Å");
            return ret;
        }

        /// <summary>
        /// Empty or whitespace-only input gives 0.
        /// </summary>
        public static double MyParse(string s)
        {
            s = s.Trim();
            if (s == "")
            {
                return 0.0;
            }
            double dec = 0.5;
            // Formatting 0.5 shows the current culture's decimal separator. Input is then
            // rewritten to that separator, so "3,14" parses to 3.14 in either kind of culture.
            if (dec.ToString().IndexOf(',') > 0)
            {
                dec = double.Parse(s.Replace(".", ","));
            }
            else
            {
                dec = double.Parse(s.Replace(",", "."));
            }
            return dec;
        }

        /// <summary>
        /// Splits on single spaces, so each key=value must be free of spaces, and tokens are
        /// checked in order, so a later schemas= or table= overrides an earlier schema. Only
        /// dbname, host, password, user and port are copied into the result, with single quotes
        /// removed and a trailing space. table="s"."t" sets schema to s and adds ACTIVE_SCHEMA=s,
        /// while a table without a dot adds nothing. Other tokens, such as the geometry column, are
        /// dropped.
        /// </summary>
        public static string PGConnect(string val, out string schema)
        {
            // dbname='exampledb' host=dbserver.example password='***' user=exampleuser port=5432 table="schema"."table" (geometry)
            string conn = "";
            string[] tokens = val.Split(new char[] { ' ' });
            schema = "";
            foreach (string t in tokens)
            {
                if (t.IndexOf("schemas=") >= 0)
                {
                    string[] parts = t.Split(new char[] { '=' });
                    schema = parts[1];
                }
                if (t.IndexOf("table=") == 0)
                {
                    string[] parts = t.Replace("table=", "").Replace("\"", "").Split(new char[] { '.' });
                    if (parts.Length > 1)
                    {
                        schema = parts[0];
                        conn += "ACTIVE_SCHEMA=" + parts[0] + " ";
                    }
                }
                if (t.IndexOf("dbname=") == 0 || t.IndexOf("host=") == 0 || t.IndexOf("password=") == 0 || t.IndexOf("user=") == 0 || t.IndexOf("port=") == 0)
                {
                    conn += t.Replace("'", "") + " ";
                }
            }
            return conn;
        }

        public static string SetGDALPath()
        {
            string bin = "";
            // Pointer size selects the 64- or 32-bit GDAL folder; any other size returns an empty
            // string and configures nothing.
            if (IntPtr.Size == 8)
            {
                bin = SetGDALPathBITS(64);
            }
            else
            {
                if (IntPtr.Size == 4)
                {
                    bin = SetGDALPathBITS(32);
                }
            }
            return bin;
        }

        public static string SetGDALPathBITS(int bits)
        {
            // CodeBase is a file URI, so the directory name starts with file:\, which is removed
            // to leave a plain lower-case path.
            string assemblyFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase).ToLower();
            assemblyFolder = assemblyFolder.Replace(@"file:\", "");

            // When sqlite3.dll is not beside the assembly, the code climbs the parent folders
            // until one holds GDAL<bits>\sqlite3.dll or the path is 5 characters or shorter, and
            // uses that subfolder only if it was found.
            if (!File.Exists(assemblyFolder + @"\" + "sqlite3.dll"))
            {
                while (!File.Exists(assemblyFolder + @"\GDAL" + bits + @"\sqlite3.dll") && assemblyFolder.Length > 5)
                {
                    assemblyFolder = System.IO.Path.GetDirectoryName(assemblyFolder);
                }
                if (File.Exists(assemblyFolder + @"\GDAL" + bits + @"\sqlite3.dll"))
                {
                    assemblyFolder = assemblyFolder + @"\GDAL" + bits;
                }
            }
            string nativeDll = assemblyFolder;
            string pathEnv = System.Environment.GetEnvironmentVariable("PATH");
            string testPath = nativeDll + @";";

            // The native folder is put at the front of PATH before any GDAL call, so that the DLL
            // search can find the native libraries when the first call loads them.
            if (!pathEnv.Contains(testPath))
            {
                pathEnv = testPath + @";" + pathEnv;
                Environment.SetEnvironmentVariable("PATH", pathEnv);
            }

            // GDAL_DATA is the first of gdal-data, gdal or the parent's share\gdal that holds
            // gcs.csv, and falls back to gdal-data when none does. It is set both as an
            // environment variable and as a GDAL config option.
            string gdalData = nativeDll + @"\gdal-data";
            if (!System.IO.File.Exists(gdalData + @"\gcs.csv"))
            {
                if (File.Exists(nativeDll + @"\gdal\gcs.csv"))
                {
                    gdalData = nativeDll + @"\gdal";
                }
                else
                {
                    if (File.Exists(System.IO.Directory.GetParent(nativeDll) + @"\share\gdal\gcs.csv"))
                    {
                        gdalData = System.IO.Directory.GetParent(nativeDll) + @"\share\gdal";
                    }
                }
            }
            System.Environment.SetEnvironmentVariable("GDAL_DATA", gdalData);
            OSGeo.GDAL.Gdal.SetConfigOption("GDAL_DATA", gdalData);

            OSGeo.GDAL.Gdal.SetConfigOption("SHAPE_ENCODING", "");

            // List layers of PG databases
            OSGeo.GDAL.Gdal.SetConfigOption("PG_LIST_ALL_TABLES", "YES");
            OSGeo.GDAL.Gdal.SetConfigOption("MSSQLSPATIAL_LIST_ALL_TABLES", "YES");
            OSGeo.GDAL.Gdal.SetConfigOption("MSSQLSPATIAL_USE_GEOMETRY_COLUMNS", "YES");
            Environment.SetEnvironmentVariable("PGCLIENTENCODING", "UTF8");
            OSGeo.GDAL.Gdal.SetConfigOption("PGCLIENTENCODING", "UTF8");

            // Drivers are registered after every option is set; the returned folder is the one
            // added to PATH.
            OSGeo.OGR.Ogr.RegisterAll();

            return nativeDll;
        }

        /// <summary>
        /// Reads the comma-separated numbers after the first parenthesis, or the whole string when
        /// there is none: three numbers give a date at midnight and six or more give date and time,
        /// ignoring the rest. Any other count gives DateTime.MinValue, and a non-integer part
        /// throws.
        /// </summary>
        public static DateTime FromQT(string s)
        {
            int i = s.IndexOf('(');
            if (i < 0) i = 0;

            string s2 = s.Substring(i).Replace("(", "").Replace(")", "");
            string[] p = s2.Split(new char[] { ',' });
            if (p.Length == 3)
            {
                return new DateTime(int.Parse(p[0]), int.Parse(p[1]), int.Parse(p[2]));
            }
            else if (p.Length > 5)
            {
                return new DateTime(int.Parse(p[0]), int.Parse(p[1]), int.Parse(p[2]), int.Parse(p[3]), int.Parse(p[4]), int.Parse(p[5]));
            }
            else
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Checks run in order, so any name containing date maps to Date first. Only the exact name
        /// double maps to Double, names starting with int or bool map to Integer or Boolean, and
        /// everything else maps to Char.
        /// </summary>
        public static System.Data.OleDb.OleDbType QgisTypeToOledb(string typeName)
        {
            if (typeName.ToLower().IndexOf("date") >= 0)
            {
                return System.Data.OleDb.OleDbType.Date;
            }
            else if (typeName.ToLower() == "double")
            {
                return System.Data.OleDb.OleDbType.Double;
            }
            else if (typeName.ToLower().IndexOf("int") == 0)
            {
                return System.Data.OleDb.OleDbType.Integer;
            }
            else if (typeName.ToLower().IndexOf("bool") == 0)
            {
                return System.Data.OleDb.OleDbType.Boolean;
            }
            else
            {
                return System.Data.OleDb.OleDbType.Char;
            }
        }

        /// <summary>
        /// Text starting with @ names a file, which is read as ISO-8859-1. Each line with at least
        /// one pipe adds a row to dt, and dt is returned. Fields are matched to columns by
        /// position: extra fields are ignored, missing ones leave the column at its default, and
        /// every occurrence of NULL is removed from a field. DateTime columns go through FromQT and
        /// are stored in sortable s format, and a column named wkt is upper-cased.
        /// </summary>
        public static DataTable Result2Table(DataTable dt, string queryres)
        {
            string res = queryres;
            if (res.IndexOf("@") == 0)
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(res.Substring(1), Encoding.GetEncoding("ISO-8859-1")))
                {
                    res = sr.ReadToEnd();
                }
            }
            string[] p = res.Split(new char[] { '\n' });
            string[] v;
            DataRow rowNew;
            foreach (string item in p)
            {
                v = item.Split(new char[] { '|' });
                if (v.Length > 1)
                {
                    rowNew = dt.NewRow();
                    int i = 0;
                    foreach (DataColumn col in dt.Columns)
                    {
                        if (v.Length > i)
                        {
                            string tmp = v[i].Replace("NULL", "");
                            if (col.DataType == typeof(System.DateTime))
                            {
                                DateTime dt2 = FromQT(tmp);
                                rowNew[col.ColumnName] = dt2.ToString("s");
                            }
                            else if (col.ColumnName == "wkt")
                            {
                                rowNew[i] = tmp.ToUpper();
                            }
                            else
                            {
                                rowNew[i] = tmp;
                            }
                        }
                        i++;
                    }
                    dt.Rows.Add(rowNew);
                }
            }
            return dt;
        }

        /// <summary>
        /// Each non-empty pipe-separated piece must have at least name,type,width; the type is
        /// mapped through QgisTypeToOledb and stored as the enum's name.
        /// </summary>
        public static System.Data.DataTable DescrLayerResult2Table(string res)
        {
            DataTable dtRet = new System.Data.DataTable();
            dtRet.Columns.Add("Name");
            dtRet.Columns.Add("Type");
            dtRet.Columns.Add("Width");
            string[] p = res.Split(new char[] { '|' });
            for (int j = 0; j < p.Length; j++)
            {
                if (p[j].Length > 0)
                {
                    DataRow r = dtRet.NewRow();
                    string[] q = p[j].Split(new char[] { ',' });
                    string t = QgisTypeToOledb(q[1]).ToString();
                    r[1] = t;
                    r[0] = q[0];
                    r[2] = q[2];
                    dtRet.Rows.Add(r);
                }
            }
            return dtRet;
        }
    }
}
