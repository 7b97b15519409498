/*
 * Exports the active schedule view to one .xlsx workbook. It refuses other view types and asks the
 * user for a path. It then drives a single ExcelUtils instance in a fixed order: start Excel, open
 * a workbook, load the schedule, import it into the workbook's active sheet, save and close, then
 * quit Excel.
 */
using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;

namespace lorriLix
{
    /// <summary>
    /// Saves the active schedule's body to an Excel file chosen by the user, without showing Excel.
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    [RegenerationAttribute(RegenerationOption.Manual)]
    public class SaveActive : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uiDoc = commandData.Application.ActiveUIDocument;

            // Any other active view type stops here with Cancelled, before any dialog opens or
            // Excel starts.
            if (uiDoc.ActiveGraphicalView.ViewType != ViewType.Schedule)
            {
                MessageBox.Show("Please run this command in a Schedule View", "Copy schedule to clipboard");
                return Autodesk.Revit.UI.Result.Cancelled;
            }

            ViewSchedule viewSchedule = uiDoc.ActiveGraphicalView as ViewSchedule;

            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Filter = "Excel workbook (*.xlsx)|*.xlsx";
            // The schedule name is the suggested file name, and the filter limits the choice to
            // .xlsx.
            saveDialog.FileName = viewSchedule.Name;
            // If the dialog is cancelled, the command returns Cancelled, so Excel starts only once
            // a path is chosen.
            if (saveDialog.ShowDialog() != DialogResult.OK)
            {
                return Autodesk.Revit.UI.Result.Cancelled;
            }

            ExcelUtils tool = new ExcelUtils();

            // OpenExcel reports failure as false, and the command then returns Failed without
            // opening a workbook.
            if (tool.OpenExcel() == false)
            {
                return Autodesk.Revit.UI.Result.Failed;
            }

            tool.OpenNewWB();
            tool.GetScheduleData(viewSchedule);
            tool.ImportToExcel(tool.exWB.ActiveSheet);
            tool.SaveAndClose(saveDialog.FileName);
            tool.exApp.Quit();

            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }
}
