// Stand-in for Revit's API (RevitAPI.dll): the element classes the add-ins call, each reading
// and writing its own attributes of the model file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Only two ids exist here, while Revit's BuiltInParameter names thousands of built-in
    /// parameters.
    /// </summary>
    public enum BuiltInParameter { TEXT_SIZE, ALL_MODEL_VISIBILITY }

    public enum ViewType { Undefined, FloorPlan, CeilingPlan, Elevation, ThreeD, Schedule, DrawingSheet, Legend, Section, Detail, EngineeringPlan }

    public enum ViewDuplicateOption { Duplicate, WithDetailing, AsDependent }

    public class Element
    {
        private string name;
        internal HashSet<int> hiddenIn = new HashSet<int>();
        internal Dictionary<BuiltInParameter, double> values = new Dictionary<BuiltInParameter, double>();
        internal ElementId typeId = ElementId.InvalidElementId;

        public Document Document { get; internal set; }
        public ElementId Id { get; internal set; }
        public Location Location { get; internal set; }

        /// <summary>
        /// Renaming changes the document; two element types of one class can't share a name.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                Document.CheckModifiable();
                if (this is ElementType && new FilteredElementCollector(Document).OfClass(GetType()).Any(e => e != this && e.Name == value))
                    throw new ArgumentException("The name " + value + " is already in use.");
                name = value;
            }
        }

        /// <summary>
        /// Every parameter id gives a Parameter here, with AsDouble reading 0 when no value is set,
        /// while Revit's get_Parameter gives null when the element has no such parameter.
        /// </summary>
        public Parameter get_Parameter(BuiltInParameter parameterId) { return new Parameter(this, parameterId); }

        public ElementId ChangeTypeId(ElementId typeId_)
        {
            Document.CheckModifiable();
            typeId = typeId_;
            return Id;
        }

        public bool IsHidden(View view) { return hiddenIn.Contains(view.Id.IntegerValue); }

        /// <summary>
        /// Elements can be hidden in model views only: not in templates, sheets, schedules or legends.
        /// </summary>
        public bool CanBeHidden(View view)
        {
            return !view.IsTemplate && view.ViewType != ViewType.DrawingSheet && view.ViewType != ViewType.Schedule
                && view.ViewType != ViewType.Legend;
        }

        internal Element Copy()
        {
            Element copy = (Element)MemberwiseClone();
            copy.hiddenIn = new HashSet<int>(hiddenIn);
            copy.values = new Dictionary<BuiltInParameter, double>(values);
            return copy;
        }

        internal void SetName(string name_) { name = name_; }

        internal virtual void Read(XElement x)
        {
            Id = new ElementId((int)x.Attribute("id"));
            name = (string)x.Attribute("name") ?? "";
            typeId = new ElementId((int?)x.Attribute("type") ?? -1);
            hiddenIn = new HashSet<int>(Document.Ids((string)x.Attribute("hiddenIn")).Select(i => i.IntegerValue));
            XYZ point = XYZ.Parse((string)x.Attribute("point"));
            if (point != null) Location = new LocationPoint(point, (double?)x.Attribute("rotation") ?? 0);
        }

        internal virtual void Write(XElement x)
        {
            x.Add(new XAttribute("id", Id), new XAttribute("name", name));
            if (typeId != ElementId.InvalidElementId) x.Add(new XAttribute("type", typeId));
            if (hiddenIn.Count > 0) x.Add(new XAttribute("hiddenIn", string.Join(" ", hiddenIn.OrderBy(i => i))));
            LocationPoint lp = Location as LocationPoint;
            if (lp != null) x.Add(new XAttribute("point", lp.Point), new XAttribute("rotation", lp.Rotation));
        }
    }

    public class Parameter
    {
        private readonly Element owner;
        private readonly BuiltInParameter id;

        internal Parameter(Element owner_, BuiltInParameter id_) { owner = owner_; id = id_; }

        internal string Key { get { return owner.Id + ":" + id; } }

        public double AsDouble()
        {
            double v;
            return owner.values.TryGetValue(id, out v) ? v : 0;
        }

        public bool Set(double value)
        {
            owner.Document.CheckModifiable();
            owner.values[id] = value;
            return true;
        }
    }

    /// <summary>
    /// An empty class here, while Revit's Location also offers Move and Rotate.
    /// </summary>
    public class Location { }

    public class LocationPoint : Location
    {
        internal LocationPoint(XYZ point, double rotation) { Point = point; Rotation = rotation; }

        /// <summary>
        /// Point can't be set here, while Revit's LocationPoint.Point can be set to move the
        /// element.
        /// </summary>
        public XYZ Point { get; private set; }
        public double Rotation { get; private set; }
    }

    public class ElementType : Element
    {
        public ElementType Duplicate(string name)
        {
            ElementType copy = (ElementType)Copy();
            copy.SetName(null);
            copy.Name = name;
            Document.Add(copy);
            return copy;
        }
    }

    /// <summary>
    /// Its size (feet) is the TEXT_SIZE parameter, kept in the model file as "size".
    /// </summary>
    public class TextElementType : ElementType
    {
        internal override void Read(XElement x)
        {
            base.Read(x);
            values[BuiltInParameter.TEXT_SIZE] = (double)x.Attribute("size");
        }

        internal override void Write(XElement x)
        {
            base.Write(x);
            x.Add(new XAttribute("size", get_Parameter(BuiltInParameter.TEXT_SIZE).AsDouble()));
        }
    }

    public class TextElement : Element
    {
        public TextElementType Symbol { get { return Document.GetElement(typeId) as TextElementType; } }
    }

    public class FamilyInstance : Element { }

    public class RevitLinkInstance : Element { }

    public class ImportInstance : Element { }

    public class View : Element
    {
        public ViewType ViewType { get; private set; }
        public bool IsTemplate { get; private set; }

        public void HideElements(ICollection<ElementId> elementIdSet) { SetHidden(elementIdSet, true); }

        public void UnhideElements(ICollection<ElementId> elementIdSet) { SetHidden(elementIdSet, false); }

        private void SetHidden(ICollection<ElementId> ids, bool hide)
        {
            Document.CheckModifiable();
            foreach (ElementId id in ids)
            {
                Element e = Document.GetElement(id);
                if (!e.CanBeHidden(this)) throw new ArgumentException("An element can't be hidden in view " + Name);
                if (hide) e.hiddenIn.Add(Id.IntegerValue); else e.hiddenIn.Remove(Id.IntegerValue);
            }
        }

        /// <summary>
        /// The copy is named "name Copy n" with the first free n.
        /// </summary>
        public ElementId Duplicate(ViewDuplicateOption duplicateOption)
        {
            // The option is ignored here, so every option gives the same plain copy, while in
            // Revit WithDetailing also copies the view's detail elements and AsDependent makes a
            // view dependent on this one.
            Element copy = Copy();
            int n = 1;
            while (new FilteredElementCollector(Document).OfClass(typeof(View)).Any(v => v.Name == Name + " Copy " + n)) n++;
            copy.SetName(Name + " Copy " + n);
            return Document.Add(copy).Id;
        }

        internal override void Read(XElement x)
        {
            base.Read(x);
            ViewType = (ViewType)Enum.Parse(typeof(ViewType), (string)x.Attribute("viewType") ?? "FloorPlan");
            IsTemplate = (bool?)x.Attribute("template") ?? false;
        }

        internal override void Write(XElement x)
        {
            base.Write(x);
            x.Add(new XAttribute("viewType", ViewType));
            if (IsTemplate) x.Add(new XAttribute("template", true));
        }
    }

    public class ViewSheet : View
    {
        /// <summary>
        /// SheetNumber can't be set here, while Revit's ViewSheet.SheetNumber can be changed.
        /// </summary>
        public string SheetNumber { get; private set; }

        internal override void Read(XElement x)
        {
            base.Read(x);
            SheetNumber = (string)x.Attribute("number");
        }

        internal override void Write(XElement x)
        {
            base.Write(x);
            x.Add(new XAttribute("number", SheetNumber));
        }
    }

    public enum SectionType { Header, Body }

    /// <summary>
    /// The body cells are kept in the model file as <Row><Cell>text</Cell>...</Row>.
    /// </summary>
    public class ViewSchedule : View
    {
        private List<List<string>> body = new List<List<string>>();

        public TableData GetTableData() { return new TableData(this); }

        /// <summary>
        /// Only the body section has text here: the header always gives an empty string and,
        /// through TableData, zero rows and columns, while in Revit the header holds the schedule
        /// title.
        /// </summary>
        public string GetCellText(SectionType sectionType, int row, int column)
        {
            return sectionType == SectionType.Body ? body[row][column] : "";
        }

        internal int Rows { get { return body.Count; } }

        internal int Columns { get { return body.Count == 0 ? 0 : body.Max(r => r.Count); } }

        internal override void Read(XElement x)
        {
            base.Read(x);
            body = x.Elements("Row").Select(r => r.Elements("Cell").Select(c => c.Value).ToList()).ToList();
        }

        internal override void Write(XElement x)
        {
            base.Write(x);
            foreach (List<string> row in body) x.Add(new XElement("Row", row.Select(c => new XElement("Cell", c))));
        }
    }

    public class TableData
    {
        private readonly ViewSchedule schedule;

        internal TableData(ViewSchedule schedule_) { schedule = schedule_; }

        public TableSectionData GetSectionData(SectionType sectionType)
        {
            return sectionType == SectionType.Body
                ? new TableSectionData { NumberOfRows = schedule.Rows, NumberOfColumns = schedule.Columns }
                : new TableSectionData();
        }
    }

    public class TableSectionData
    {
        public int NumberOfRows { get; internal set; }
        public int NumberOfColumns { get; internal set; }
    }

    /// <summary>
    /// A view placed on a sheet, kept in the model file with its sheet, view and box centre.
    /// </summary>
    public class Viewport : Element
    {
        private XYZ center;

        public ElementId SheetId { get; private set; }
        public ElementId ViewId { get; private set; }

        public XYZ GetBoxCenter() { return center; }

        /// <summary>
        /// Refuses sheets, schedules and a view other than a legend that is already on a sheet.
        /// </summary>
        public static Viewport Create(Document document, ElementId viewSheetId, ElementId viewId, XYZ point)
        {
            View view = (View)document.GetElement(viewId);
            if (view.ViewType == ViewType.Schedule || view.ViewType == ViewType.DrawingSheet
                || (view.ViewType != ViewType.Legend && new FilteredElementCollector(document).OfClass(typeof(Viewport)).Any(v => ((Viewport)v).ViewId == viewId)))
                throw new ArgumentException("The view " + view.Name + " can't be added to the sheet.");
            Viewport vp = new Viewport { SheetId = viewSheetId, ViewId = viewId, center = point };
            vp.SetName(view.Name);
            return (Viewport)document.Add(vp);
        }

        internal override void Read(XElement x)
        {
            base.Read(x);
            SheetId = new ElementId((int)x.Attribute("sheet"));
            ViewId = new ElementId((int)x.Attribute("view"));
            center = XYZ.Parse((string)x.Attribute("center"));
        }

        internal override void Write(XElement x)
        {
            base.Write(x);
            x.Add(new XAttribute("sheet", SheetId), new XAttribute("view", ViewId), new XAttribute("center", center));
        }
    }

    /// <summary>
    /// A schedule graphic on a sheet, kept in the model file with its sheet, schedule and point.
    /// </summary>
    public class ScheduleSheetInstance : Element
    {
        public ElementId SheetId { get; private set; }
        public ElementId ScheduleId { get; private set; }
        public XYZ Point { get; private set; }

        public static ScheduleSheetInstance Create(Document document, ElementId viewSheetId, ElementId scheduleId, XYZ origin)
        {
            ScheduleSheetInstance si = new ScheduleSheetInstance { SheetId = viewSheetId, ScheduleId = scheduleId, Point = origin };
            si.SetName(document.GetElement(scheduleId).Name);
            return (ScheduleSheetInstance)document.Add(si);
        }

        internal override void Read(XElement x)
        {
            base.Read(x);
            SheetId = new ElementId((int)x.Attribute("sheet"));
            ScheduleId = new ElementId((int)x.Attribute("schedule"));
            Point = XYZ.Parse((string)x.Attribute("at"));
        }

        internal override void Write(XElement x)
        {
            base.Write(x);
            x.Add(new XAttribute("sheet", SheetId), new XAttribute("schedule", ScheduleId), new XAttribute("at", Point));
        }
    }

    public enum UnitType { UT_Length }

    public enum DisplayUnitType
    {
        DUT_MILLIMETERS, DUT_CENTIMETERS, DUT_DECIMETERS, DUT_METERS, DUT_METERS_CENTIMETERS,
        DUT_DECIMAL_FEET, DUT_FEET_FRACTIONAL_INCHES, DUT_DECIMAL_INCHES, DUT_FRACTIONAL_INCHES
    }

    public class Units
    {
        private readonly DisplayUnitType length;

        internal Units(DisplayUnitType length_) { length = length_; }

        public FormatOptions GetFormatOptions(UnitType unitType) { return new FormatOptions { DisplayUnits = length }; }
    }

    public class FormatOptions
    {
        public DisplayUnitType DisplayUnits { get; internal set; }
    }

    /// <summary>
    /// Internal length unit is the foot.
    /// </summary>
    public static class UnitUtils
    {
        private static readonly Dictionary<DisplayUnitType, double> perFoot = new Dictionary<DisplayUnitType, double>
        {
            { DisplayUnitType.DUT_MILLIMETERS, 304.8 }, { DisplayUnitType.DUT_CENTIMETERS, 30.48 },
            { DisplayUnitType.DUT_DECIMETERS, 3.048 }, { DisplayUnitType.DUT_METERS, 0.3048 },
            { DisplayUnitType.DUT_METERS_CENTIMETERS, 0.3048 }, { DisplayUnitType.DUT_DECIMAL_FEET, 1 },
            { DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES, 1 }, { DisplayUnitType.DUT_DECIMAL_INCHES, 12 },
            { DisplayUnitType.DUT_FRACTIONAL_INCHES, 12 }
        };

        public static double ConvertFromInternalUnits(double value, DisplayUnitType displayUnit)
        {
            return value * perFoot[displayUnit];
        }

        public static double ConvertToInternalUnits(double value, DisplayUnitType displayUnit)
        {
            return value / perFoot[displayUnit];
        }
    }
}
