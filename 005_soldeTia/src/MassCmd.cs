/*
 * Copies one element from the active sheet onto other sheets. The abstract MassCmd runs the shared
 * flow. Each subclass, through Title, Prompt, WrongPick, IsWanted and Place, decides which picks
 * are accepted and how a copy is placed. The subclasses handle legend viewports, viewports of
 * other views, and schedule graphics.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using View = Autodesk.Revit.DB.View;

namespace soldeTia
{
    /// <summary>
    /// The three Replicate commands share this code: on the active sheet the user clicks the
    /// element, checks the other sheets in SheetsForm, and the element is placed on each checked
    /// sheet at the same location, in one Transaction.
    /// </summary>
    public abstract class MassCmd : IExternalCommand
    {
        /// <summary>
        /// Title is used as the caption of every message box and as the transaction name.
        /// </summary>
        protected abstract string Title { get; }
        protected abstract string Prompt { get; }
        protected abstract string WrongPick { get; }

        /// <summary>
        /// IsWanted is called once, on the picked element, before the sheet list is built. A false
        /// result shows WrongPick and ends the command with Cancelled.
        /// </summary>
        protected abstract bool IsWanted(Document doc, Element picked);

        /// <summary>
        /// Place is called once per checked sheet while the transaction is already started, so it
        /// must not start its own.
        /// </summary>
        protected abstract void Place(Document doc, Element picked, ViewSheet sheet);

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            Document doc = uidoc.Document;

            // Any active view that is not a sheet, such as a floor plan, gives null here and stops
            // the command.
            ViewSheet activeSheet = doc.ActiveView as ViewSheet;
            if (activeSheet == null)
            {
                MessageBox.Show("Please open the sheet on which the element is placed.", Title);
                return Result.Cancelled;
            }

            Element picked;
            try
            {
                // PickObject throws OperationCanceledException when the user cancels the pick, and
                // this becomes Cancelled.
                picked = doc.GetElement(uidoc.Selection.PickObject(ObjectType.Element, Prompt));
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Cancelled;
            }

            if (!IsWanted(doc, picked))
            {
                MessageBox.Show(WrongPick, Title);
                return Result.Cancelled;
            }

            // The active sheet is left out so the element is not placed on it again; the other
            // sheets are sorted by sheet number.
            List<ViewSheet> sheets = new FilteredElementCollector(doc).OfClass(typeof(ViewSheet)).Cast<ViewSheet>()
                .Where(s => s.Id != activeSheet.Id).OrderBy(s => s.SheetNumber).ToList();

            List<ViewSheet> checkedSheets;
            // The form is disposed when the block ends, so CheckedSheets is read before that.
            using (SheetsForm form = new SheetsForm(sheets))
            {
                if (form.ShowDialog() != DialogResult.OK) return Result.Cancelled;
                checkedSheets = form.CheckedSheets;
            }

            // If any Place call throws before Commit, disposing the uncommitted transaction rolls
            // back every placement made so far.
            using (Transaction t = new Transaction(doc))
            {
                t.Start(Title);
                // With no sheet checked, the loop does nothing and the empty transaction is still
                // committed.
                foreach (ViewSheet sheet in checkedSheets) Place(doc, picked, sheet);
                t.Commit();
            }

            return Result.Succeeded;
        }
    }

    [Transaction(TransactionMode.Manual)]
    public class MassLegCmd : MassCmd
    {
        protected override string Title { get { return "Replicate Legend"; } }
        protected override string Prompt { get { return "Click on the viewport containing your Legend"; } }
        protected override string WrongPick { get { return "Please click on a viewport containing a Legend."; } }

        protected override bool IsWanted(Document doc, Element picked)
        {
            Viewport vp = picked as Viewport;
            // The viewport's view is fetched only to read its type, and only Legend passes here.
            return vp != null && ((View)doc.GetElement(vp.ViewId)).ViewType == ViewType.Legend;
        }

        protected override void Place(Document doc, Element picked, ViewSheet sheet)
        {
            Viewport vp = (Viewport)picked;
            // The same legend view id is placed on every checked sheet, with no copy made.
            Viewport.Create(doc, sheet.Id, vp.ViewId, vp.GetBoxCenter());
        }
    }

    [Transaction(TransactionMode.Manual)]
    public class MassViewCmd : MassCmd
    {
        protected override string Title { get { return "Replicate View"; } }
        protected override string Prompt { get { return "Click on the viewport containing your View"; } }
        protected override string WrongPick { get { return "Please click on a viewport containing a View other than a Legend."; } }

        protected override bool IsWanted(Document doc, Element picked)
        {
            Viewport vp = picked as Viewport;
            // This is the opposite of MassLegCmd's test: any view type except Legend passes.
            return vp != null && ((View)doc.GetElement(vp.ViewId)).ViewType != ViewType.Legend;
        }

        /// <summary>
        /// A view can stand on one sheet only, so it is duplicated with its detailing first.
        /// </summary>
        protected override void Place(Document doc, Element picked, ViewSheet sheet)
        {
            Viewport vp = (Viewport)picked;
            // Each checked sheet gets its own duplicate, so checking three sheets creates three
            // new views.
            ElementId copyId = ((View)doc.GetElement(vp.ViewId)).Duplicate(ViewDuplicateOption.WithDetailing);
            Viewport.Create(doc, sheet.Id, copyId, vp.GetBoxCenter());
        }
    }

    [Transaction(TransactionMode.Manual)]
    public class MassSchedCmd : MassCmd
    {
        protected override string Title { get { return "Replicate Schedule"; } }
        protected override string Prompt { get { return "Click on the Schedule Graphic"; } }
        protected override string WrongPick { get { return "Please click on a Schedule Graphic."; } }

        protected override bool IsWanted(Document doc, Element picked)
        {
            // Only a schedule graphic passes; viewports and all other elements fail.
            return picked is ScheduleSheetInstance;
        }

        protected override void Place(Document doc, Element picked, ViewSheet sheet)
        {
            ScheduleSheetInstance si = (ScheduleSheetInstance)picked;
            // The same ScheduleId is placed again at the picked instance's Point, with no copy of
            // the schedule made.
            ScheduleSheetInstance.Create(doc, sheet.Id, si.ScheduleId, si.Point);
        }
    }
}
