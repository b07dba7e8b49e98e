/*
 * Checks the ToolsQ text, number, path, date and type helpers, then Globals.ConnectDB and its
 * catalog lookups against databases that Env prepares. Globals holds static connection state, so
 * the steps inside each connection test run in a fixed order and build on one another.
 */
using System;
using System.Data;
using System.IO;
using MSGIS4Mobile;
using ObveTia;
using Xunit;

namespace Tests
{
    public class ToolsTests
    {
        [Fact]
        public void TextAndNumberHelpers()
        {
            Assert.Equal("Bøgevæj Å", ToolsQ.DanishTxt("BÃ¸gevÃ¦j Ã…"));
            // MyParse trims spaces and accepts a comma or a dot as the decimal point, so " 1,5 "
            // and "1.5" both give 1.5. A blank string gives 0, and text that is not a number
            // throws FormatException.
            Assert.Equal(1.5, ToolsQ.MyParse(" 1,5 "));
            Assert.Equal(1.5, ToolsQ.MyParse("1.5"));
            Assert.Equal(0.0, ToolsQ.MyParse("  "));
            Assert.Throws<FormatException>(() => ToolsQ.MyParse("x"));
        }

        [Fact]
        public void PGConnectKeepsConnectionKeysAndSchema()
        {
            string schema;
            // The quotes around values are dropped, and sslmode, schemas and table are left out of
            // the result. The table's schema "geo" becomes ACTIVE_SCHEMA, followed by a trailing
            // space.
            string conn = ToolsQ.PGConnect("dbname='g4m' host=db password='pw' user=u port=5432 sslmode=disable schemas=s1 table=\"geo\".\"roads\" (geometry)", out schema);
            Assert.Equal("dbname=g4m host=db password=pw user=u port=5432 ACTIVE_SCHEMA=geo ", conn);
            Assert.Equal("geo", schema);
            // When there is no table key, the schema comes from the schemas value.
            ToolsQ.PGConnect("dbname=x schemas=s1", out schema);
            Assert.Equal("s1", schema);
        }

        [Fact]
        public void SetGDALPathSetsDataFolderThroughGdal()
        {
            string bin = ToolsQ.SetGDALPath();
            // IntPtr.Size is 4 or 8, so the call passes 32 or 64 bits.
            Assert.Equal(ToolsQ.SetGDALPathBITS(IntPtr.Size * 8), bin);
            Assert.Equal(bin + @"\gdal-data", Environment.GetEnvironmentVariable("GDAL_DATA"));
            Assert.StartsWith(bin + @";", Environment.GetEnvironmentVariable("PATH"));
        }

        [Fact]
        public void FromQTDates()
        {
            // The QDate prefix is optional. Three numbers give a date and six give a date with a
            // time, while two numbers give DateTime.MinValue.
            Assert.Equal(new DateTime(2020, 1, 31), ToolsQ.FromQT("QDate(2020,1,31)"));
            Assert.Equal(new DateTime(2020, 1, 31, 12, 5, 6), ToolsQ.FromQT("(2020,1,31,12,5,6)"));
            Assert.Equal(DateTime.MinValue, ToolsQ.FromQT("(2020,1)"));
        }

        [Fact]
        public void QgisTypesMapToOleDbTypes()
        {
            // ToString turns each result into its type name, so "int64" must come back as Integer.
            Assert.Equal("Date", ToolsQ.QgisTypeToOledb("QDateTime").ToString());
            Assert.Equal("Double", ToolsQ.QgisTypeToOledb("double").ToString());
            Assert.Equal("Integer", ToolsQ.QgisTypeToOledb("int64").ToString());
            Assert.Equal("Boolean", ToolsQ.QgisTypeToOledb("bool").ToString());
            Assert.Equal("Char", ToolsQ.QgisTypeToOledb("QString").ToString());
        }

        [Fact]
        public void Result2TableReadsRowsAndFiles()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("name");
            dt.Columns.Add("d", typeof(DateTime));
            dt.Columns.Add("wkt");
            dt.Columns.Add("extra");
            string file = Path.Combine(Env.Dir, "result.txt");
            // The "@" prefix makes Result2Table read rows from this Latin-1 file. The line without
            // a pipe is skipped, which leaves 2 rows. In the second row NULL becomes "" and the
            // unreadable date becomes MinValue. The wkt text is upper-cased, and the column with
            // no field stays DBNull.
            File.WriteAllText(file, "Bøg|(2020,1,31)|point(1 2)\nno pipe here\nNULL|x|line", System.Text.Encoding.GetEncoding("ISO-8859-1"));
            ToolsQ.Result2Table(dt, "@" + file);
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("Bøg", dt.Rows[0]["name"]);
            Assert.Equal(new DateTime(2020, 1, 31), dt.Rows[0]["d"]);
            Assert.Equal("POINT(1 2)", dt.Rows[0]["wkt"]);
            Assert.Equal(DBNull.Value, dt.Rows[0]["extra"]);
            Assert.Equal("", dt.Rows[1]["name"]);
            Assert.Equal(DateTime.MinValue, dt.Rows[1]["d"]);
        }

        [Fact]
        public void DescrLayerResult2TableParsesEntries()
        {
            // Entries are separated by "||" and each one holds name, type and size. The type goes
            // through the same mapping as QgisTypeToOledb.
            DataTable dt = ToolsQ.DescrLayerResult2Table("name,QString,40||height,double,8|");
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal(new object[] { "name", "Char", "40" }, dt.Rows[0].ItemArray);
            Assert.Equal(new object[] { "height", "Double", "8" }, dt.Rows[1].ItemArray);
        }

        [Fact]
        public void ConnectDBWithDataSourceNameAndCatalog()
        {
            Env.NewDrawing("connect");
            // The catalog row is inserted before connecting. GetTableNum matches names regardless
            // of case, and an unknown number or name gives "" or 0.
            Env.Sql("insert into mscatalog (tablename, entitynum) values ('tt_Roads', 901)");
            Assert.True(Globals.ConnectDB());
            Assert.Equal("DSN=G4M", Globals.strDB);
            Assert.Equal("tt_Roads", Globals.GetTableName(901));
            Assert.Equal(901, Globals.GetTableNum("TT_ROADS"));
            Assert.Equal("", Globals.GetTableName(902));
            Assert.Equal(0, Globals.GetTableNum("none"));
        }

        [Fact]
        public void ConnectDBWithDataLinkFile()
        {
            Env.NewDrawing("connectudl");
            // A data link file path comes back prefixed with "File Name=".
            Globals.strDB = Env.Udl;
            Assert.True(Globals.ConnectDB());
            Assert.Equal("File Name=" + Env.Udl, Globals.strDB);
            Assert.NotNull(Globals.mscatalog);
        }

        [Fact]
        public void ConnectDBFailures()
        {
            Env.NewDrawing("connectbad");
            // An empty or unknown DSN fails and leaves objDB null.
            Globals.strDB = "";
            Assert.False(Globals.ConnectDB());
            Globals.strDB = "NOSUCHDSN";
            Assert.False(Globals.ConnectDB());
            Assert.Null(Globals.objDB);
            Assert.Equal("", Globals.GetTableName(1));
            // Connected, but no catalog table: the next lookup tries again and finds nothing.
            Globals.strDB = "DSN=G4M;Database=information_schema";
            Assert.False(Globals.ConnectDB());
            Assert.Equal("", Globals.GetTableName(1));
            // A bare DSN name also fails when objUstn is null.
            Globals.strDB = "G4M";
            Globals.objUstn = null;
            Assert.False(Globals.ConnectDB());
            Assert.Null(Globals.objDB);
        }
    }
}
