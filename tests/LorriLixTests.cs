/*
 * Tests for the lorriLix schedule commands: copying to the clipboard, opening in Excel, saving one
 * or several schedules, and the settings form. Schedules holds floor plan 1 and two schedules,
 * Doors (id 2, three columns) and Rooms (id 3, two columns), and the activeView and selection
 * attributes decide what each command sees. Workbooks are compared as text, with a "[sheet] widths
 * ..." line followed by tab-separated rows. This text is both printed by OpenInExcel, captured
 * through Host.Output, and written to the saved files.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using Settings = lorriLix.Properties.Settings;

namespace tests
{
    public class LorriLixTests
    {
        /// <summary>
        /// The expected widths are the longest cell text per column. For Doors these are "D1" = 2,
        /// "Double door" = 11 and "1800" = 4, giving "widths 2 11 4". For Rooms they are "101" = 3
        /// and "Office" = 6, giving "widths 3 6".
        /// </summary>
        public const string Schedules =
            "<View id='1' name='Level 1' viewType='FloorPlan'/>" +
            "<ViewSchedule id='2' name='Doors' viewType='Schedule'><Row><Cell>D1</Cell><Cell>Door</Cell><Cell>900</Cell></Row>" +
            "<Row><Cell>D2</Cell><Cell>Double door</Cell><Cell>1800</Cell></Row></ViewSchedule>" +
            "<ViewSchedule id='3' name='Rooms' viewType='Schedule'><Row><Cell>101</Cell><Cell>Office</Cell></Row></ViewSchedule>";

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with no template and
        /// with auto-fit on, whatever an earlier test saved.
        /// </summary>
        public LorriLixTests()
        {
            Settings.Default.templatePath = "";
            Settings.Default.autoFitCol = true;
        }

        [Fact]
        public void CopySchedulePutsBodyOnClipboard()
        {
            Document doc = Host.Model(Schedules, "activeView='2'");
            Assert.Equal(Result.Succeeded, Host.Run("lorriLix", "lorriLix.CopySchedule", doc));
            // Only the body rows are copied. Cells are joined by tabs and every row, including the
            // last, ends with a bare \r.
            Assert.Equal("D1\tDoor\t900\rD2\tDouble door\t1800\r", Clipboard.GetText());
        }

        [Fact]
        public void ScheduleCommandsRefuseOtherViews()
        {
            Document doc = Host.Model(Schedules, "activeView='1'");
            // OpenInExcel is expected to show the same "Copy schedule to clipboard" message as
            // CopySchedule when the active view is the floor plan.
            Assert.Equal(Result.Cancelled, Host.Run("lorriLix", "lorriLix.CopySchedule", doc, Host.Message("Copy schedule to clipboard")));
            Assert.Equal(Result.Cancelled, Host.Run("lorriLix", "lorriLix.OpenInExcel", doc, Host.Message("Copy schedule to clipboard")));
        }

        [Fact]
        public void OpenInExcelShowsScheduleInWorkbook()
        {
            Document doc = Host.Model(Schedules, "activeView='2'");
            string shown = Host.Output(() => Assert.Equal(Result.Succeeded, Host.Run("lorriLix", "lorriLix.OpenInExcel", doc)));
            // With no template, the output names a workbook Book1 with one sheet, Sheet1, and the
            // widths line appears because autoFitCol is true.
            Assert.Equal("Workbook Book1\n[Sheet1] widths 2 11 4\nD1\tDoor\t900\nD2\tDouble door\t1800\n", shown);
        }

        [Fact]
        public void OpenInExcelUsesTemplateAndAutoFitSetting()
        {
            string template = Path.GetTempFileName();
            // The template uses the same text form: a sheet named Report, a row of four "old"
            // cells, two empty rows, then a footer row.
            File.WriteAllText(template, "[Report]\nold\told\told\told\n\n\nfooter\n");
            Settings.Default.templatePath = template;
            Settings.Default.autoFitCol = false;
            Document doc = Host.Model(Schedules, "activeView='3'");
            string shown = Host.Output(() => Host.Run("lorriLix", "lorriLix.OpenInExcel", doc));
            // The two Rooms cells overwrite only the first two template cells, so the last two
            // stay "old". The empty rows and footer survive, and no widths line is written because
            // autoFitCol is false.
            Assert.EndsWith("\n[Report]\n101\tOffice\told\told\n\n\nfooter\n", shown);
        }
    
        /// <summary>
        /// Each call gives a fresh random folder under the temp path, so files left by other tests
        /// cannot change a file count or name check.
        /// </summary>
        private static string Folder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void SaveActiveWritesScheduleToChosenFile()
        {
            string file = Path.Combine(Folder(), "doors.xlsx");
            // The saved file holds the sheet text without the "Workbook" line that OpenInExcel
            // prints.
            Assert.Equal(Result.Succeeded, Host.Run("lorriLix", "lorriLix.SaveActive", Host.Model(Schedules, "activeView='2'"), Host.FileDialog(file, "Doors")));
            Assert.Equal("[Sheet1] widths 2 11 4\nD1\tDoor\t900\nD2\tDouble door\t1800\n", File.ReadAllText(file));
        }

        [Fact]
        public void SaveMultipleFilesWritesOneFilePerSelectedSchedule()
        {
            string folder = Folder();
            // The selection includes floor plan 1, which is skipped, so only the two schedules are
            // written, each to a file named after the schedule with .xlsx added.
            Document doc = Host.Model(Schedules, "activeView='1' selection='3 1 2'");
            Assert.Equal(Result.Succeeded, Host.Run("lorriLix", "lorriLix.SaveMultipleFiles", doc, Host.FolderDialog(folder)));
            // The file names are sorted because Directory.GetFiles gives no fixed order.
            Assert.Equal(new[] { "Doors.xlsx", "Rooms.xlsx" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal("[Sheet1] widths 3 6\n101\tOffice\n", File.ReadAllText(Path.Combine(folder, "Rooms.xlsx")));
        }

        [Fact]
        public void SaveMultipleSheetsWritesOneSheetPerScheduleInSelectionOrder()
        {
            string file = Path.Combine(Folder(), "all.xlsx");
            Document doc = Host.Model(Schedules, "activeView='1' selection='3 2'");
            Assert.Equal(Result.Succeeded, Host.Run("lorriLix", "lorriLix.SaveMultipleSheets", doc, Host.FileDialog(file)));
            // Rooms comes first even though its id is higher, because sheets follow the selection
            // order "3 2", and each sheet is named after its schedule.
            Assert.Equal("[Rooms] widths 3 6\n101\tOffice\n[Doors] widths 2 11 4\nD1\tDoor\t900\nD2\tDouble door\t1800\n", File.ReadAllText(file));
        }

        [Fact]
        public void OpenSettingsSavesChoicesForNextExportAndCancelKeepsThem()
        {
            string template = Path.Combine(Folder(), "template.xlsx");
            File.WriteAllText(template, "[Report]\ntitle\n");
            // Editing textBox1 and then pressing button2 must leave templatePath at the empty
            // value the constructor set, so this button discards the edit.
            Host.Run("lorriLix", "lorriLix.OpenSettings", Host.Model(""), f =>
            {
                f.Get<TextBox>("textBox1").Text = "changed";
                f.Press("button2");
            });
            Assert.Equal("", Settings.Default.templatePath);
            Host.Run("lorriLix", "lorriLix.OpenSettings", Host.Model(""), f =>
            {
                f.Get<TextBox>("textBox1").Text = template;
                f.Get<CheckBox>("checkBox1").Checked = false;
                f.Press("button1");
            });
            // The template row "title" is overwritten by the Rooms row and no widths line appears,
            // which shows that button1 stored both the template path and the unchecked auto-fit
            // for the next export.
            string shown = Host.Output(() => Host.Run("lorriLix", "lorriLix.OpenInExcel", Host.Model(Schedules, "activeView='3'")));
            Assert.EndsWith("[Report]\n101\tOffice\n", shown);
        }

        [Fact]
        public void SaveCommandsRefuseMissingSchedulesAndCancel()
        {
            // Neither the active view nor the selection holds a schedule. SaveActive reports this
            // with the clipboard message text, and the two multiple-save commands report it with
            // "Export to Excel".
            Document doc = Host.Model(Schedules, "activeView='1' selection='1'");
            Assert.Equal(Result.Cancelled, Host.Run("lorriLix", "lorriLix.SaveActive", doc, Host.Message("Copy schedule to clipboard")));
            Assert.Equal(Result.Cancelled, Host.Run("lorriLix", "lorriLix.SaveMultipleFiles", doc, Host.Message("Export to Excel")));
            Assert.Equal(Result.Cancelled, Host.Run("lorriLix", "lorriLix.SaveMultipleSheets", doc, Host.Message("Export to Excel")));
            doc = Host.Model(Schedules, "activeView='2' selection='2'");
            // With a schedule present, the dialog's Cancel button is found by its text, not its
            // name, and pressing it must give Cancelled.
            Assert.Equal(Result.Cancelled, Host.Run("lorriLix", "lorriLix.SaveActive", doc, f => f.Controls.OfType<Button>().First(b => b.Text == "Cancel").PerformClick()));
            Assert.Equal(Result.Cancelled, Host.Run("lorriLix", "lorriLix.SaveMultipleFiles", doc, f => f.Controls.OfType<Button>().First(b => b.Text == "Cancel").PerformClick()));
        }
    }
}
