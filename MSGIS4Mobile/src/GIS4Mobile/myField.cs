namespace GIS4Mobile
{
    using System.Data;

    /// <summary>
    /// One attribute field of a theme. g4mType is the theme's XML-schema type name ("string",
    /// "integer", "boolean", "dateTime", "double"); the constructor derives it from the DbType.
    /// </summary>
    public class myField
    {
        public string GisName;
        public DbType Typ;
        public int GisSize;
        public string g4mType;

        public myField(string name, DbType type, int size)
        {
            GisName = name;
            Typ = type;
            GisSize = size;
            switch (type)
            {
                case DbType.Int16:
                case DbType.Int32:
                case DbType.Int64:
                    g4mType = "integer";
                    break;
                case DbType.Boolean:
                    g4mType = "boolean";
                    break;
                case DbType.Date:
                case DbType.DateTime:
                    g4mType = "dateTime";
                    break;
                case DbType.Single:
                case DbType.Double:
                case DbType.Decimal:
                    g4mType = "double";
                    break;
                default:
                    g4mType = "string";
                    break;
            }
        }
    }
}
