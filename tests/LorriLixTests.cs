using System.IO;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using Settings = lorriLix.Properties.Settings;

namespace tests
{
    public class LorriLixTests
    {
        public const string Schedules =
            "<View id='1' name='Level 1' viewType='FloorPlan'/>" +
            "<ViewSchedule id='2' name='Doors' viewType='Schedule'><Row><Cell>D1</Cell><Cell>Door</Cell><Cell>900</Cell></Row>" +
            "<Row><Cell>D2</Cell><Cell>Double door</Cell><Cell>1800</Cell></Row></ViewSchedule>" +
            "<ViewSchedule id='3' name='Rooms' viewType='Schedule'><Row><Cell>101</Cell><Cell>Office</Cell></Row></ViewSchedule>";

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
            Assert.Equal("D1\tDoor\t900\rD2\tDouble door\t1800\r", Clipboard.GetText());
        }

        [Fact]
        public void ScheduleCommandsRefuseOtherViews()
        {
            Document doc = Host.Model(Schedules, "activeView='1'");
            Assert.Equal(Result.Cancelled, Host.Run("lorriLix", "lorriLix.CopySchedule", doc, Host.Message("Copy schedule to clipboard")));
            Assert.Equal(Result.Cancelled, Host.Run("lorriLix", "lorriLix.OpenInExcel", doc, Host.Message("Copy schedule to clipboard")));
        }

        [Fact]
        public void OpenInExcelShowsScheduleInWorkbook()
        {
            Document doc = Host.Model(Schedules, "activeView='2'");
            string shown = Host.Output(() => Assert.Equal(Result.Succeeded, Host.Run("lorriLix", "lorriLix.OpenInExcel", doc)));
            Assert.Equal("Workbook Book1\n[Sheet1] widths 2 11 4\nD1\tDoor\t900\nD2\tDouble door\t1800\n", shown);
        }

        [Fact]
        public void OpenInExcelUsesTemplateAndAutoFitSetting()
        {
            string template = Path.GetTempFileName();
            File.WriteAllText(template, "[Report]\nold\told\told\told\n\n\nfooter\n");
            Settings.Default.templatePath = template;
            Settings.Default.autoFitCol = false;
            Document doc = Host.Model(Schedules, "activeView='3'");
            string shown = Host.Output(() => Host.Run("lorriLix", "lorriLix.OpenInExcel", doc));
            Assert.EndsWith("\n[Report]\n101\tOffice\told\told\n\n\nfooter\n", shown);
        }
    }
}
