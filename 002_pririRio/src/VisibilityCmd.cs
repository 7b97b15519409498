using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace pririRio
{
    /// <summary>
    /// The three link commands share this code and differ only in the kind of link they collect;
    /// LinksForm then shows and applies the chosen link's visibility per view.
    /// </summary>
    public abstract class VisibilityCmd : IExternalCommand
    {
        protected abstract string Kind { get; }

        protected abstract IEnumerable<Element> Collect(Document doc);

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Document doc = commandData.Application.ActiveUIDocument.Document;

            List<Element> links = Collect(doc).ToList();
            if (links.Count == 0)
            {
                MessageBox.Show("There is no " + Kind + " link in this project.", "Manage " + Kind + " bridevia");
                return Result.Cancelled;
            }

            using (LinksForm form = new LinksForm(doc, links))
            {
                form.Text = "Manage " + Kind + " bridevia";
                return form.ShowDialog() == DialogResult.OK ? Result.Succeeded : Result.Cancelled;
            }
        }

        /// <summary>
        /// Revit links an IFC file as a Revit link whose name holds the ".ifc" file name.
        /// </summary>
        protected static IEnumerable<Element> RevitLinks(Document doc, bool ifc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(RevitLinkInstance))
                .Where(l => l.Name.ToLower().Contains(".ifc") == ifc);
        }
    }

    [Transaction(TransactionMode.Manual)]
    public class RVTVisibilityCmd : VisibilityCmd
    {
        protected override string Kind { get { return "RVT"; } }

        protected override IEnumerable<Element> Collect(Document doc) { return RevitLinks(doc, false); }
    }

    [Transaction(TransactionMode.Manual)]
    public class IFCVisibilityCmd : VisibilityCmd
    {
        protected override string Kind { get { return "IFC"; } }

        protected override IEnumerable<Element> Collect(Document doc) { return RevitLinks(doc, true); }
    }

    /// <summary>
    /// CAD import instances, linked or imported.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class CADVisibilityCmd : VisibilityCmd
    {
        protected override string Kind { get { return "CAD"; } }

        protected override IEnumerable<Element> Collect(Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(ImportInstance));
        }
    }
}
