namespace GIS4Mobile
{
    using System;

    /// <summary>
    /// One sync definition: a server theme and the drawing feature it is synchronised with.
    /// G4Mctrl keeps a list of these in the sync file with XmlSerializer, so every member is a
    /// public field and the strings start as "" rather than null.
    /// </summary>
    public class SyncLog
    {
        public string Theme = "";
        public string Layer = "";
        public string Feature = "";
        public string datasource = "";
        public string ustnCode = "";
        public string ustnDB = "";
        public string ustnCSF = "";
        public string ustnCell = "";
        public DateTime LastImport = DateTime.MinValue;
        public DateTime LastExport = DateTime.MinValue;
    }
}
