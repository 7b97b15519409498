/*
 * Tests for the ixneNex add-in, which has a RotateSettings form that stores three angles in
 * Settings.Default and shortcut commands QRCmd1 to QRCmd3 that turn the selected elements by
 * angle1 to angle3. Instances builds one model of family instances and a plain element, and the
 * selection string picks which of them a command gets. Settings.Default is static and shared
 * between tests, so each test that reads the angles sets them first.
 */
using System;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using Settings = ixneNex.Properties.Settings;

namespace tests
{
    public class IxneNexTests
    {
        /// <summary>
        /// Ids 2 to 4 are family instances, each with a location point and a rotation in radians,
        /// while 5 is an Element with no location, so a selection of "2 3 5" mixes turnable and
        /// unturnable elements.
        /// </summary>
        private static Document Instances(string selection)
        {
            return Host.Model("<FamilyInstance id='2' name='Desk' point='10 0 0' rotation='0'/><FamilyInstance id='3' name='Chair' point='12 4 0' rotation='0.5'/>" +
                "<FamilyInstance id='4' name='Cabinet' point='-3 2 0' rotation='0'/><Element id='5' name='Wall'/>", "selection='" + selection + "'");
        }

        private static LocationPoint Location(Document doc, int id)
        {
            return (LocationPoint)doc.GetElement(new ElementId(id)).Location;
        }

        [Fact]
        public void RotateSettingsSavesTheThreeAngles()
        {
            Host.Run("ixneNex", "ixneNex.RotateSettings", Host.Model(""), f =>
            {
                f.Get<NumericUpDown>("numericUpDown1").Value = 30;
                f.Get<NumericUpDown>("numericUpDown2").Value = -45;
                f.Get<NumericUpDown>("numericUpDown3").Value = 120;
                f.Press("button1");
            });
            // The values 30, -45 and 120 typed into numericUpDown1 to numericUpDown3 must land in
            // angle1 to angle3 in that order once button1 is pressed.
            Assert.Equal(new[] { 30.0, -45, 120 }, new[] { Settings.Default.angle1, Settings.Default.angle2, Settings.Default.angle3 });
        }

        [Theory]
        [InlineData("ixneNex.QRCmd1", 90)]
        [InlineData("ixneNex.QRCmd2", -90)]
        [InlineData("ixneNex.QRCmd3", 180)]
        public void ShortcutTurnsSelectedElementsInPlaceByItsAngle(string command, double degrees)
        {
            // These are set here rather than relied on, because RotateSettingsSavesTheThreeAngles
            // writes other values to the same shared settings and tests may run in any order.
            Settings.Default.angle1 = 90;
            Settings.Default.angle2 = -90;
            Settings.Default.angle3 = 180;
            Document doc = Instances("2 3 5");
            Assert.Equal(Result.Succeeded, Host.Run("ixneNex", command, doc));
            // As an example, QRCmd2 with -90 degrees gives -π/2 ≈ -1.5708 for element 2 and 0.5 -
            // π/2 ≈ -1.0708 for element 3, so the angle is added to each element's own rotation,
            // and the comparison uses 9 decimals.
            Assert.Equal(degrees * Math.PI / 180, Location(doc, 2).Rotation, 9);
            Assert.Equal(0.5 + degrees * Math.PI / 180, Location(doc, 3).Rotation, 9);
            // The point is rounded to 9 places to absorb floating error, and it must stay at 12 4
            // 0, so element 3 turns about its own point and does not move.
            Assert.Equal("12 4 0", string.Join(" ", Math.Round(Location(doc, 3).Point.X, 9), Math.Round(Location(doc, 3).Point.Y, 9), Location(doc, 3).Point.Z));
            // Element 4 was not selected and keeps rotation 0, and element 5 still has no Location
            // after the command.
            Assert.Equal(0, Location(doc, 4).Rotation);
            Assert.Null(doc.GetElement(new ElementId(5)).Location);
        }

        [Fact]
        public void ShortcutWithNothingSelectedAsksForSelection()
        {
            // With nothing selected, the command must end as Cancelled after the message that
            // Host.Message("SoldeRo") handles.
            Assert.Equal(Result.Cancelled, Host.Run("ixneNex", "ixneNex.QRCmd1", Instances(""), Host.Message("SoldeRo")));
        }
    }
}
