// A plain stand-in for MicroStation's automation API (the CAD host is not rebuilt): the drawing
// elements, their database links and their user-attribute data blocks. In the design file an
// element is <cell id level name x y z>, <line id level> or <shape id level hole>, holding
// <v x y z/> vertices, <link mslink entity linkage/>, <xdata app><d>value</d></xdata>,
// <attr id>text</attr> and, in a cell, its sub-elements.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace MicroStationDGN
{
    public abstract class Element
    {
        internal readonly List<Point3d> Vertices = new List<Point3d>();
        private readonly List<DatabaseLink> links = new List<DatabaseLink>();
        private readonly Dictionary<string, XDatum[]> xData = new Dictionary<string, XDatum[]>();
        private readonly Dictionary<int, List<DataBlock>> userData = new Dictionary<int, List<DataBlock>>();
        private DesignFile file;

        internal Element(MsdElementType type) { Type = type; }

        public long ID64 { get; internal set; }

        public MsdElementType Type { get; private set; }

        public virtual Level Level { get; set; }

        public void let_Level(Level level) { Level = level; }

        public bool IsLineElement { get { return this is LineElement; } }

        public bool IsShapeElement { get { return this is ShapeElement; } }

        public bool IsCellElement { get { return this is CellElement; } }

        public LineElement AsLineElement { get { return this as LineElement; } }

        public ShapeElement AsShapeElement { get { return this as ShapeElement; } }

        public CellElement AsCellElement { get { return this as CellElement; } }

        public bool HasAnyXData() { return xData.Count > 0; }

        public Array GetXData(string appName)
        {
            XDatum[] data;
            return xData.TryGetValue(appName, out data) ? (XDatum[])data.Clone() : null;
        }

        public void SetXData(string appName, ref Array xData)
        {
            if (xData == null || xData.Length == 0) this.xData.Remove(appName);
            else this.xData[appName] = xData.Cast<XDatum>().ToArray();
        }

        // Linkage 0 and entity 0 match any link.
        public bool HasAnyDatabaseLinks(MsdDatabaseLinkage type, int entity) { return GetDatabaseLinks(type, entity).Length > 0; }

        public Array GetDatabaseLinks(MsdDatabaseLinkage type, int entity)
        {
            return links.Where(l => (type == 0 || l.Linkage == type) && (entity == 0 || l.EntityNumber == entity)).ToArray();
        }

        public void AddDatabaseLink(DatabaseLink link) { links.Add(link); }

        public Array GetUserAttributeData(int attrId)
        {
            List<DataBlock> blocks;
            return userData.TryGetValue(attrId, out blocks) ? blocks.ToArray() : new DataBlock[0];
        }

        public void DeleteUserAttributeData(int attrId, short index)
        {
            List<DataBlock> blocks;
            if (userData.TryGetValue(attrId, out blocks) && index >= 0 && index < blocks.Count) blocks.RemoveAt(index);
        }

        public void AddUserAttributeData(int attrId, DataBlock data)
        {
            if (!userData.ContainsKey(attrId)) userData[attrId] = new List<DataBlock>();
            userData[attrId].Add(new DataBlockClass { Text = data.Text });
        }

        public virtual void Move(ref Point3d offset)
        {
            for (int i = 0; i < Vertices.Count; i++) Vertices[i] = Add(Vertices[i], offset);
        }

        /// <summary>
        /// This stub saves the whole design file, so every other pending change in it is written
        /// too, where MicroStation's Rewrite writes back only this element; an element that was
        /// never added or loaded has no file, and the call saves nothing.
        /// </summary>
        public void Rewrite()
        {
            if (file != null) file.Save();
        }

        internal virtual void SetFile(DesignFile file) { this.file = file; }

        internal virtual List<Point3d> FencePoints() { return Vertices; }

        internal static Point3d Add(Point3d a, Point3d b)
        {
            a.X += b.X; a.Y += b.Y; a.Z += b.Z;
            return a;
        }

        // Point3d[] (as CreatePointStringElement1 gets it) or double[3, n] with rows x, y, z.
        internal static List<Point3d> ToPoints(Array vertices)
        {
            if (vertices.Rank == 1) return vertices.Cast<Point3d>().ToList();
            List<Point3d> pts = new List<Point3d>();
            for (int i = 0; i < vertices.GetLength(1); i++)
                pts.Add(new Point3d { X = Convert.ToDouble(vertices.GetValue(0, i)), Y = Convert.ToDouble(vertices.GetValue(1, i)), Z = Convert.ToDouble(vertices.GetValue(2, i)) });
            return pts;
        }

        private static XElement PointXml(string name, Point3d p)
        {
            return new XElement(name, new XAttribute("x", p.X), new XAttribute("y", p.Y), new XAttribute("z", p.Z));
        }

        private static Point3d ReadPoint(XElement x)
        {
            return new Point3d { X = (double?)x.Attribute("x") ?? 0, Y = (double?)x.Attribute("y") ?? 0, Z = (double?)x.Attribute("z") ?? 0 };
        }

        internal XElement ToXml()
        {
            XElement x = new XElement(Type == MsdElementType.msdElementTypeCellHeader ? "cell" : Type == MsdElementType.msdElementTypeLine ? "line" : "shape");
            if (ID64 != 0) x.Add(new XAttribute("id", ID64));
            if (Level != null) x.Add(new XAttribute("level", Level.Number));
            CellElement cell = AsCellElement;
            if (cell != null)
            {
                x.Add(new XAttribute("name", cell.Name), PointXml("o", cell.Origin).Attributes());
                foreach (Element sub in cell.Subs) x.Add(sub.ToXml());
            }
            if (IsShapeElement && AsShapeElement.IsHole) x.Add(new XAttribute("hole", true));
            foreach (Point3d p in Vertices) x.Add(PointXml("v", p));
            foreach (DatabaseLink l in links)
                x.Add(new XElement("link", new XAttribute("mslink", l.Mslink), new XAttribute("entity", l.EntityNumber), new XAttribute("linkage", (int)l.Linkage)));
            foreach (KeyValuePair<string, XDatum[]> d in xData)
                x.Add(new XElement("xdata", new XAttribute("app", d.Key), d.Value.Select(v => new XElement("d", Convert.ToString(v.Value, System.Globalization.CultureInfo.InvariantCulture)))));
            foreach (KeyValuePair<int, List<DataBlock>> u in userData)
                foreach (DataBlock b in u.Value) x.Add(new XElement("attr", new XAttribute("id", u.Key), b.Text));
            return x;
        }

        // Gives null for anything that is not an element (levels, fence).
        internal static Element FromXml(XElement x, DesignFile file)
        {
            Element e;
            if (x.Name == "cell")
            {
                CellElement cell = new CellElement((string)x.Attribute("name") ?? "", ReadPoint(x));
                foreach (XElement s in x.Elements())
                {
                    Element sub = FromXml(s, file);
                    if (sub != null) cell.Subs.Add(sub);
                }
                e = cell;
            }
            else if (x.Name == "line") e = new LineElement(new List<Point3d>());
            else if (x.Name == "shape") e = new ShapeElement((bool?)x.Attribute("hole") ?? false);
            else return null;
            e.ID64 = (long?)x.Attribute("id") ?? 0;
            int? level = (int?)x.Attribute("level");
            if (level != null) e.Level = file.Levels.FindByNumber(level.Value) ?? new Level(level.ToString(), level.Value);
            e.Vertices.AddRange(x.Elements("v").Select(ReadPoint));
            foreach (XElement l in x.Elements("link"))
                e.links.Add(new DatabaseLink((int)l.Attribute("mslink"), (int)l.Attribute("entity"), (MsdDatabaseLinkage)(int)l.Attribute("linkage")));
            foreach (XElement d in x.Elements("xdata"))
                e.xData[(string)d.Attribute("app") ?? ""] = d.Elements("d").Select(v => new XDatum { Value = v.Value }).ToArray();
            foreach (XElement a in x.Elements("attr"))
                e.AddUserAttributeData((int)a.Attribute("id"), new DataBlockClass { Text = a.Value });
            e.file = file;
            return e;
        }
    }

    public class CellElement : Element
    {
        internal readonly List<Element> Subs = new List<Element>();

        internal CellElement(string name, Point3d origin) : base(MsdElementType.msdElementTypeCellHeader)
        {
            Name = name ?? "";
            Origin = origin;
        }

        public string Name { get; private set; }

        public Point3d Origin { get; private set; }

        public ElementEnumerator GetSubElements() { return new ElementEnumerator(new List<Element>(Subs)); }

        // The sub-elements go to the cell's level with it.
        public override Level Level
        {
            get { return base.Level; }
            set { base.Level = value; foreach (Element sub in Subs) sub.Level = value; }
        }

        public override void Move(ref Point3d offset)
        {
            Origin = Add(Origin, offset);
            foreach (Element sub in Subs) sub.Move(ref offset);
        }

        internal override void SetFile(DesignFile file)
        {
            base.SetFile(file);
            foreach (Element sub in Subs) sub.SetFile(file);
        }

        internal override List<Point3d> FencePoints() { return new List<Point3d> { Origin }; }
    }

    public class LineElement : Element
    {
        internal LineElement(List<Point3d> vertices) : base(MsdElementType.msdElementTypeLine) { Vertices.AddRange(vertices); }

        public int VerticesCount { get { return Vertices.Count; } }

        // 1-based.
        public Point3d get_Vertex(int index) { return Vertices[index - 1]; }
    }

    public class ShapeElement : Element
    {
        internal ShapeElement(bool isHole) : base(MsdElementType.msdElementTypeShape) { IsHole = isHole; }

        public bool IsHole { get; private set; }

        public int VerticesCount { get { return Vertices.Count; } }

        // 1-based.
        public Point3d get_Vertex(int index) { return Vertices[index - 1]; }
    }

    public class DatabaseLink
    {
        internal readonly MsdDatabaseLinkage Linkage;

        internal DatabaseLink(int mslink, int entity, MsdDatabaseLinkage linkage)
        {
            Mslink = mslink;
            EntityNumber = entity;
            Linkage = linkage;
        }

        public int EntityNumber { get; private set; }

        public int Mslink { get; private set; }
    }

    public class DataBlock
    {
        internal string Text = "";

        internal DataBlock() { }

        // Copies value into the block when copyToDataBlock is true, and out of it when false.
        public void CopyString(ref string value, bool copyToDataBlock)
        {
            if (copyToDataBlock) Text = value ?? "";
            else value = Text;
        }
    }

    public class DataBlockClass : DataBlock
    {
    }
}
