using System;
using System.Configuration;
using System.Data.Odbc;
using System.IO;
using MSGIS4Mobile;

namespace Tests
{
    /// <summary>
    /// What the tests share: the run's folder (check.sh sets G4M_TESTDIR), a stand-in drawing
    /// attached as the host does it, and plain SQL on the database for setting up and checking.
    /// </summary>
    public static class Env
    {
        /// <summary>
        /// Under Mono, settings in a test AppDomain are read from the runner's config, not
        /// Tests.dll.config, so the GDBox address from Tests.dll.config is put in place here.
        /// </summary>
        static Env()
        {
            var section = (ClientSettingsSection)ConfigurationManager.GetSection("applicationSettings/MSGIS4Mobile.Properties.Settings");
            Type t = typeof(Globals).Assembly.GetType("MSGIS4Mobile.Properties.Settings");
            object settings = t.GetProperty("Default").GetValue(null);
            settings.GetType().GetProperty("Item", new[] { typeof(string) }).SetValue(settings,
                section.Settings.Get("MSGIS4Mobile_geodropbox_GDBox").Value.ValueXml.InnerText, new object[] { "MSGIS4Mobile_geodropbox_GDBox" });
        }

        /// <summary>Runs the static constructor.</summary>
        public static void Init()
        {
        }

        public static string Dir
        {
            get { return Environment.GetEnvironmentVariable("G4M_TESTDIR") ?? Path.GetTempPath(); }
        }

        public static string Udl
        {
            get { return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../MSGIS4Mobile/db/G4M.udl")); }
        }

        /// <summary>A new empty drawing attached through clsG4M.SetAppl, with a fresh database state.</summary>
        public static MicroStationDGN.Application NewDrawing(string name)
        {
            string path = Path.Combine(Dir, name, name + ".dgn");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.Delete(path);
            MicroStationDGN.Application app = new MicroStationDGN.Application(path);
            new clsG4M().SetAppl(app);
            Globals.objDB = null;
            Globals.mscatalog = null;
            Globals.strDB = "G4M";
            return app;
        }

        /// <summary>
        /// Sets (when value is given) and reads one of the add-in's user settings; Setup.Settings
        /// is internal to MSGIS4Mobile.
        /// </summary>
        public static string Setting(string key, string value = null)
        {
            Type t = typeof(clsG4M).Assembly.GetType("MSGIS4Mobile.Setup+Settings");
            if (value != null) t.GetMethod("AddValue").Invoke(null, new object[] { key, value });
            return (string)t.GetMethod("GetValue").Invoke(null, new object[] { key });
        }

        public static int Sql(string sql, params object[] args)
        {
            return (int)Run(sql, args, cmd => cmd.ExecuteNonQuery());
        }

        public static object Scalar(string sql, params object[] args)
        {
            return Run(sql, args, cmd => cmd.ExecuteScalar());
        }

        static object Run(string sql, object[] args, Func<OdbcCommand, object> exec)
        {
            using (OdbcConnection c = new OdbcConnection("DSN=G4M"))
            using (OdbcCommand cmd = new OdbcCommand(sql, c))
            {
                c.Open();
                foreach (object a in args) cmd.Parameters.AddWithValue("@p", a);
                return exec(cmd);
            }
        }
    }
}
