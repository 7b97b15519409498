/*
 * Tests for the sydeNor MultisizeTags command, which works in a tag family from a selected label.
 * It makes one text type, one label and one family type per size in the grid, and sets a yes/no
 * parameter named VISIBILITY_ plus the type name to 1 only in its own type. The grid dg1 lists
 * names in column 0 and sizes in column 2. The buttons add rows, and the text boxes set the name
 * prefixes. The file also checks garnoDex.AlphanumComparatorFast, reached by reflection, and
 * WebsiteCmd, whose browser is swapped through the BROWSER variable.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace tests
{
    public class SydeNorTests
    {
        private const string Label =
            "<View id='1' name='Ref. Level' viewType='FloorPlan'/><TextElementType id='2' name='Label 2.5mm' size='{0}'/>" +
            "<TextElement id='3' name='Number' type='2'/>";

        private static Document Family(double sizeMm = 2.5, string units = "DUT_MILLIMETERS", string selection = "3")
        {
            // Sizes are given in millimetres and divided by 304.8 to store feet, so the default of
            // 2.5 mm becomes about 0.0082021 ft. The model also has one current family type, and
            // by default it selects label 3.
            return Host.Model(string.Format(Label, sizeMm / 304.8) + "<FamilyType name='Tag 2.5 mm' current='true'/>", "family='true' units='" + units + "' selection='" + selection + "'");
        }

        private static string[] Rows(Form form, int column)
        {
            return form.Get<DataGridView>("dg1").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[column].Value).ToArray();
        }

        [Fact]
        public void MultisizeTagsCreatesTextTypesFamilyTypesAndVisibility()
        {
            Document doc = Family();
            // Pressing button2 twice adds two sizes, and button1 then creates them.
            Assert.Equal(Result.Succeeded, Host.Run("sydeNor", "sydeNor.MultisizeTags", doc,
                f => { f.Press("button2"); f.Press("button2"); f.Press("button1"); }));

            var sizes = new FilteredElementCollector(doc).OfClass(typeof(TextElementType))
                .ToDictionary(t => t.Name, t => Math.Round(t.get_Parameter(BuiltInParameter.TEXT_SIZE).AsDouble() * 304.8, 6));
            // The original type "Label 2.5mm" ends up named "Label 2.5 mm", matching the two new
            // ones.
            Assert.Equal(new[] { "Label 2.5 mm", "Label 3 mm", "Label 3.5 mm" }, sizes.Keys.OrderBy(k => k));
            Assert.Equal(3.5, sizes["Label 3.5 mm"]);
            Assert.Equal(3, new FilteredElementCollector(doc).OfClass(typeof(TextElement)).Count());
            // Each family type must show only its own label, with its own visibility parameter at
            // 1 and the other two at 0.
            foreach (FamilyType type in doc.FamilyManager.Types)
                foreach (string name in new[] { "Tag 2.5 mm", "Tag 3 mm", "Tag 3.5 mm" })
                    Assert.Equal(type.Name == name ? 1 : 0, type.values["VISIBILITY_" + name]);
            Assert.Equal("Tag 2.5 mm", doc.FamilyManager.CurrentType.Name);
        }

        [Fact]
        public void SizeStepsAddRowsWithoutDuplicatesOrZero()
        {
            Host.Run("sydeNor", "sydeNor.MultisizeTags", Family(), f =>
            {
                DataGridView dg = f.Get<DataGridView>("dg1");
                // One press from the 2.5 source adds a "3.0" row, and sizes are shown with one
                // decimal.
                f.Press("button2");
                Assert.Equal(new[] { "2.5", "3.0" }, Rows(f, 2).OrderBy(r => r));
                dg.CurrentCell = dg.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[2].Value == "3.0").Cells[2];
                // With the 3.0 cell current, button4 leaves the current cell on 2.5.
                f.Press("button4");
                Assert.Equal("2.5", dg.CurrentCell.Value);
                f.Get<NumericUpDown>("numericUpDown2").Value = 2.5M;
                f.Press("button4");
                // With the step numericUpDown2 set to 2.5, another press still leaves two rows, so
                // no duplicate or zero size is added.
                Assert.Equal(2, Rows(f, 2).Length);
                // A typed size that is not positive, or that another row has, is reverted.
                DataGridViewCell added = dg.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[2].Value == "3.0").Cells[2];
                foreach (string typed in new[] { "0", "2.5" })
                {
                    dg.CurrentCell = added;
                    dg.BeginEdit(true);
                    dg.EditingControl.Text = typed;
                    dg.EndEdit();
                    // After both typed values, the cell still holds the 3.0 it had.
                    Assert.Equal("3.0", added.Value);
                }
                f.Close();
            });
        }

        [Fact]
        public void AlphanumComparatorSortsSizesByNumber()
        {
            // The comparer type is looked up by name in the sydeNor assembly.
            var comparer = (System.Collections.IComparer)Activator.CreateInstance(
                typeof(sydeNor.MainForm).Assembly.GetType("garnoDex.AlphanumComparatorFast"));
            // Comparing by number puts 10.0 after 9.5, whereas a plain character comparison would
            // put "10.0" first because '1' sorts before '9'.
            Assert.True(comparer.Compare("10.0", "9.5") > 0);
            // A string that is a prefix of another sorts first.
            Assert.True(comparer.Compare("2.5", "2.5 mm") < 0);
            Assert.Equal(0, comparer.Compare("3.0", "3.0"));
        }

        [Fact]
        public void NamingModesAndInchUnits()
        {
            // A size of 25.4/32 mm is 1/32 inch, about 0.03125", and with inch units the names
            // show it as 0.03".
            Host.Run("sydeNor", "sydeNor.MultisizeTags", Family(25.4 / 32, "DUT_FEET_FRACTIONAL_INCHES"), f =>
            {
                f.Press("button2");
                Assert.Equal(new[] { "Tag 0.03\"", "Tag 0.05\"" }, Rows(f, 0).OrderBy(r => r));
                f.Get<TextBox>("textBox1").Text = "Big ";
                // Changing textBox1 renames every row at once.
                Assert.Equal(new[] { "Big 0.03\"", "Big 0.05\"" }, Rows(f, 0).OrderBy(r => r));
                // radioButton4 disables the prefix box and makes the name column editable.
                f.Get<RadioButton>("radioButton4").Checked = true;
                Assert.False(f.Get<TextBox>("textBox1").Enabled);
                Assert.False(f.Get<DataGridView>("dg1").Columns[0].ReadOnly);
                f.Close();
            });
        }

        [Fact]
        public void SourceRowNeedsANewSizeThenTakesTheNewNames()
        {
            Document doc = Host.Model(string.Format(Label, 2.5 / 304.8) + "<FamilyType name='Tag 2.5 mm' current='true'/><FamilyType name='Big 2.5 mm'/>",
                "family='true' units='DUT_MILLIMETERS' selection='3'");
            Host.Run("sydeNor", "sydeNor.MultisizeTags", doc, f =>
            {
                // Pressing button1 before any new size is added brings the first error message.
                f.Press("button1");
                f.Get<TextBox>("textBox1").Text = "Big ";
                f.Press("button2");
                // The name of another type: nothing is created and the dialog stays open.
                f.Press("button1");
                f.Get<TextBox>("textBox1").Text = "Small ";
                f.Get<TextBox>("textBox2").Text = "Text ";
                // With new prefixes that clash with no existing type, button1 succeeds.
                f.Press("button1");
            }, Host.Message("ObdeVex - Error"), Host.Message("ObdeVex - Error"));
            // The source type itself is renamed to the new prefix and keeps its own visibility at
            // 1.
            Assert.Equal("Small 2.5 mm", doc.FamilyManager.CurrentType.Name);
            Assert.Equal(1, doc.FamilyManager.CurrentType.values["VISIBILITY_Small 2.5 mm"]);
            // The existing text type 2 is renamed with the textBox2 prefix.
            Assert.Equal("Text 2.5 mm", doc.GetElement(new ElementId(2)).Name);
            // The three types are the renamed source, the untouched Big 2.5 mm, and the one new
            // size.
            Assert.Equal(3, doc.FamilyManager.Types.Count);
        }

        [Fact]
        public void RefusesOutsideFamilyOrWithoutLabel()
        {
            // The cases are a model that is not a family, a family with nothing selected, and a
            // family whose selection is view 1 rather than a label. The last case expects a
            // caption without the dash.
            var cases = new[]
            {
                Tuple.Create(Host.Model(string.Format(Label, 0.01), "selection='3'"), "ObdeVex - Error"),
                Tuple.Create(Family(selection: ""), "ObdeVex - Error"),
                Tuple.Create(Family(selection: "1"), "ObdeVex Error")
            };
            foreach (var c in cases)
            {
                // The whole model is serialised before and after each run, so any change at all
                // fails the test.
                string before = c.Item1.ToXml().ToString();
                Host.Run("sydeNor", "sydeNor.MultisizeTags", c.Item1, Host.Message(c.Item2));
                Assert.Equal(before, c.Item1.ToXml().ToString());
            }
        }

        [Fact]
        public void WebsiteCmdOpensSite()
        {
            string script = Path.GetTempFileName(), opened = script + ".url";
            // The script writes its first argument to the .url file, so the test can read which
            // address the command opened.
            File.WriteAllText(script, "#!/bin/sh\necho \"$1\" > " + opened + "\n");
            Process.Start("chmod", "+x " + script).WaitForExit();
            Environment.SetEnvironmentVariable("BROWSER", script);
            Assert.Equal(Result.Succeeded, Host.Run("soldeTia", "garnoDex.WebsiteCmd", Host.Model("")));
            // The browser runs apart from the test, so the test polls up to 50 times at 100 ms,
            // about 5 seconds, for the file to appear.
            for (int i = 0; i < 50 && !File.Exists(opened); i++) Thread.Sleep(100);
            Assert.Equal("http://addins.example\n", File.ReadAllText(opened));
        }
    }
}
