namespace GIS4Mobile
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// The base of a drawing's feature table (USTNFeatureTable). It keeps the attribute field
    /// definitions and prepares the DataTable a sync reads and writes: ROWID, geom (a myGeo),
    /// G4MID, mslink and one column per field definition.
    /// </summary>
    public class G4MFeatureTable
    {
        protected SyncLog sync = null;
        protected CultureInfo usCulture = CultureInfo.InvariantCulture;
        public string ErrorMsg = "";
        private readonly List<KeyValuePair<int, DataColumn>> fieldDefs = new List<KeyValuePair<int, DataColumn>>();

        public string Name { get; set; }

        public virtual void Close()
        {
        }

        public virtual int UpdateByDatarowHandler(object dr, bool updImagefilesOnly, bool updateG4MIdOnly, int id, Action<string> msg)
        {
            return 0;
        }

        /// <summary>
        /// Adds the columns the table lacks (names compare case-insensitively, as DataTable does).
        /// The field columns follow in ordinal order. Returns the row count.
        /// </summary>
        public virtual int GetDataset(DataTable dt, Action<int> percentage, Action<string> msg)
        {
            AddColumn(dt, "ROWID", typeof(string));
            AddColumn(dt, "geom", typeof(object));
            AddColumn(dt, "G4MID", typeof(string));
            AddColumn(dt, "mslink", typeof(long));
            foreach (KeyValuePair<int, DataColumn> d in fieldDefs.OrderBy(f => f.Key))
                AddColumn(dt, d.Value.ColumnName, d.Value.DataType);
            return dt.Rows.Count;
        }

        private static void AddColumn(DataTable dt, string name, Type type)
        {
            if (!dt.Columns.Contains(name))
                dt.Columns.Add(name, type);
        }

        protected void AddFieldDef(string name, DbType type, int size, int ordinal)
        {
            Type t = typeof(string);
            if (type == DbType.Int16 || type == DbType.Int32)
                t = typeof(int);
            else if (type == DbType.Int64)
                t = typeof(long);
            else if (type == DbType.Double || type == DbType.Single || type == DbType.Decimal)
                t = typeof(double);
            else if (type == DbType.Boolean)
                t = typeof(bool);
            else if (type == DbType.Date || type == DbType.DateTime)
                t = typeof(DateTime);
            fieldDefs.Add(new KeyValuePair<int, DataColumn>(ordinal, new DataColumn(name, t)));
        }

        protected double MyParse(string s)
        {
            return ObveTia.ToolsQ.MyParse(s);
        }
    }
}
