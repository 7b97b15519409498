// Stand-in for Revit's API (RevitAPI.dll): Revit is a host program that can't be had here.
// A Document lives in memory and is read from and written to a model file (XML): the root
// <Document> holds the title, family flag, length units, active view and selection, then one
// child per element named after its class, then the family types and parameters.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public class Document
    {
        internal SortedDictionary<int, Element> elements = new SortedDictionary<int, Element>();
        internal List<ElementId> selection = new List<ElementId>();
        internal Transaction openTransaction;
        internal ElementId activeViewId;
        private DisplayUnitType lengthUnits;

        /// <summary>
        /// Title is internal in this stub, so add-ins can't read it, while Revit's Document.Title
        /// is public.
        /// </summary>
        internal string Title { get; private set; }
        public bool IsFamilyDocument { get; private set; }
        public FamilyManager FamilyManager { get; private set; }
        public View ActiveView { get { return GetElement(activeViewId) as View; } }

        public static Document Load(string path)
        {
            Document doc = new Document();
            doc.Read(XElement.Load(path));
            return doc;
        }

        /// <summary>
        /// Save takes a path here, while Revit's Document.Save writes the document back to its own
        /// file and SaveAs takes a new path.
        /// </summary>
        public void Save(string path)
        {
            ToXml().Save(path);
        }

        public Element GetElement(ElementId id)
        {
            Element e;
            return id != null && elements.TryGetValue(id.IntegerValue, out e) ? e : null;
        }

        public Element GetElement(Reference reference)
        {
            return GetElement(reference.ElementId);
        }

        public Units GetUnits()
        {
            return new Units(lengthUnits);
        }

        /// <summary>
        /// A rollback reads the snapshot back into the element objects and the FamilyManager that
        /// callers hold, as these stay valid in Revit.
        /// </summary>
        internal void Read(XElement root)
        {
            Dictionary<int, Element> old = new Dictionary<int, Element>(elements);
            elements.Clear();
            Title = (string)root.Attribute("title") ?? "";
            IsFamilyDocument = (bool?)root.Attribute("family") ?? false;
            lengthUnits = (DisplayUnitType)Enum.Parse(typeof(DisplayUnitType),
                (string)root.Attribute("units") ?? "DUT_FEET_FRACTIONAL_INCHES");
            activeViewId = new ElementId((int?)root.Attribute("activeView") ?? -1);
            selection = Ids((string)root.Attribute("selection"));
            FamilyManager = IsFamilyDocument ? FamilyManager ?? new FamilyManager(this) : null;
            if (FamilyManager != null) FamilyManager.Clear();
            foreach (XElement x in root.Elements())
            {
                if (x.Name == "FamilyType" || x.Name == "FamilyParameter")
                    FamilyManager.Read(x);
                else
                {
                    Type t = typeof(Element).Assembly.GetType("Autodesk.Revit.DB." + x.Name.LocalName, true);
                    Element e;
                    if (!old.TryGetValue((int)x.Attribute("id"), out e) || e.GetType() != t)
                        e = (Element)Activator.CreateInstance(t, true);
                    e.Document = this;
                    e.Read(x);
                    elements[e.Id.IntegerValue] = e;
                }
            }
        }

        internal XElement ToXml()
        {
            XElement root = new XElement("Document", new XAttribute("title", Title),
                new XAttribute("family", IsFamilyDocument), new XAttribute("units", lengthUnits),
                new XAttribute("activeView", activeViewId.IntegerValue),
                new XAttribute("selection", string.Join(" ", selection)));
            foreach (Element e in elements.Values)
            {
                XElement x = new XElement(e.GetType().Name);
                e.Write(x);
                root.Add(x);
            }
            if (FamilyManager != null) FamilyManager.Write(root);
            return root;
        }

        internal void CheckModifiable()
        {
            if (openTransaction == null)
                throw new Autodesk.Revit.Exceptions.ModificationOutsideTransactionException();
        }

        internal Element Add(Element e)
        {
            CheckModifiable();
            e.Document = this;
            e.Id = new ElementId(elements.Count == 0 ? 1 : elements.Keys.Max() + 1);
            elements[e.Id.IntegerValue] = e;
            return e;
        }

        internal static List<ElementId> Ids(string text)
        {
            return (text ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => new ElementId(int.Parse(s))).ToList();
        }
    }

    public class ElementId
    {
        public static readonly ElementId InvalidElementId = new ElementId(-1);

        public ElementId(int id) { IntegerValue = id; }

        public int IntegerValue { get; private set; }

        public override bool Equals(object obj)
        {
            return obj is ElementId && ((ElementId)obj).IntegerValue == IntegerValue;
        }

        public override int GetHashCode() { return IntegerValue; }

        public override string ToString() { return IntegerValue.ToString(); }

        public static bool operator ==(ElementId a, ElementId b) { return Equals(a, b); }

        public static bool operator !=(ElementId a, ElementId b) { return !Equals(a, b); }
    }

    public enum TransactionStatus { Uninitialized, Started, Committed, RolledBack }

    /// <summary>
    /// Start snapshots the document; Dispose without Commit restores it.
    /// </summary>
    public class Transaction : IDisposable
    {
        private readonly Document doc;
        private XElement snapshot;
        private string name;

        public Transaction(Document document) { doc = document; }

        public TransactionStatus Start(string name_)
        {
            name = name_;
            if (doc.openTransaction != null || string.IsNullOrEmpty(name))
                throw new InvalidOperationException("A transaction needs a name and no other open transaction.");
            snapshot = doc.ToXml();
            doc.openTransaction = this;
            return TransactionStatus.Started;
        }

        public TransactionStatus Commit()
        {
            if (doc.openTransaction != this) throw new InvalidOperationException("The transaction has not been started.");
            doc.openTransaction = null;
            return TransactionStatus.Committed;
        }

        /// <summary>
        /// RollBack is private in this stub, so only Dispose can undo a started transaction, while
        /// Revit's Transaction.RollBack is public and can be called directly.
        /// </summary>
        private TransactionStatus RollBack()
        {
            if (doc.openTransaction != this) throw new InvalidOperationException("The transaction has not been started.");
            doc.openTransaction = null;
            doc.Read(snapshot);
            return TransactionStatus.RolledBack;
        }

        public void Dispose()
        {
            if (doc.openTransaction == this) RollBack();
        }
    }

    /// <summary>
    /// OfClass keeps the elements that are of the given class or derive from it.
    /// </summary>
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private IEnumerable<Element> items;

        /// <summary>
        /// A collector here can be enumerated with no filter applied and then yields every element,
        /// while Revit throws when a collector is iterated before any filter is applied.
        /// </summary>
        public FilteredElementCollector(Document document) { items = document.elements.Values.ToList(); }

        public FilteredElementCollector OfClass(Type type)
        {
            items = items.Where(type.IsInstanceOfType).ToList();
            return this;
        }

        public IEnumerator<Element> GetEnumerator() { return items.GetEnumerator(); }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public static class ElementTransformUtils
    {
        public static ICollection<ElementId> CopyElement(Document document, ElementId elementToCopy, XYZ translation)
        {
            Element copy = document.GetElement(elementToCopy).Copy();
            LocationPoint lp = copy.Location as LocationPoint;
            if (lp != null) copy.Location = new LocationPoint(lp.Point + translation, lp.Rotation);
            return new List<ElementId> { document.Add(copy).Id };
        }

        /// <summary>
        /// Turns the element's location point about the axis and adds the angle to its rotation.
        /// </summary>
        public static void RotateElement(Document document, ElementId elementToRotate, Line axis, double angle)
        {
            document.CheckModifiable();
            Element e = document.GetElement(elementToRotate);
            LocationPoint lp = e.Location as LocationPoint;
            // Elements without a location point are left unchanged here, while Revit's
            // RotateElement also turns curve-based elements.
            if (lp == null) return;
            XYZ k = axis.Direction, origin = axis.GetEndPoint(0), v = lp.Point - origin;
            XYZ turned = v * Math.Cos(angle) + k.CrossProduct(v) * Math.Sin(angle) + k * (k.DotProduct(v) * (1 - Math.Cos(angle)));
            e.Location = new LocationPoint(origin + turned, lp.Rotation + angle);
        }
    }

    public class XYZ
    {
        public static readonly XYZ Zero = new XYZ(0, 0, 0);
        public static readonly XYZ BasisZ = new XYZ(0, 0, 1);

        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }

        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }

        public static XYZ operator +(XYZ a, XYZ b) { return new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }

        public static XYZ operator -(XYZ a, XYZ b) { return new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }

        public static XYZ operator *(XYZ a, double f) { return new XYZ(a.X * f, a.Y * f, a.Z * f); }

        public double DotProduct(XYZ b) { return X * b.X + Y * b.Y + Z * b.Z; }

        public XYZ CrossProduct(XYZ b) { return new XYZ(Y * b.Z - Z * b.Y, Z * b.X - X * b.Z, X * b.Y - Y * b.X); }

        public XYZ Normalize() { return this * (1 / Math.Sqrt(DotProduct(this))); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:R} {1:R} {2:R}", X, Y, Z);
        }

        internal static XYZ Parse(string text)
        {
            if (text == null) return null;
            double[] c = text.Split(' ').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            return new XYZ(c[0], c[1], c[2]);
        }
    }

    public class Line
    {
        private XYZ start, end;

        /// <summary>
        /// Any two points are accepted here, even equal ones, while Revit's Line.CreateBound throws
        /// for a line shorter than its short-curve tolerance.
        /// </summary>
        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            return new Line { start = endpoint1, end = endpoint2 };
        }

        public XYZ Direction { get { return (end - start).Normalize(); } }

        public XYZ GetEndPoint(int index) { return index == 0 ? start : end; }
    }

    public class Reference
    {
        public Reference(Element element) { ElementId = element.Id; }

        public ElementId ElementId { get; private set; }
    }

    /// <summary>
    /// An empty class here, while Revit's ElementSet is a collection with members such as Insert,
    /// Size and Contains.
    /// </summary>
    public class ElementSet { }
}

namespace Autodesk.Revit.Exceptions
{
    public class ModificationOutsideTransactionException : InvalidOperationException
    {
        public ModificationOutsideTransactionException()
            : base("Attempt to modify the model outside of transaction.") { }
    }

    public class OperationCanceledException : System.OperationCanceledException { }
}

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual, ReadOnly }

    public enum RegenerationOption { Manual }

    public class TransactionAttribute : System.Attribute
    {
        public TransactionAttribute(TransactionMode mode) { Mode = mode; }

        public TransactionMode Mode { get; private set; }
    }

    public class RegenerationAttribute : System.Attribute
    {
        public RegenerationAttribute(RegenerationOption option) { Option = option; }

        public RegenerationOption Option { get; private set; }
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    /// <summary>
    /// The session's application object; nothing here reads from it.
    /// </summary>
    public class Application { }
}
