/*
 * Exports several schedules in one run. It gets the schedules from ExcelUtils.GetSelectedSchedules
 * and asks for a single folder. It then starts Excel once and, for each schedule, runs the same
 * open, load, import and save-and-close sequence on one ExcelUtils instance. Excel is quit once,
 * after the loop.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;

namespace lorriLix
{
    /// <summary>
    /// Saves each schedule selected in the project browser to its own workbook, named after the
    /// schedule, in a folder chosen by the user.
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    [RegenerationAttribute(RegenerationOption.Manual)]
    public class SaveMultipleFiles : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            List<ViewSchedule> schedules = ExcelUtils.GetSelectedSchedules(commandData.Application.ActiveUIDocument);
            // An empty selection returns Cancelled before the folder dialog opens.
            if (schedules.Count == 0)
            {
                return Autodesk.Revit.UI.Result.Cancelled;
            }

            FolderBrowserDialog folderDialog = new FolderBrowserDialog();
            if (folderDialog.ShowDialog() != DialogResult.OK)
            {
                return Autodesk.Revit.UI.Result.Cancelled;
            }

            ExcelUtils tool = new ExcelUtils();

            if (tool.OpenExcel() == false)
            {
                return Autodesk.Revit.UI.Result.Failed;
            }

            foreach (ViewSchedule viewSchedule in schedules)
            {
                // Each pass opens its own workbook and closes it in SaveAndClose, so one running
                // Excel serves the whole loop.
                tool.OpenNewWB();
                tool.GetScheduleData(viewSchedule);
                tool.ImportToExcel(tool.exWB.ActiveSheet);
                // Each path is the folder plus the schedule name plus .xlsx. For example, schedule
                // Doors in folder C:\Out is saved as C:\Out\Doors.xlsx.
                tool.SaveAndClose(Path.Combine(folderDialog.SelectedPath, viewSchedule.Name + ".xlsx"));
            }

            tool.exApp.Quit();

            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }
}
