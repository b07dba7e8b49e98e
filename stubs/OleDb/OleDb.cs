// Replacement for System.Data.OleDb, compiled into MSGIS4Mobile.dll (it shadows System.Data's
// types, warning CS0436 is suppressed). Mono's own OleDb throws "OleDb is not implemented", so the
// members the add-in calls hand on to System.Data.Odbc (unixODBC + MariaDB's ODBC driver).
// Connection strings: "DSN=name" goes to ODBC as it is; "File Name=x.udl" reads the data-link
// file and uses its Data Source as the DSN (User ID/Password, if any, as UID/PWD).
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.IO;

namespace System.Data.OleDb
{
    public enum OleDbType { SmallInt = 2, Integer = 3, Double = 5, Date = 7, Boolean = 11, IUnknown = 13, TinyInt = 16, BigInt = 20, Char = 129, Numeric = 131, DBDate = 133, DBTimeStamp = 135 }

    public static class OleDbSchemaGuid
    {
        public static readonly Guid Columns = new Guid("c8b52214-5cf3-11ce-ade5-00aa0044773d");
    }

    public sealed class OleDbConnection : IDisposable
    {
        internal readonly OdbcConnection Inner = new OdbcConnection();
        string cs;

        public OleDbConnection(string connectionString) { ConnectionString = connectionString; }

        public string ConnectionString
        {
            get { return cs; }
            // OPTION=2: an UPDATE counts the rows it matched, as OLE DB providers do; MariaDB counts
            // only changed rows, which a command builder's Update takes as a concurrency violation.
            set { cs = value; Inner.ConnectionString = ToOdbc(value).TrimEnd(';') + ";OPTION=2"; }
        }

        public ConnectionState State { get { return Inner.State; } }

        // A backslash in a string literal is a plain character, as in Jet and SQL Server.
        public void Open()
        {
            Inner.Open();
            using (var c = new OdbcCommand("set sql_mode=concat(@@sql_mode, ',NO_BACKSLASH_ESCAPES')", Inner)) c.ExecuteNonQuery();
        }
        public void Close() { Inner.Close(); }
        public void Dispose() { Inner.Dispose(); }
        public OleDbCommand CreateCommand() { return new OleDbCommand(null, this); }

        // "File Name=x.udl" -> the UDL's init string; its Data Source becomes the DSN.
        static string ToOdbc(string s)
        {
            var b = new DbConnectionStringBuilder { ConnectionString = s ?? "" };
            object v;
            if (b.TryGetValue("File Name", out v))
            {
                string init = "";
                foreach (string line in File.ReadAllLines((string)v)) // detects the UTF-16 BOM
                    if (line.Trim() != "" && !line.StartsWith(";") && !line.StartsWith("["))
                        init = line.Trim();
                b.ConnectionString = init;
            }
            if (!b.TryGetValue("Data Source", out v)) return s;
            string odbc = "DSN=" + v;
            if (b.TryGetValue("User ID", out v)) odbc += ";UID=" + v;
            if (b.TryGetValue("Password", out v)) odbc += ";PWD=" + v;
            return odbc;
        }

        static readonly Dictionary<string, int> OleTypes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            {"int",3},{"integer",3},{"smallint",2},{"mediumint",3},{"tinyint",16},{"bigint",20},
            {"float",4},{"double",5},{"real",5},{"decimal",131},{"numeric",131},
            {"date",133},{"time",134},{"datetime",135},{"timestamp",135},{"bit",11},
            {"binary",128},{"varbinary",128},{"blob",128},{"tinyblob",128},{"mediumblob",128},{"longblob",128},
        };

