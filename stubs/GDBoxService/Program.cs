// GDBoxService: a stand-in for the mobile-GIS web service (wsgdbox.asmx) that the SOAP client
// MSGIS4Mobile.geodropbox.GDBox calls. It is NOT the real service, only a small console program for
// the tests and the example. It answers GDBox's 15 operations (SOAP 1.1, document/literal wrapped)
// over HTTP on 127.0.0.1 and keeps its data in files in a data folder.
//
//   mono GDBoxService.exe PORT DATADIR       (runs until it is killed)
//
// The data folder:
//   DATADIR/users.txt          one user per line, "uid;pwd" (blank lines and lines starting with # are skipped)
//   DATADIR/themes/NAME.xsd    one XML schema per theme NAME, made by whoever runs the program
//   DATADIR/features/NAME.xml  the theme's features, written by the program
// Every call checks UserID/UserPWord against users.txt. A wrong pair, an unknown theme or bad input
// is answered with a SOAP fault (HTTP 500), which the client raises as a SoapException.
// FeatureFormat, CS and the bounding box are accepted and ignored (no filtering by them).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

static class Program
{
    const string NS = "http://www.gdbox-service.example/geodropbox/wsgdbox.asmx";
    const string SoapNS = "http://schemas.xmlsoap.org/soap/envelope/";
    const string GmlNS = "http://www.opengis.net/gml";
    static readonly string[] Own = { "ID", "LAST_EDITED", "HASPICTURE" };
    static readonly string[] Ops = { "ListThemes", "DescribeTheme", "GetFeaturesSinceDate", "GetFeaturesSinceDateString",
        "GetFeaturesSinceDateStringMaxRec", "GetDeletedFeaturesSinceDate", "GetMaxTimeStampInTheme", "GetMinTimeStampInTheme",
        "GetNumberOfFeaturesInTimeSpan", "GetGUIDListInTimeSpan", "SaveOrUpdateFeature", "UpdateAttributes", "DeleteFeature",
        "GetImage", "SaveOrUpdateImage" };
    static string dataDir;

    class Fault : Exception { public Fault(string m) : base(m) { } }

    static int Main(string[] args)
    {
        int port;
        if (args.Length != 2 || !int.TryParse(args[0], out port))
        {
            Console.Error.WriteLine("usage: GDBoxService.exe PORT DATADIR");
            return 2;
        }
        dataDir = Path.GetFullPath(args[1]);
        Directory.CreateDirectory(Path.Combine(dataDir, "themes"));
        Directory.CreateDirectory(Path.Combine(dataDir, "features"));
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("GDBoxService (stand-in) listening on http://127.0.0.1:" + port + "/, data in " + dataDir);
        while (true)
        {
            var ctx = listener.GetContext();
            try { Handle(ctx); }
            catch (Exception ex) { Console.Error.WriteLine(ex); }
        }
    }

    static void Handle(HttpListenerContext ctx)
    {
        string body;
        int status = 200;
        try
        {
            if (ctx.Request.HttpMethod != "POST")
                throw new Fault("Only SOAP 1.1 POST is answered");
            var req = new XmlDocument { XmlResolver = null };
            using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                req.LoadXml(r.ReadToEnd());
            var ns = new XmlNamespaceManager(req.NameTable);
            ns.AddNamespace("soap", SoapNS);
            var op = req.SelectSingleNode("/soap:Envelope/soap:Body/*", ns) as XmlElement;
            if (op == null || op.NamespaceURI != NS)
                throw new Fault("The body holds no operation in namespace " + NS);
            string name = op.LocalName, action = (ctx.Request.Headers["SOAPAction"] ?? "").Trim().Trim('"');
            if (action != NS + "/" + name)
                throw new Fault("SOAPAction '" + action + "' does not match " + name);
            body = "<" + name + "Response xmlns=\"" + NS + "\"><" + name + "Result>" + Call(name, op)
                 + "</" + name + "Result></" + name + "Response>";
        }
        catch (Exception ex)
        {
            status = 500;
            body = "<soap:Fault><faultcode>soap:" + (ex is Fault ? "Client" : "Server") + "</faultcode><faultstring>"
                 + Esc(ex.Message) + "</faultstring><detail /></soap:Fault>";
        }
        string env = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + SoapNS
                   + "\"><soap:Body>" + body + "</soap:Body></soap:Envelope>";
        byte[] bytes = new UTF8Encoding(false).GetBytes(env);
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = "text/xml; charset=utf-8";
        ctx.Response.ContentLength64 = bytes.Length;
        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        ctx.Response.Close();
    }

