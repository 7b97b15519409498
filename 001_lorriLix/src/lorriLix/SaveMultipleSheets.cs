using System.Collections.Generic;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;

namespace lorriLix
{
    /// <summary>
    /// Saves the schedules selected in the project browser to one workbook, one worksheet per
    /// schedule named after it, in selection order.
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    [RegenerationAttribute(RegenerationOption.Manual)]
    public class SaveMultipleSheets : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            List<ViewSchedule> schedules = ExcelUtils.GetSelectedSchedules(commandData.Application.ActiveUIDocument);
            if (schedules.Count == 0)
            {
                return Autodesk.Revit.UI.Result.Cancelled;
            }

            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Filter = "Excel workbook (*.xlsx)|*.xlsx";
            if (saveDialog.ShowDialog() != DialogResult.OK)
            {
                return Autodesk.Revit.UI.Result.Cancelled;
            }

            ExcelUtils tool = new ExcelUtils();

            if (tool.OpenExcel() == false)
            {
                return Autodesk.Revit.UI.Result.Failed;
            }

            tool.OpenNewWB();

            // The first schedule goes into the active sheet; each next one into a new sheet after
            // the last.
            Excel.Worksheet sheet = (Excel.Worksheet)tool.exWB.ActiveSheet;
            for (int i = 0; i < schedules.Count; i++)
            {
                if (i > 0)
                    sheet = (Excel.Worksheet)tool.exWB.Worksheets.Add(After: tool.exWB.Worksheets[tool.exWB.Worksheets.Count]);
                sheet.Name = schedules[i].Name;
                tool.GetScheduleData(schedules[i]);
                tool.ImportToExcel(sheet);
            }

            tool.SaveAndClose(saveDialog.FileName);
            tool.exApp.Quit();

            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }
}