        // Columns only, restrictions {catalog, schema, table, column}; read from information_schema
        // (Mono's OdbcConnection.GetSchema fails). DATA_TYPE holds OLE DB type numbers; text is 130.
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            if (schema != OleDbSchemaGuid.Columns) throw new NotSupportedException("OleDb schema " + schema);
            var t = new DataTable("Columns");
            t.Columns.Add("TABLE_NAME", typeof(string));
            t.Columns.Add("COLUMN_NAME", typeof(string));
            t.Columns.Add("ORDINAL_POSITION", typeof(long));
            t.Columns.Add("DATA_TYPE", typeof(int));
            t.Columns.Add("CHARACTER_MAXIMUM_LENGTH", typeof(long));
            string sql = "select table_name, column_name, ordinal_position, data_type, column_type, character_maximum_length"
                + " from information_schema.columns where table_schema = database()";
            using (var cmd = new OdbcCommand("", Inner))
            {
                string[] names = { "table_name", "column_name" };
                for (int i = 2; i < 4; i++)
                    if (restrictions != null && restrictions.Length > i && restrictions[i] != null)
                    {
                        sql += " and " + names[i - 2] + " = ?";
                        cmd.Parameters.AddWithValue("@p" + i, restrictions[i].ToString());
                    }
                cmd.CommandText = sql + " order by table_name, ordinal_position";
                using (var r = cmd.ExecuteReader())
                    while (r.Read())
                    {
                        int type;
                        if (r[4].ToString().ToLower().StartsWith("tinyint(1)")) type = 11;
                        else if (!OleTypes.TryGetValue(r[3].ToString(), out type)) type = 130;
                        object len = r.IsDBNull(5) ? (object)DBNull.Value
                            : Math.Min(Convert.ToInt64(r.GetValue(5)), int.MaxValue);
                        t.Rows.Add(r[0].ToString(), r[1].ToString(), Convert.ToInt64(r.GetValue(2)), type, len);
                    }
            }
            return t;
        }
    }

    public sealed class OleDbCommand : IDisposable
    {
        internal readonly OdbcCommand Inner;

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            Inner = new OdbcCommand(Jet(cmdText), connection == null ? null : connection.Inner);
        }

        // Jet's date literal #yyyy-MM-dd HH:mm:ss# (where MariaDB reads # as a comment) becomes '...'.
        static string Jet(string sql)
        {
            return sql == null ? null : Text.RegularExpressions.Regex.Replace(sql, @"#(\d{4}-\d\d-\d\d( \d\d:\d\d:\d\d)?)#", "'$1'");
        }

        public string CommandText { get { return Inner.CommandText; } set { Inner.CommandText = Jet(value); } }
        public OdbcParameterCollection Parameters { get { return Inner.Parameters; } }
        public OleDbDataReader ExecuteReader() { return new OleDbDataReader(Inner.ExecuteReader()); }
        public int ExecuteNonQuery() { return Inner.ExecuteNonQuery(); }
        public void Dispose() { Inner.Dispose(); }
    }

    public sealed class OleDbDataReader : IDisposable
    {
        readonly OdbcDataReader r;
        internal OleDbDataReader(OdbcDataReader reader) { r = reader; }

        public bool Read() { return r.Read(); }
        public bool HasRows { get { return r.HasRows; } }
        public int FieldCount { get { return r.FieldCount; } }
        public object this[int i] { get { return r[i]; } }
        public object this[string name] { get { return r[name]; } }
        public string GetName(int i) { return r.GetName(i); }
        public object GetValue(int i) { return r.GetValue(i); }
        public bool IsDBNull(int i) { return r.IsDBNull(i); }
        public void Close() { r.Close(); }
        public void Dispose() { r.Dispose(); }
    }

    public sealed class OleDbDataAdapter : IDisposable
    {
        internal readonly OdbcDataAdapter Inner = new OdbcDataAdapter();
        OleDbCommand select;

        public OleDbCommand SelectCommand
        {
            get { return select; }
            set { select = value; Inner.SelectCommand = value == null ? null : value.Inner; }
        }

        public int Fill(DataSet dataSet) { return Inner.Fill(dataSet); }
        public DataTable[] FillSchema(DataSet dataSet, SchemaType schemaType)
        {
            DataTable[] tables = Inner.FillSchema(dataSet, schemaType);
            // MariaDB's Unicode driver reports text sizes in octets (4 per character, utf8mb4),
            // which Mono takes as MaxLength; callers compare it with string lengths.
            foreach (DataTable t in tables)
                foreach (DataColumn c in t.Columns)
                    if (c.DataType == typeof(string) && c.MaxLength > 0) c.MaxLength /= 4;
            return tables;
        }
        public int Update(DataTable dataTable) { return Inner.Update(dataTable); }
        public void Dispose() { Inner.Dispose(); }
    }

    // Generates the adapter's INSERT/UPDATE/DELETE (the table needs a primary key).
    public sealed class OleDbCommandBuilder
    {
        // The ODBC builder hooks the adapter's RowUpdating event, which keeps it alive.
        public OleDbCommandBuilder(OleDbDataAdapter adapter) { new OdbcCommandBuilder(adapter.Inner); }
    }
}