    // Runs one operation and returns the content of its XResult element (already XML-escaped).
    static string Call(string op, XmlElement e)
    {
        if (!Ops.Contains(op)) throw new Fault("Unknown operation " + op);
        CheckUser(P(e, "UserID"), P(e, "UserPWord"));
        if (op == "ListThemes")
            return Esc(string.Join(";", Themes()));
        string theme = ThemeName(P(e, "Theme"));
        string path = Path.Combine(dataDir, "features", theme + ".xml");
        var doc = new XmlDocument { XmlResolver = null, PreserveWhitespace = true };
        if (File.Exists(path)) doc.Load(path);
        else doc.AppendChild(doc.CreateElement("Features"));
        var all = doc.DocumentElement.ChildNodes.OfType<XmlElement>().ToList();
        var live = all.Where(f => !f.HasAttribute("DELETED")).ToList();
        XmlElement feat;
        switch (op)
        {
            case "DescribeTheme":
                return Esc(File.ReadAllText(Path.Combine(dataDir, "themes", theme + ".xsd")));
            case "GetFeaturesSinceDate":
                return Esc(Gml(theme, live, D(P(e, "SinceDate")), 0));
            case "GetFeaturesSinceDateString":
                return Esc(Gml(theme, live, DText(P(e, "SinceDate")), 0));
            case "GetFeaturesSinceDateStringMaxRec":
                return Esc(Gml(theme, live, DText(P(e, "SinceDate")), int.Parse(P(e, "MaxRec"))));
            case "GetDeletedFeaturesSinceDate":
                {
                    // Each ID follows a ';' (";id1;id2"): frmOldWork.DeleteSync finds an ID with IndexOf(id) > 0.
                    DateTime since = D(P(e, "SinceDate"));
                    return string.Concat(all.Where(f => f.HasAttribute("DELETED") && D(f.GetAttribute("DELETED")) > since)
                                            .Select(f => ";" + f.GetAttribute("ID")));
                }
            case "GetMaxTimeStampInTheme":
                return live.Count == 0 ? Stamp(DateTime.MinValue) : Local(live.Max(f => Edited(f)));
            case "GetMinTimeStampInTheme":
                return live.Count == 0 ? Stamp(DateTime.MinValue) : Local(live.Min(f => Edited(f)));
            case "GetNumberOfFeaturesInTimeSpan":
                return InSpan(live, e).Count().ToString(CultureInfo.InvariantCulture);
            case "GetGUIDListInTimeSpan":
                return string.Join(";", InSpan(live, e).Select(f => f.GetAttribute("ID")));
            case "GetImage":
                feat = Find(all, G(P(e, "FeatureID")));
                if (feat == null) throw new Fault("Unknown feature " + P(e, "FeatureID"));
                var img = feat["Image"];
                return img == null ? "" : img.InnerText;
            case "SaveOrUpdateFeature":
                {
                    XmlElement src = Parse(P(e, "GeoFeature"), theme);
                    Guid id = G(P(e, "FeatureID"));
                    if (id == Guid.Empty) id = Guid.NewGuid();
                    feat = Find(all, id);
                    if (feat == null)
                    {
                        feat = doc.CreateElement("Feature");
                        feat.SetAttribute("ID", id.ToString());
                        feat.SetAttribute("HASPICTURE", "false");
                        feat.AppendChild(doc.CreateElement("Body"));
                        doc.DocumentElement.AppendChild(feat);
                    }
                    feat["Body"].RemoveAll();
                    Put(feat["Body"], src);
                    feat.RemoveAttribute("DELETED");
                    Touch(feat, "LAST_EDITED");
                    doc.Save(path);
                    return id.ToString();
                }
        }
        // The rest change one feature and answer false when it is unknown or deleted.
        feat = Find(live, G(P(e, "FeatureID")));
        if (feat == null) return "false";
        if (op == "UpdateAttributes")
        {
            Put(feat["Body"], Parse(P(e, "Feature"), theme));
            Touch(feat, "LAST_EDITED");
        }
        else if (op == "DeleteFeature")
            Touch(feat, "DELETED");
        else
        {
            byte[] data = Convert.FromBase64String(P(e, "Image") ?? "");
            var img = feat["Image"] ?? (XmlElement)feat.AppendChild(doc.CreateElement("Image"));
            img.InnerText = Convert.ToBase64String(data);
            feat.SetAttribute("HASPICTURE", data.Length > 0 ? "true" : "false");
            Touch(feat, "LAST_EDITED");
        }
        doc.Save(path);
        return "true";
    }

    // The shape frmOldWork.ImportParseGML reads: gml:featureMember, then an unprefixed element named
    // like the theme, holding ID, LAST_EDITED, HASPICTURE and the stored children.
    static string Gml(string theme, List<XmlElement> live, DateTime since, int max)
    {
        var list = live.Where(f => Edited(f) > since).OrderBy(f => Edited(f)).ToList();
        if (max > 0) list = list.Take(max).ToList();
        var sb = new StringBuilder("<gml:FeatureCollection xmlns:gml=\"" + GmlNS + "\">");
        foreach (var f in list)
            sb.Append("<gml:featureMember><" + theme + "><ID>" + f.GetAttribute("ID") + "</ID><LAST_EDITED>"
                      + Local(Edited(f)) + "</LAST_EDITED><HASPICTURE>" + f.GetAttribute("HASPICTURE")
                      + "</HASPICTURE>" + f["Body"].InnerXml + "</" + theme + "></gml:featureMember>");
        return sb.Append("</gml:FeatureCollection>").ToString();
    }

