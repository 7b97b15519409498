/*
 * Tests for the pririRio commands that set in which views a Revit, IFC or CAD link is hidden.
 * Links holds three ordinary views (1 to 3) and a template, a sheet and a schedule, which the view
 * list must leave out. AllLinks adds two Revit links, a Revit link whose name contains ".ifc.",
 * and a DWG import, where hiddenIn lists the view ids in which each one is hidden. Each run picks
 * the first listed link, flips two view checks and confirms, then checks which hiddenIn lists
 * changed.
 */
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace tests
{
    public class PririRioTests
    {
        private const string Links =
            "<View id='1' name='Level 1' viewType='FloorPlan'/><View id='2' name='Section A' viewType='Section'/><View id='3' name='{3D}' viewType='ThreeD'/>" +
            "<View id='4' name='Template' viewType='FloorPlan' template='true'/><ViewSheet id='5' name='Plans' number='A101' viewType='DrawingSheet'/>" +
            "<ViewSchedule id='6' name='Doors' viewType='Schedule'/>";

        /// <summary>
        /// Links 10, 12 and 13 start hidden in view 2, and link 11 is hidden nowhere.
        /// </summary>
        private const string AllLinks = Links +
            "<RevitLinkInstance id='10' name='Structure.rvt : 1' hiddenIn='2'/><RevitLinkInstance id='11' name='MEP.rvt : 1'/>" +
            "<RevitLinkInstance id='12' name='Site.ifc.RVT : 1' hiddenIn='2'/><ImportInstance id='13' name='Survey.dwg' hiddenIn='2'/>";

        [Theory]
        [InlineData("RVTVisibilityCmd", "Structure.rvt : 1|MEP.rvt : 1", 10)]
        [InlineData("IFCVisibilityCmd", "Site.ifc.RVT : 1", 12)]
        [InlineData("CADVisibilityCmd", "Survey.dwg", 13)]
        public void LinkIsHiddenExactlyInUncheckedViews(string command, string listed, int link)
        {
            Document doc = Host.Model(AllLinks);
            Assert.Equal(Result.Succeeded, Host.Run("pririRio", "pririRio." + command, doc, f =>
            {
                // The RVT list leaves out Site.ifc.RVT, which appears only under IFC, while the
                // DWG import appears only under CAD.
                Assert.Equal(listed, string.Join("|", f.Get<ListBox>("listBox1").Items.Cast<string>()));
                f.Get<ListBox>("listBox1").SelectedIndex = 0;
                CheckedListBox views = f.Get<CheckedListBox>("checkedListBox1");
                Assert.Equal("Level 1|Section A|{3D}", string.Join("|", views.Items.Cast<string>()));
                // A view is checked when the selected link is visible there. Each first-listed
                // link is hidden only in view 2, so the checks read true, false, true.
                Assert.Equal(new[] { true, false, true }, Enumerable.Range(0, 3).Select(views.GetItemChecked));
                // Unchecking Level 1 and checking Section A swaps the two states, so after button1
                // the link must be hidden in view 1 alone.
                views.SetItemChecked(0, false);
                views.SetItemChecked(1, true);
                f.Press("button1");
            }));
            Assert.Equal(new[] { 1 }, doc.GetElement(new ElementId(link)).hiddenIn);
            // Every other link keeps its original list: none for 11 and view 2 for the rest.
            foreach (int other in new[] { 10, 11, 12, 13 }.Where(i => i != link))
                Assert.Equal(other == 11 ? new int[0] : new[] { 2 }, doc.GetElement(new ElementId(other)).hiddenIn);
        }

        [Fact]
        public void NoLinkOfTheKindOrCancelChangesNothing()
        {
            Document doc = Host.Model(Links + "<RevitLinkInstance id='10' name='Structure.rvt : 1' hiddenIn='2'/>");
            // This model has only a Revit link, so the CAD and IFC commands find nothing of their
            // kind and end as Cancelled after their messages.
            Assert.Equal(Result.Cancelled, Host.Run("pririRio", "pririRio.CADVisibilityCmd", doc, Host.Message("Manage CAD bridevia")));
            Assert.Equal(Result.Cancelled, Host.Run("pririRio", "pririRio.IFCVisibilityCmd", doc, Host.Message("Manage IFC bridevia")));
            Assert.Equal(Result.Cancelled, Host.Run("pririRio", "pririRio.RVTVisibilityCmd", doc, f =>
            {
                f.Get<CheckedListBox>("checkedListBox1").SetItemChecked(0, false);
                // Unchecking a view and then pressing button2 must give Cancelled and leave link
                // 10 hidden in view 2 only.
                f.Press("button2");
            }));
            Assert.Equal(new[] { 2 }, doc.GetElement(new ElementId(10)).hiddenIn);
        }
    }
}
