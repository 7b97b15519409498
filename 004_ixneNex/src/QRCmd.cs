using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ixneNex.Properties;

namespace ixneNex
{
    /// <summary>
    /// The three SoldeRo shortcuts share this code and differ only in the angle they read from
    /// Settings: each turns every selected element that has a location point about a vertical
    /// axis through that point, in one Transaction.
    /// </summary>
    public abstract class QRCmd : IExternalCommand
    {
        /// <summary>
        /// The shortcut's angle in degrees.
        /// </summary>
        protected abstract double Angle { get; }

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            Document doc = uidoc.Document;
            ICollection<ElementId> selIds = uidoc.Selection.GetElementIds();

            if (selIds.Count == 0)
            {
                MessageBox.Show("Please select the elements to rotate first.", "SoldeRo");
                return Result.Cancelled;
            }

            using (Transaction t = new Transaction(doc))
            {
                t.Start("SoldeRo rotate");

                foreach (ElementId id in selIds)
                {
                    // Elements without a location point are left as they are.
                    LocationPoint lp = doc.GetElement(id).Location as LocationPoint;
                    if (lp == null) continue;

                    Line axis = Line.CreateBound(lp.Point, lp.Point + XYZ.BasisZ);
                    ElementTransformUtils.RotateElement(doc, id, axis, Angle * Math.PI / 180);
                }

                t.Commit();
            }

            return Result.Succeeded;
        }
    }

    [Transaction(TransactionMode.Manual)]
    public class QRCmd1 : QRCmd
    {
        protected override double Angle { get { return Settings.Default.angle1; } }
    }

    [Transaction(TransactionMode.Manual)]
    public class QRCmd2 : QRCmd
    {
        protected override double Angle { get { return Settings.Default.angle2; } }
    }

    [Transaction(TransactionMode.Manual)]
    public class QRCmd3 : QRCmd
    {
        protected override double Angle { get { return Settings.Default.angle3; } }
    }
}
