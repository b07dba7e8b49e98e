/*
 * Every read and write goes through the Values getter, which fills the shared dictionary once from
 * the settings/setting elements of the XML file. GetValue and AddValue then work only on that
 * in-memory copy. Changes reach disk only when Save rewrites the whole file from it, so edits made
 * without a later Save are lost.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace MSGIS4Mobile
{
    static class Setup
    {
        /// <summary>
        /// The add-in's user settings: string values under case-insensitive keys, kept in
        /// ApplicationData/MSGIS4Mobile/Settings.xml. The file is read on first use and written
        /// by Save. An unset key gives "".
        /// </summary>
        public static class Settings
        {
            /// <summary>
            /// Null until Values is first read; after that it is the single copy all members share.
            /// </summary>
            private static Dictionary<string, string> values;

            private static string FileName
            {
                get
                {
                    return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MSGIS4Mobile"), "Settings.xml");
                }
            }

            private static Dictionary<string, string> Values
            {
                get
                {
                    if (values == null)
                    {
                        values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        // With no file yet, the dictionary simply stays empty.
                        if (File.Exists(FileName))
                        {
                            XmlDocument doc = new XmlDocument();
                            doc.Load(FileName);
                            // A repeated key, including one that differs only in case, keeps the
                            // value of the last element; an element without a key attribute is
                            // stored under an empty key.
                            foreach (XmlElement e in doc.SelectNodes("/settings/setting"))
                                values[e.GetAttribute("key")] = e.GetAttribute("value");
                        }
                    }
                    return values;
                }
            }

            public static string GetValue(string key)
            {
                string value;
                return Values.TryGetValue(key, out value) ? value : "";
            }

            public static void AddValue(string key, string value)
            {
                // Null is stored as "" so GetValue never returns null; nothing is written to disk
                // here.
                Values[key] = value ?? "";
            }

            public static void Save()
            {
                XmlDocument doc = new XmlDocument();
                XmlElement root = doc.CreateElement("settings");
                doc.AppendChild(root);
                // The file is rebuilt from scratch, so every key now in memory, whether loaded or
                // added, is written back.
                foreach (KeyValuePair<string, string> kv in Values)
                {
                    XmlElement e = doc.CreateElement("setting");
                    e.SetAttribute("key", kv.Key);
                    e.SetAttribute("value", kv.Value);
                    root.AppendChild(e);
                }
                // The folder is missing before the first save; CreateDirectory does nothing if it
                // already exists.
                Directory.CreateDirectory(Path.GetDirectoryName(FileName));
                doc.Save(FileName);
            }
        }
    }
}