    static IEnumerable<XmlElement> InSpan(List<XmlElement> live, XmlElement e)
    {
        DateTime min = D(P(e, "MinTimeStamp")), max = D(P(e, "MaxTimeStamp"));
        return live.Where(f => Edited(f) >= min && Edited(f) <= max).OrderBy(f => Edited(f));
    }

    // Reads "<Theme>children</Theme>" or bare children; returns the element holding the children.
    static XmlElement Parse(string xml, string theme)
    {
        xml = Regex.Replace(xml ?? "", @"^\s*<\?xml[^>]*\?>", "");
        var d = new XmlDocument { XmlResolver = null };
        d.LoadXml("<wrap>" + xml + "</wrap>");
        var kids = d.DocumentElement.ChildNodes.OfType<XmlElement>().ToList();
        if (kids.Count == 1 && string.Equals(kids[0].LocalName, theme, StringComparison.OrdinalIgnoreCase))
            return kids[0];
        return d.DocumentElement;
    }

    // Copies src's child elements into body, each replacing a stored child of that name.
    // ID, LAST_EDITED and HASPICTURE are the service's own and are skipped.
    static void Put(XmlElement body, XmlElement src)
    {
        foreach (var c in src.ChildNodes.OfType<XmlElement>())
        {
            if (Own.Contains(c.LocalName.ToUpperInvariant())) continue;
            foreach (var old in body.ChildNodes.OfType<XmlElement>()
                                    .Where(o => string.Equals(o.LocalName, c.LocalName, StringComparison.OrdinalIgnoreCase)).ToList())
                body.RemoveChild(old);
            body.AppendChild(body.OwnerDocument.ImportNode(c, true));
        }
    }

    static void CheckUser(string uid, string pwd)
    {
        string file = Path.Combine(dataDir, "users.txt");
        var users = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        foreach (var line in users.Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
        {
            int i = line.IndexOf(';');
            if (i > 0 && line.Substring(0, i) == uid && line.Substring(i + 1) == pwd) return;
        }
        throw new Fault("Unknown user or wrong password");
    }

    static List<string> Themes()
    {
        return Directory.GetFiles(Path.Combine(dataDir, "themes"), "*.xsd")
                        .Select(f => Path.GetFileNameWithoutExtension(f))
                        .Where(n => Regex.IsMatch(n, @"^[A-Za-z_][A-Za-z0-9_.-]*$"))
                        .OrderBy(n => n, StringComparer.OrdinalIgnoreCase).ToList();
    }

    static string ThemeName(string theme)
    {
        string t = Themes().FirstOrDefault(n => string.Equals(n, theme, StringComparison.OrdinalIgnoreCase));
        if (t == null) throw new Fault("Unknown theme " + theme);
        return t;
    }

    static XmlElement Find(List<XmlElement> feats, Guid id)
    {
        return feats.FirstOrDefault(f => new Guid(f.GetAttribute("ID")) == id);
    }

    static string P(XmlElement op, string name)
    {
        var n = op.ChildNodes.OfType<XmlElement>().FirstOrDefault(c => c.LocalName == name);
        return n == null ? null : n.InnerText;
    }

    static Guid G(string s) { return string.IsNullOrEmpty(s) ? Guid.Empty : new Guid(s); }

    // xsd:dateTime in. Times are kept and compared in UTC; a time without an offset counts as local time.
    static DateTime D(string s)
    {
        if (string.IsNullOrEmpty(s)) throw new Fault("A date is missing");
        return XmlConvert.ToDateTime(s, XmlDateTimeSerializationMode.RoundtripKind).ToUniversalTime();
    }

    // A date given as text: xsd:dateTime, else the current culture's or the invariant culture's format.
    static DateTime DText(string s)
    {
        try { return D(s); }
        catch (FormatException) { }
        DateTime dt;
        const DateTimeStyles st = DateTimeStyles.AssumeLocal | DateTimeStyles.AdjustToUniversal;
        if (DateTime.TryParse(s, CultureInfo.CurrentCulture, st, out dt) || DateTime.TryParse(s, CultureInfo.InvariantCulture, st, out dt))
            return dt;
        throw new Fault("Not a date: " + s);
    }

    static DateTime Edited(XmlElement f) { return D(f.GetAttribute("LAST_EDITED")); }
    static string Stamp(DateTime dt) { return XmlConvert.ToString(dt, XmlDateTimeSerializationMode.RoundtripKind); }
    static string Local(DateTime utc) { return Stamp(utc.ToLocalTime()); } // answers carry the local offset
    static void Touch(XmlElement f, string attr) { f.SetAttribute(attr, Stamp(DateTime.UtcNow)); }
    static string Esc(string s) { return SecurityElement.Escape(s ?? ""); }
}
