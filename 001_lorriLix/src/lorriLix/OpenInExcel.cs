/*
 * Revit command that opens the active schedule in a new Excel workbook, using ExcelUtils for each
 * step: start Excel, create a workbook, read the schedule, write it to the active sheet, then show
 * the window.
 */
using Excel = Microsoft.Office.Interop.Excel;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using System.Windows;
using lorriLix.Properties;

namespace lorriLix
{
    [TransactionAttribute(TransactionMode.Manual)]
    [RegenerationAttribute(RegenerationOption.Manual)]
    public class OpenInExcel : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIApplication uiapp = commandData.Application;
            UIDocument uiDoc = uiapp.ActiveUIDocument;

            if (uiDoc.ActiveGraphicalView.ViewType != ViewType.Schedule)
            {
                System.Windows.Forms.MessageBox.Show("Please run this command in a Schedule View", "Copy schedule to clipboard");
                return Autodesk.Revit.UI.Result.Cancelled;
            }

            ExcelUtils tool = new ExcelUtils();

            //Open Excel
            if (tool.OpenExcel() == false)
            {
                // If Excel cannot be started the command fails and no workbook is created.
                return Autodesk.Revit.UI.Result.Failed;
            }

            tool.OpenNewWB();
            tool.GetScheduleData(uiDoc.ActiveGraphicalView as ViewSchedule);
            // exWB is read only after OpenNewWB has run, and the sheet is filled only after
            // GetScheduleData has read the schedule.
            tool.ImportToExcel(tool.exWB.ActiveSheet);

            tool.ShowExcel();

            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }
}
