/*
 * Keeps a per-table XML record that links element IDs to GUIDs, check values, dates and mslink
 * values, and stores it as a file in a work folder. Init must run first: it names the file after
 * the table, then either loads that file and checks its warehouse name or builds a new in-memory
 * document with a data/feature header. The ID- and GUID-based getters and setters find e entries
 * under data/feature through XPath queries whose values are quoted by XPathLiteral, and the
 * setters create missing entries and child elements as needed. Nothing reaches disk until Save
 * writes the whole document back to the path Init chose.
 */
namespace GIS4Mobile
{
    using System;
    using System.Data;
    using System.IO;
    using System.Xml;
    using System.Windows.Forms;

    internal class clsShaddow
    {
        /// <summary>
        /// The whole shadow document held in memory; every read and write goes through it, and Save
        /// writes it out as one piece.
        /// </summary>
        private XmlDocument xShaddow = new XmlDocument();
        /// <summary>
        /// Table name after Init has replaced quotes and dots with underscores and removed slashes;
        /// used in the file name and as the DataSet table name in GetKeys.
        /// </summary>
        private string strTablename = "";
        /// <summary>
        /// Stays empty until Init runs, and Save does nothing while it is empty.
        /// </summary>
        private string strPath = "";

        /// <summary>
        /// Turns any text into an XPath string literal, because XPath 1.0 has no escape character:
        /// text without an apostrophe goes in single quotes, text with an apostrophe but no double
        /// quote goes in double quotes, and text with both is split into a concat call. For
        /// example, a'b"c becomes concat('a',"'",'b"c').
        /// </summary>
        private static string XPathLiteral(string value)
        {
            if (value.IndexOf('\'') < 0)
            {
                return "'" + value + "'";
            }
            if (value.IndexOf('"') < 0)
            {
                return "\"" + value + "\"";
            }
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        public bool Init(string strWorkFolder, string strTable, string strWarehouseName, string strLocation, string strInfo)
        {
            XmlNode node = null;
            XmlNode node2;
            // The cleaned name is used only for the file name; the new document's name element
            // keeps the raw strTable.
            strTablename = strTable.Replace("'", "_").Replace(".", "_").Replace('"', '_').Replace("/", "");             // Remove dots from filename
            // The folder is created here so that the later Save to strPath can succeed.
            if (!Directory.Exists(strWorkFolder))
            {
                Directory.CreateDirectory(strWorkFolder);
            }
            strPath = strWorkFolder + @"\" + "ustn_" + strTablename + "_shdw.xml";
            if (File.Exists(strPath))
            {
                xShaddow.Load(strPath);
                XmlNode n1 = xShaddow.SelectSingleNode("//warehouseName");
                if ((n1 != null) && (n1.InnerText.ToLower().Trim() != strWarehouseName.ToLower().Trim()))
                {
                    MessageBox.Show("Filename doesnt match: '" + n1.InnerText + "'");
                    return false;
                }
            }
            else
            {
                xShaddow.AppendChild(xShaddow.CreateProcessingInstruction("xml", "version='1.0' encoding='utf-8'"));
                node = xShaddow.AppendChild(xShaddow.CreateElement("data"));
                XmlNode node3 = node.AppendChild(node.OwnerDocument.CreateElement("feature"));
                node2 = node3.AppendChild(node3.OwnerDocument.CreateElement("name"));
                node2.InnerText = strTable;
                node2 = node3.AppendChild(node3.OwnerDocument.CreateElement("warehouseName"));
                node2.InnerText = strWarehouseName;
                node2 = node3.AppendChild(node3.OwnerDocument.CreateElement("warehouseLocation"));
                node2.InnerText = strLocation;
                node2 = node3.AppendChild(node3.OwnerDocument.CreateElement("info"));
                node2.InnerText = strInfo;
            }
            return true;
        }

        /// <summary>
        /// Counts the e entries, one per element record; any exception from the query gives 0.
        /// </summary>
        public int GetCount()
        {
            try
            {
                return xShaddow.SelectNodes("/data/feature/e").Count;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Records an attribute name once under the first feature element, and a name that is
        /// already present is ignored; when no feature exists, as before Init, nothing is added.
        /// </summary>
        public void AddAttrib(string strName)
        {
            XmlNode node = null;
            XmlNode node2 = null;
            node = xShaddow.SelectSingleNode("//feature");
            if (node != null)
            {
                node2 = node.SelectSingleNode("attrib[.=" + XPathLiteral(strName) + "]");
                if (node2 == null)
                {
                    node2 = node.AppendChild(node.OwnerDocument.CreateElement("attrib"));
                    node2.InnerText = strName;
                }
            }
        }

        /// <summary>
        /// An unknown GUID yields an empty ID, which GetChk then looks up like any other ID.
        /// </summary>
        public string GetChkByGuid(string guid)
        {
            string strKey = GetIDbyGUID(guid);
            return GetChk(strKey);
        }
        /// <summary>
        /// Returns an empty string when either the entry or its chk child is missing.
        /// </summary>
        public string GetChk(string ID)
        {
            XmlNode node = null;
            XmlNode node2 = null;
            node = GetIDNode(ID, false);
            if (node != null)
            {
                node2 = node.SelectSingleNode("chk");
                if (node2 != null)
                {
                    return node2.InnerText;
                }
            }
            return "";
        }
        /// <summary>
        /// Reads back the text that SetDate or SetGDBProp wrote with DateTime.ToString, so the
        /// parse depends on the current culture matching the culture used when writing; a missing
        /// entry or dt gives DateTime.MinValue.
        /// </summary>
        public DateTime GetDate(string ID)
        {
            XmlNode node = null;
            XmlNode node2 = null;
            node = GetIDNode(ID, false);
            if (node != null)
            {
                node2 = node.SelectSingleNode("dt");
                if (node2 != null)
                {
                    return DateTime.Parse(node2.InnerText);
                }
            }
            return DateTime.MinValue;
        }
        /// <summary>
        /// Finds the first entry whose guid matches and returns its id text, or an empty string
        /// when there is none.
        /// </summary>
        public string GetIDbyGUID(string GUID)
        {
            XmlNode node = null;
            XmlNode node2 = null;
            node = xShaddow.SelectSingleNode("/data/feature/e/guid[.=" + XPathLiteral(GUID) + "]");
            if (node != null)
            {
                node = node.ParentNode;
                node2 = node.SelectSingleNode("id");
                if (node2 != null)
                {
                    return node2.InnerText;
                }
            }
            return "";
        }
        public string GetGUID(string EleID)
        {
            XmlNode node = null;
            XmlNode node2 = null;
            node = GetIDNode(EleID, false);
            if (node != null)
            {
                node2 = node.SelectSingleNode("guid");
                if (node2 != null)
                {
                    return node2.InnerText;
                }
            }
            return "";
        }
        /// <summary>
        /// Returns the e entry whose id matches, or null. When the exact ID is not found, it
        /// searches again with every msl: and id: removed from the ID and, if that matches,
        /// rewrites the stored id to the full ID, even when create is false. For example, a stored
        /// 123 looked up as msl:123 becomes msl:123, so the next lookup matches exactly. With
        /// create, a new e holding only an id is appended under the first data/feature, adding
        /// feature when it is missing; with no data root it returns null.
        /// </summary>
        private XmlNode GetIDNode(string ID, bool create)
        {
            XmlNode node = null;
            node = xShaddow.SelectSingleNode("/data/feature/e/id[.=" + XPathLiteral(ID) + "]");
            if (node == null)
            {
                node = xShaddow.SelectSingleNode("/data/feature/e/id[.=" + XPathLiteral(ID.Replace("msl:", "").Replace("id:", "")) + "]");
                if (node != null)
                {
                    node.InnerText = ID;
                }
            }
            if (node == null)
            {
                if (create)
                {
                    node = xShaddow.SelectSingleNode("/data/feature");
                    if (node == null)
                    {
                        node = xShaddow.SelectSingleNode("/data");
                        if (node != null)
                        {
                            node = node.AppendChild(node.OwnerDocument.CreateElement("feature"));
                        }
                    }
                    if (node != null)
                    {
                        node = node.AppendChild(node.OwnerDocument.CreateElement("e"));
                    }
                    if (node != null)
                    {
                        node = node.AppendChild(node.OwnerDocument.CreateElement("id"));
                    }
                    if (node != null)
                    {
                        node.InnerText = ID;
                    }
                }
            }
            // Both queries and the create path end on the id element, so stepping to the parent
            // gives the e entry that callers read and write.
            if (node != null)
            {
                node = node.ParentNode;
            }
            return node;
        }

        /// <summary>
        /// Works like GetIDNode but matches on the guid child and has no prefix fallback.
        /// </summary>
        private XmlNode GetGuidNode(string guid, bool create)
        {
            XmlNode node = null;
            node = xShaddow.SelectSingleNode("/data/feature/e/guid[.=" + XPathLiteral(guid) + "]");
            if (node == null)
            {
                if (create)
                {
                    node = xShaddow.SelectSingleNode("/data/feature");
                    if (node == null)
                    {
                        node = xShaddow.SelectSingleNode("/data");
                        if (node != null)
                        {
                            node = node.AppendChild(node.OwnerDocument.CreateElement("feature"));
                        }
                    }
                    if (node != null)
                    {
                        node = node.AppendChild(node.OwnerDocument.CreateElement("e"));
                    }
                    if (node != null)
                    {
                        node = node.AppendChild(node.OwnerDocument.CreateElement("guid"));
                    }
                    if (node != null)
                    {
                        node.InnerText = guid;
                    }
                }
            }
            if (node != null)
            {
                node = node.ParentNode;
            }
            return node;
        }
        /// <summary>
        /// Finds or creates the entry for ID and overwrites its chk, guid and dt children, adding
        /// any that are missing; dt is stored as culture-dependent text. It always returns 0.
        /// </summary>
        public long SetGDBProp(string ID, string guid, string chk, System.DateTime dt)
        {
            XmlNode node = null;
            XmlNode node2 = null;
            node = GetIDNode(ID, true);
            if (node != null)
            {                
                node2 = node.SelectSingleNode("chk");
                if (node2 == null)
                {
                    node2 = node.AppendChild(node.OwnerDocument.CreateElement("chk"));
                }
                if (node2 != null)
                {
                    node2.InnerText = chk.ToString();
                }
                node2 = node.SelectSingleNode("guid");
                if (node2 == null)
                {
                    node2 = node.AppendChild(node.OwnerDocument.CreateElement("guid"));
                }
                if (node2 != null)
                {
                    node2.InnerText = guid.ToString();
                }       
                node2 = node.SelectSingleNode("dt");
                if (node2 == null)
                {
                    node2 = node.AppendChild(node.OwnerDocument.CreateElement("dt"));
                }
                if (node2 != null)
                {
                    node2.InnerText = dt.ToString();
                }
            }
            return 0;
        }

        /// <summary>
        /// Stores the import time as the import attribute of the timestamps node, which is
        /// added under the root when the document has none.
        /// </summary>
        public long SetLastImport(System.DateTime dt)
        {
            XmlNode node = null;
            node = xShaddow.SelectSingleNode("//timestamps");
            if (node == null)
            {
                node = xShaddow.DocumentElement.AppendChild(xShaddow.CreateElement("timestamps"));
            }
            if (node != null)
            {
                // XmlAttributeCollection.Append replaces an existing attribute of the same name,
                // so repeated calls keep a single import value. There must be a document root,
                // which exists only after Init.
                XmlAttribute attr = node.Attributes.Append(node.OwnerDocument.CreateAttribute("import"));
                attr.Value = dt.ToString();
            }
            return 0;
        }

        /// <summary>
        /// Parses with the current culture like GetDate, and returns DateTime.MinValue when there
        /// is no timestamps node or import attribute.
        /// </summary>
        public DateTime GetLastImport()
        {
            DateTime dt = DateTime.MinValue;
            XmlNode node = xShaddow.SelectSingleNode("//timestamps");
            if (node != null)
            {
                XmlAttribute attr = (XmlAttribute)node.Attributes.GetNamedItem("import");
                if (attr != null)
                {
                    return DateTime.Parse(attr.Value);
                }
            }
            return dt;
        }
        public long SetChk(string ID, string chk)
        {
            XmlNode node = null;
            XmlNode node2 = null;
            node = GetIDNode(ID, true);
            if (node != null)
            {                
                node2 = node.SelectSingleNode("chk");
                if (node2 == null)
                {
                    node2 = node.AppendChild(node.OwnerDocument.CreateElement("chk"));
                }
                if (node2 != null)
                {
                    node2.InnerText = chk.ToString();
                }
            }
            return 0;
        }
        /// <summary>
        /// When some entry already has this GUID, its id is overwritten with ElmID, so the GUID
        /// moves to that ID. Otherwise the entry for ElmID is found or created and given the GUID.
        /// If another entry already held ElmID, two entries then share it, and lookups by ID return
        /// the first one in document order.
        /// </summary>
        public long SetGUID(string ElmID, string guid)
        {
            XmlNode node = null;
            XmlNode node2 = null;
            node = GetGuidNode(guid, false);
            if (node != null)
            {
                node2 = node.SelectSingleNode("id");
                if (node2 != null)
                {
                    node2.InnerText = ElmID.ToString();
                }
            }
            else
            {
                node = GetIDNode(ElmID, true);
                if (node != null)
                {
                    node2 = node.SelectSingleNode("guid");
                    if (node2 == null)
                    {
                        node2 = node.AppendChild(node.OwnerDocument.CreateElement("guid"));
                    }
                    if (node2 != null)
                    {
                        node2.InnerText = guid;
                    }
                }
            }
            return 0;
        }
        
        /// <summary>
        /// Same find-or-create pattern as SetChk, storing dt as culture-dependent text.
        /// </summary>
        public long SetDate(string ElmID, System.DateTime dt)
        {
            XmlNode node = null;
            XmlNode node2 = null;
            node = GetIDNode(ElmID, true);
            if (node != null)
            {
                node2 = node.SelectSingleNode("dt");
                if (node2 == null)
                {
                    node2 = node.AppendChild(node.OwnerDocument.CreateElement("dt"));
                }
                if (node2 != null)
                {
                    node2.InnerText = dt.ToString();
                }
            }
            return 0;
        }
        public long SetMSLink(string ElmID, string mslink)
        {
            XmlNode node = null;
            XmlNode node2 = null;
            node = GetIDNode(ElmID, true);
            if (node != null)
            {
                node2 = node.SelectSingleNode("mslink");
                if (node2 == null)
                {
                    node2 = node.AppendChild(node.OwnerDocument.CreateElement("mslink"));
                }
                if (node2 != null)
                {
                    node2.InnerText = mslink;
                }
            }
            return 0;
        }
        /// <summary>
        /// Removes the whole e entry with all its children; the lookup uses the same prefix
        /// fallback as the getters, and an unknown ID does nothing.
        /// </summary>
        public void RemoveItem(string ID)
        {
            XmlNode node = GetIDNode(ID, false);
            if (node != null)
            {
                node.ParentNode.RemoveChild(node);
            }
        }
        /// <summary>
        /// Builds one DataSet table named after the cleaned table name, with one row per id element
        /// in document order. The guid column stays DBNull for entries that have no guid.
        /// </summary>
        public System.Data.DataSet GetKeys()
        {
            XmlNodeList nodes = null;
            XmlNode node = null;
            DataSet dsRet = new DataSet();
            dsRet.Tables.Add(strTablename);
            dsRet.Tables[0].Columns.Add("key");
            dsRet.Tables[0].Columns.Add("guid");

            nodes = xShaddow.SelectNodes("//id");
            DataRow rNew;
            foreach (XmlNode n in nodes)
            {
                rNew = dsRet.Tables[0].NewRow();
                rNew[0] = n.InnerText;
                node = n.ParentNode.SelectSingleNode("guid");
                if (node != null)
                {
                    rNew[1] = node.InnerText;
                }
                dsRet.Tables[0].Rows.Add(rNew);
            }
            return dsRet;
        }
        
        /// <summary>
        /// When Init has not set a path, nothing is saved. A lastExport above DateTime.MinValue is
        /// written to the lastexport element, which requires data/feature to exist.
        /// DateTime.MinValue leaves any stored value unchanged. A document that Init built new is
        /// first written to disk here.
        /// </summary>
        public void Save(System.DateTime lastExport)
        {
            if (strPath != "")
            {
                XmlNode node = null;
                XmlNode node2 = null;
                node = xShaddow.SelectSingleNode("/data/feature");
                if (lastExport > System.DateTime.MinValue)
                {
                    node2 = node.SelectSingleNode("lastexport");
                    if (node2 == null)
                    {
                        node2 = node.AppendChild(node.OwnerDocument.CreateElement("lastexport"));
                    }
                    if (node2 != null)
                    {
                        node2.InnerText = lastExport.ToString();
                    }
                }
                
                xShaddow.Save(strPath);
            }
        }
    }
}
