/*
 * Holds a geometry in memory and converts it between WKT, GML and a list of parts of [x, y] pairs.
 * util.GML2Geo parses text by passing it to FromWkt or FromGml, which build a myGeo part by part
 * with AddPart; the myGeo then answers vertex queries and writes itself back as WKT or GML. The
 * GML writer and reader both put latitude first, so a geometry written by gml() reads back with
 * the same x and y.
 */
namespace GIS4Mobile
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// One geometry: a point, a line string, or a polygon whose parts are its rings (the first is
    /// the outer ring). Coordinates are x=longitude (or easting), y=latitude (or northing).
    /// Parts and vertices are numbered from 1; part 0 means all points of all parts.
    /// </summary>
    public class myGeo
    {
        private const string GmlNs = "http://www.opengis.net/gml";
        private readonly string geoType;
        /// <summary>
        /// Each inner list is one part; each array holds x at index 0 and y at index 1, and the
        /// parsers here always store exactly two values.
        /// </summary>
        private readonly List<List<double[]>> parts = new List<List<double[]>>();

        public myGeo(string type)
        {
            // Upper case, so the comparisons in wkt and gml match whatever case the parser saw.
            geoType = type.ToUpperInvariant();
        }

        internal void AddPart(List<double[]> points)
        {
            parts.Add(points);
        }

        private List<double[]> Points(int part)
        {
            if (part == 0)
            {
                List<double[]> all = new List<double[]>();
                foreach (List<double[]> p in parts)
                    all.AddRange(p);
                return all;
            }
            // A part out of range gives an empty list, e.g. part 3 of a two-ring polygon, so
            // GetPointCount returns 0 and GetVertex returns false.
            return (part > 0 && part <= parts.Count) ? parts[part - 1] : new List<double[]>();
        }

        public int GetPointCount(int part)
        {
            return Points(part).Count;
        }

        public bool GetVertex(int part, int index, ref double x, ref double y)
        {
            List<double[]> pts = Points(part);
            // With part 0 the index runs across all parts: for rings of 4 and 5 points, index 6 is
            // the second point of the second ring.
            if (index < 1 || index > pts.Count)
                return false;
            x = pts[index - 1][0];
            y = pts[index - 1][1];
            return true;
        }

        /// <summary>
        /// The geometry as WKT, e.g. "POINT(12.5 55.25)" or "POLYGON((0 0,1 0,1 1,0 0),(...))".
        /// n is not used; it is kept for the callers' signature.
        /// </summary>
        public string wkt(int n)
        {
            StringBuilder sb = new StringBuilder(geoType);
            // Only a polygon gets the outer parentheses that enclose its rings.
            sb.Append(geoType == "POLYGON" ? "(" : "");
            for (int i = 0; i < parts.Count; i++)
            {
                sb.Append(i > 0 ? ",(" : "(");
                for (int j = 0; j < parts[i].Count; j++)
                {
                    sb.Append(j > 0 ? "," : "");
                    // "R" keeps enough digits that parsing the text gives back the same double.
                    sb.Append(parts[i][j][0].ToString("R", CultureInfo.InvariantCulture) + " "
                              + parts[i][j][1].ToString("R", CultureInfo.InvariantCulture));
                }
                sb.Append(")");
            }
            sb.Append(geoType == "POLYGON" ? ")" : "");
            return sb.ToString();
        }

        /// <summary>
        /// The geometry as GML in the shape frmOldWork.MakeGML sends: "Y X" pairs with six
        /// decimals, e.g. &lt;Point xmlns="http://www.opengis.net/gml"&gt;&lt;pos&gt;55.250000 12.500000&lt;/pos&gt;&lt;/Point&gt;.
        /// </summary>
        public string gml()
        {
            if (geoType == "POINT")
                return "<Point xmlns=\"" + GmlNs + "\"><pos>" + PosList(Points(0)) + "</pos></Point>";
            if (geoType == "LINESTRING")
                return "<LineString xmlns=\"" + GmlNs + "\"><posList>" + PosList(Points(0)) + "</posList></LineString>";
            // Any type other than POINT or LINESTRING is written as a Polygon, its first part as
            // the exterior ring.
            StringBuilder sb = new StringBuilder("<Polygon xmlns=\"" + GmlNs + "\">");
            for (int i = 0; i < parts.Count; i++)
            {
                string ring = (i == 0 ? "exterior" : "interior");
                sb.Append("<" + ring + "><LinearRing><posList>" + PosList(parts[i]) + "</posList></LinearRing></" + ring + ">");
            }
            return sb.Append("</Polygon>").ToString();
        }

        private static string PosList(List<double[]> pts)
        {
            StringBuilder sb = new StringBuilder();
            foreach (double[] p in pts)
            {
                sb.Append(sb.Length > 0 ? " " : "");
                // Fixed six decimals, so finer precision is lost: (12.5, 55.25) becomes "55.250000
                // 12.500000".
                sb.Append(p[1].ToString("0.000000", CultureInfo.InvariantCulture) + " "
                          + p[0].ToString("0.000000", CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }
    }

    public static class util
    {
        /// <summary>
        /// Builds a geometry from WKT (POINT, LINESTRING, POLYGON with rings; "x y" pairs) or from
        /// a GML Point, LineString or Polygon (pos/posList, with or without a namespace prefix).
        /// GML pairs are read "Y X" (lat lon), as frmOldWork.MakeGML writes them. geo is null
        /// when the text can't be parsed.
        /// </summary>
        public static void GML2Geo(string wkt, ref myGeo geo)
        {
            geo = null;
            try
            {
                string s = (wkt ?? "").Trim();
                // A leading '<' is the only test for GML; anything else is tried as WKT.
                myGeo g = s.StartsWith("<") ? FromGml(s) : FromWkt(s);
                // A parse with no points is rejected as well, e.g. a GML Point with no pos
                // element.
                if (g != null && g.GetPointCount(0) > 0)
                    geo = g;
            }
            catch (Exception)
            {
                geo = null;
            }
        }

        private static myGeo FromWkt(string s)
        {
            // The greedy (.*) runs the body up to the last ')'.
            Match m = Regex.Match(s, @"^(POINT|LINESTRING|POLYGON)\s*\((.*)\)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!m.Success)
                return null;
            myGeo g = new myGeo(m.Groups[1].Value);
            string body = m.Groups[2].Value;
            if (m.Groups[1].Value.ToUpperInvariant() != "POLYGON")
            {
                g.AddPart(WktPoints(body));
                return g;
            }
            // A polygon body must be parenthesised groups without nesting, e.g. "(0 0,1 0,1 1,0
            // 0),(2 2,3 2,2 2)"; anything else returns null.
            if (!Regex.IsMatch(body, @"^\s*\([^()]*\)(\s*,\s*\([^()]*\))*\s*$"))
                return null;
            foreach (Match r in Regex.Matches(body, @"\(([^()]*)\)"))
                g.AddPart(WktPoints(r.Groups[1].Value));
            return g;
        }

        private static List<double[]> WktPoints(string s)
        {
            List<double[]> pts = new List<double[]>();
            foreach (string p in s.Split(','))
            {
                // Splits on any whitespace; a third value such as z is ignored, and fewer than two
                // values throw, which GML2Geo turns into null.
                string[] n = p.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (n.Length < 2)
                    throw new FormatException(p);
                pts.Add(new double[] { Num(n[0]), Num(n[1]) });
            }
            return pts;
        }

        private static myGeo FromGml(string s)
        {
            // Takes the first geometry element, with or without a prefix, through its closing tag.
            Match m = Regex.Match(s, @"<(?:\w+:)?(Point|LineString|Polygon)\b.*?</(?:\w+:)?\1\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!m.Success)
                return null;
            myGeo g = new myGeo(m.Groups[1].Value);
            if (m.Groups[1].Value.ToUpperInvariant() != "POLYGON")
            {
                g.AddPart(GmlPoints(m.Value));
                return g;
            }
            // Rings are taken in document order, so the exterior, when written first, becomes part
            // 1.
            foreach (Match r in Regex.Matches(m.Value, @"<(?:\w+:)?LinearRing\b.*?</(?:\w+:)?LinearRing\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
                g.AddPart(GmlPoints(r.Value));
            return g;
        }

        private static List<double[]> GmlPoints(string xml)
        {
            List<double[]> pts = new List<double[]>();
            foreach (Match m in Regex.Matches(xml, @"<(?:\w+:)?pos(List)?\b([^>]*)>([^<]*)<", RegexOptions.IgnoreCase))
            {
                string[] n = m.Groups[3].Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                Match d = Regex.Match(m.Groups[2].Value, @"srsDimension\s*=\s*[""'](\d)");
                // srsDimension wins; otherwise a posList is read in pairs and a pos as one point
                // of all its values, e.g. "1 2 3" in a pos gives dim 3.
                int dim = d.Success ? int.Parse(d.Groups[1].Value) : (m.Groups[1].Success ? 2 : n.Length);
                // For example, posList "1 2 3" with dim 2 leaves a remainder and throws.
                if (dim < 2 || n.Length == 0 || n.Length % dim != 0)
                    throw new FormatException(m.Value);
                for (int i = 0; i < n.Length; i += dim)
                    pts.Add(new double[] { Num(n[i + 1]), Num(n[i]) });
            }
            return pts;
        }

        private static double Num(string s)
        {
            // The invariant culture always takes '.' as the decimal mark, and Float allows a sign
            // and an exponent.
            return double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
