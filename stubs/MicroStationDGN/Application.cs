// A plain stand-in for MicroStation's automation API (the CAD host is not rebuilt). It holds only
// the members the add-in calls. The design file is a small XML file at its full path: levels,
// elements and an optional fence. A missing file opens as an empty drawing, and changes are
// written back when the code commits them (AddElement, Element.Rewrite, RemoveElement,
// Levels.Rewrite).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace MicroStationDGN
{
    public enum MsdV7Action { msdV7ActionWriteAccess }

    public enum MsdXDatumType { msdXDatumTypeString }

    // The code adds links as (MsdDatabaseLinkage)128 and reads them back either as
    // msdDatabaseLinkageOle or as (MsdDatabaseLinkage)0, which matches any linkage.
    public enum MsdDatabaseLinkage { msdDatabaseLinkageOle = 128 }

    // Line and Shape are only there to store those element kinds.
    public enum MsdElementType { msdElementTypeCellHeader, msdElementTypeLine, msdElementTypeShape }

    public struct Point3d
    {
        public double X;
        public double Y;
        public double Z;
    }

    // Only string values survive a save and reopen.
    public struct XDatum
    {
        public object Value;
    }

    public class Application
    {
        // Opens the design file as the active one, as the host has done before it loads the add-in.
        public Application(string designFile)
        {
            if (OpenDesignFile(designFile, false, MsdV7Action.msdV7ActionWriteAccess) == null)
                throw new IOException("Cannot open design file " + designFile);
        }

        public DesignFile ActiveDesignFile { get; private set; }

        public ModelReference ActiveModelReference { get { return ActiveDesignFile.Model; } }

        public Settings ActiveSettings { get { return new Settings(ActiveDesignFile.ActiveCell); } }

        // Makes the file the active one. Returns null, leaving the active file as it was, when the
        // file can't be read or parsed.
        public DesignFile OpenDesignFile(string fileName, bool readOnly, MsdV7Action v7Action)
        {
            try
            {
                DesignFile file = new DesignFile(fileName, readOnly);
                ActiveDesignFile = file;
                return file;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is System.Xml.XmlException
                                      || e is FormatException || e is ArgumentException || e is NotSupportedException)
            {
                return null;
            }
        }

        public object CreateObjectInMicroStation(string progId)
        {
            if (progId == "MicroStationDGN.ElementScanCriteria") return new ElementScanCriteria();
            throw new ArgumentException("Unknown object: " + progId);
        }

        // There is no cell library: any name gives a cell at origin holding one sub-element, a
        // one-point line there, as a library cell holds its graphics.
        public CellElement CreateCellElement3(string cellName, ref Point3d origin, bool trueScale)
        {
            CellElement cell = new CellElement(cellName, origin);
            cell.Subs.Add(new LineElement(new List<Point3d> { origin }));
            return cell;
        }

        public Element CreatePointStringElement1(Element template, ref Array vertices, bool disjoint)
        {
            return new LineElement(Element.ToPoints(vertices));
        }

        public LineElement CreateLineElement1(Element template, ref Array vertices)
        {
            return new LineElement(Element.ToPoints(vertices));
        }

        public DatabaseLink CreateDatabaseLink(int mslink, int entity, MsdDatabaseLinkage type, bool isInformation, int displayable)
        {
            return new DatabaseLink(mslink, entity, type);
        }

        public void AppendXDatum(ref Array xData, MsdXDatumType type, object value)
        {
            int n = xData == null ? 0 : xData.Length;
            XDatum[] result = new XDatum[n + 1];
            if (xData != null) Array.Copy(xData, result, n);
            result[n].Value = value;
            xData = result;
        }
    }

    public class Settings
    {
        internal Settings(string cellName) { CellName = cellName; }

        public string CellName { get; private set; }
    }

    // <design nextId=".." activeCell=".."> with <level name number/>, an optional
    // <fence x1 y1 x2 y2/>, and the elements (see Element).
    public class DesignFile
    {
        internal readonly List<Element> Elements = new List<Element>();
        internal readonly ModelReference Model;
        internal readonly string ActiveCell;
        internal long NextId = 1;
        private readonly bool readOnly;

        internal DesignFile(string fileName, bool readOnly)
        {
            FullName = System.IO.Path.GetFullPath(fileName);
            this.readOnly = readOnly;
            Model = new ModelReference(this);
            Levels = new Levels(this);
            Fence = new Fence(this);
            ActiveCell = "";
            if (!File.Exists(FullName)) return;
            XElement root = XDocument.Load(FullName).Root;
            ActiveCell = (string)root.Attribute("activeCell") ?? "";
            foreach (XElement x in root.Elements("level"))
                Levels.List.Add(new Level((string)x.Attribute("name") ?? "", (int?)x.Attribute("number") ?? 0));
            XElement f = root.Element("fence");
            if (f != null)
                Fence.Rect = new[] { (double)f.Attribute("x1"), (double)f.Attribute("y1"), (double)f.Attribute("x2"), (double)f.Attribute("y2") };
            foreach (XElement x in root.Elements())
            {
                Element e = Element.FromXml(x, this);
                if (e != null) Elements.Add(e);
            }
            NextId = Math.Max((long?)root.Attribute("nextId") ?? 1, Elements.Select(e => e.ID64 + 1).DefaultIfEmpty(1).Max());
        }

        public string FullName { get; private set; }

        public string Name { get { return System.IO.Path.GetFileName(FullName); } }

        public string Path { get { return System.IO.Path.GetDirectoryName(FullName); } }

        public Levels Levels { get; private set; }

        public Fence Fence { get; private set; }

        // The level is written with Levels.Rewrite. Its number is the next free one until set.
        public Level AddNewLevel(string name)
        {
            Level level = new Level(name, Levels.List.Select(l => l.Number + 1).DefaultIfEmpty(1).Max());
            Levels.List.Add(level);
            return level;
        }

        internal void Save()
        {
            if (readOnly) return;
            XElement root = new XElement("design", new XAttribute("nextId", NextId), new XAttribute("activeCell", ActiveCell));
            foreach (Level l in Levels.List)
                root.Add(new XElement("level", new XAttribute("name", l.Name), new XAttribute("number", l.Number)));
            if (Fence.IsDefined)
                root.Add(new XElement("fence", new XAttribute("x1", Fence.Rect[0]), new XAttribute("y1", Fence.Rect[1]),
                                      new XAttribute("x2", Fence.Rect[2]), new XAttribute("y2", Fence.Rect[3])));
            foreach (Element e in Elements) root.Add(e.ToXml());
            new XDocument(root).Save(FullName);
        }
    }

    public class Levels : IEnumerable
    {
        internal readonly List<Level> List = new List<Level>();
        private readonly DesignFile file;

        internal Levels(DesignFile file) { this.file = file; }

        public Level this[string name]
        {
            get { return List.FirstOrDefault(l => string.Equals(l.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public Level FindByNumber(int n) { return List.FirstOrDefault(l => l.Number == n); }

        public Level Find(string name, Level defaultLevel) { return this[name] ?? defaultLevel; }

        public void Rewrite() { file.Save(); }

        public IEnumerator GetEnumerator() { return List.GetEnumerator(); }
    }

    public class Level
    {
        internal Level(string name, int number)
        {
            Name = name;
            Number = number;
        }

        public string Name { get; private set; }

        public int Number { get; set; }
    }

    public class Fence
    {
        internal double[] Rect;   // x1, y1, x2, y2, or null when there is no fence
        private readonly DesignFile file;

        internal Fence(DesignFile file) { this.file = file; }

        public bool IsDefined { get { return Rect != null; } }

        // The elements whose origin (cells) or vertices all lie in the rectangle.
        public ElementEnumerator GetContents(bool overlap, bool clip)
        {
            if (Rect == null) return new ElementEnumerator(new List<Element>());
            double x1 = Math.Min(Rect[0], Rect[2]), x2 = Math.Max(Rect[0], Rect[2]);
            double y1 = Math.Min(Rect[1], Rect[3]), y2 = Math.Max(Rect[1], Rect[3]);
            return new ElementEnumerator(file.Elements.Where(e =>
            {
                List<Point3d> pts = e.FencePoints();
                return pts.Count > 0 && pts.All(p => p.X >= x1 && p.X <= x2 && p.Y >= y1 && p.Y <= y2);
            }).ToList());
        }
    }

    public class ModelReference
    {
        private readonly DesignFile file;

        internal ModelReference(DesignFile file) { this.file = file; }

        public DesignFile DesignFile { get { return file; } }

        public Element GetElementByID64(long id) { return file.Elements.FirstOrDefault(e => e.ID64 == id); }

        public void AddElement(Element e)
        {
            if (!file.Elements.Contains(e))
            {
                e.ID64 = file.NextId++;
                e.SetFile(file);
                file.Elements.Add(e);
            }
            file.Save();
        }

        public void RemoveElement(Element e)
        {
            if (file.Elements.Remove(e)) file.Save();
        }

        public ElementEnumerator Scan(ElementScanCriteria c)
        {
            return new ElementEnumerator(file.Elements.Where(c.Matches).ToList());
        }
    }

    public class ElementScanCriteria
    {
        private string cellName;                         // null: any element
        private readonly List<MsdElementType> types = new List<MsdElementType>();
        private List<Level> levels;                      // null: all levels

        public void IncludeOnlyCell(string cellName) { this.cellName = cellName ?? ""; }

        public void ExcludeAllLevels() { levels = new List<Level>(); }

        public void IncludeLevel(Level level)
        {
            if (levels != null && level != null) levels.Add(level);
        }

        public void IncludeType(MsdElementType type) { types.Add(type); }

        internal bool Matches(Element e)
        {
            if (types.Count > 0 && !types.Contains(e.Type)) return false;
            if (cellName != null && !(e.IsCellElement && string.Equals(e.AsCellElement.Name, cellName, StringComparison.OrdinalIgnoreCase)))
                return false;
            return levels == null || (e.Level != null && levels.Any(l => l.Number == e.Level.Number));
        }
    }

    public class ElementEnumerator
    {
        private readonly List<Element> list;
        private int pos = -1;

        internal ElementEnumerator(List<Element> list) { this.list = list; }

        public Element Current { get { return pos >= 0 && pos < list.Count ? list[pos] : null; } }

        public bool MoveNext()
        {
            if (pos < list.Count) pos++;
            return pos < list.Count;
        }

        public void Reset() { pos = -1; }

        // Walks to the end, so the caller resets before its own loop.
        public Array BuildArrayFromContents()
        {
            pos = list.Count;
            return list.ToArray();
        }
    }
}
