/*
 * Tests for the soldeTia commands that copy a legend, a view or a schedule from the active sheet
 * onto other sheets at the same position. In Sheets, sheet 10 holds legend viewport 20, plan
 * viewport 21 and schedule instance 22, while sheets 11 to 13 are empty. Replicate feeds the
 * picked element's id through Console.In, where the PickObject stub reads it, and Check ticks
 * target sheets in the dialog. Placed then describes only the elements with ids above 22, which
 * are the ones a command created.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace tests
{
    public class SoldeTiaTests
    {
        private const string Sheets =
            "<View id='1' name='Level 1' viewType='FloorPlan'/><View id='2' name='Legend' viewType='Legend'/>" +
            "<ViewSchedule id='3' name='Doors' viewType='Schedule'/>" +
            "<ViewSheet id='10' name='Plans' number='A101' viewType='DrawingSheet'/><ViewSheet id='11' name='Sections' number='A102' viewType='DrawingSheet'/>" +
            "<ViewSheet id='12' name='Details' number='A103' viewType='DrawingSheet'/><ViewSheet id='13' name='Lists' number='A104' viewType='DrawingSheet'/>" +
            "<Viewport id='20' sheet='10' view='2' center='0.2 0.1 0'/><Viewport id='21' sheet='10' view='1' center='0.5 0.4 0'/>" +
            "<ScheduleSheetInstance id='22' sheet='10' schedule='3' at='0.7 0.6 0'/>";

        private static Result Replicate(Document doc, string command, string pick, params Action<Form>[] dialogs)
        {
            // The old reader is restored in finally, so input is put back even if the command
            // throws and later tests do not read this pick.
            TextReader old = Console.In;
            Console.SetIn(new StringReader(pick));
            try { return Host.Run("soldeTia", "soldeTia." + command, doc, dialogs); }
            finally { Console.SetIn(old); }
        }

        private static Action<Form> Check(params int[] items)
        {
            return f =>
            {
                CheckedListBox list = f.Get<CheckedListBox>("checkedListBox1");
                // The list offers the other sheets as "number - name", without the active sheet
                // A101. Index 0 is sheet 11, index 1 is sheet 12 and index 2 is sheet 13.
                Assert.Equal(new[] { "A102 - Sections", "A103 - Details", "A104 - Lists" }, list.Items.Cast<string>());
                foreach (int i in items) list.SetItemChecked(i, true);
                f.Press("button1");
            };
        }

        private static string Placed<T>(Document doc, Func<T, string> describe) where T : Element
        {
            return string.Join("; ", new FilteredElementCollector(doc).OfClass(typeof(T)).Cast<T>().Where(e => e.Id.IntegerValue > 22).Select(describe));
        }

        [Fact]
        public void MassLegCmdPlacesLegendOnCheckedSheets()
        {
            Document doc = Host.Model(Sheets, "activeView='10'");
            Assert.Equal(Result.Succeeded, Replicate(doc, "MassLegCmd", "20\n", Check(0, 2)));
            // The legend view 2 itself is placed on sheets 11 and 13 at the picked viewport's
            // centre of 0.2 0.1 0.
            Assert.Equal("11 2 0.2 0.1 0; 13 2 0.2 0.1 0", Placed<Viewport>(doc, v => v.SheetId + " " + v.ViewId + " " + v.GetBoxCenter()));
        }

        [Fact]
        public void MassViewCmdPlacesDuplicatedViewOnCheckedSheets()
        {
            Document doc = Host.Model(Sheets, "activeView='10'");
            Assert.Equal(Result.Succeeded, Replicate(doc, "MassViewCmd", "21\n", Check(1, 2)));
            // Each checked sheet gets its own copy of Level 1, named Copy 1 and Copy 2 in sheet
            // order, at the picked centre of 0.5 0.4 0.
            Assert.Equal("12 Level 1 Copy 1 0.5 0.4 0; 13 Level 1 Copy 2 0.5 0.4 0",
                Placed<Viewport>(doc, v => v.SheetId + " " + doc.GetElement(v.ViewId).Name + " " + v.GetBoxCenter()));
        }

        [Fact]
        public void MassSchedCmdPlacesScheduleOnCheckedSheets()
        {
            Document doc = Host.Model(Sheets, "activeView='10'");
            Assert.Equal(Result.Succeeded, Replicate(doc, "MassSchedCmd", "22\n", Check(0)));
            // The schedule is placed once, on sheet 11, at the picked instance's point of 0.7 0.6
            // 0.
            Assert.Equal("11 3 0.7 0.6 0", Placed<ScheduleSheetInstance>(doc, s => s.SheetId + " " + s.ScheduleId + " " + s.Point));
        }

        [Fact]
        public void WrongPickCancelledPickAndOtherViewsChangeNothing()
        {
            Document doc = Host.Model(Sheets, "activeView='10'");
            // Each command refuses a pick of the wrong kind: the plan viewport for a legend, and
            // the legend viewport for a view or a schedule.
            Assert.Equal(Result.Cancelled, Replicate(doc, "MassLegCmd", "21\n", Host.Message("Replicate Legend")));
            Assert.Equal(Result.Cancelled, Replicate(doc, "MassViewCmd", "20\n", Host.Message("Replicate View")));
            Assert.Equal(Result.Cancelled, Replicate(doc, "MassSchedCmd", "20\n", Host.Message("Replicate Schedule")));
            // Empty input stands for Esc, so the result is Cancelled and no message is expected.
            Assert.Equal(Result.Cancelled, Replicate(doc, "MassSchedCmd", ""));
            Assert.Equal(Result.Cancelled, Replicate(doc, "MassSchedCmd", "22\n", f => f.Press("button2")));
            // Here the active view is floor plan 1 rather than a sheet, and this model is separate
            // from doc.
            Assert.Equal(Result.Cancelled, Replicate(Host.Model(Sheets, "activeView='1'"), "MassLegCmd", "20\n", Host.Message("Replicate Legend")));
            // The first model still has its original 10 elements: 1, 2, 3, 10 to 13, and 20 to 22.
            Assert.Equal(10, doc.elements.Count);
        }
    }
}
