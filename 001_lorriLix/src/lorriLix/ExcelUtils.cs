using System.Collections.Generic;
using System.IO;
using System.Linq;
using Excel = Microsoft.Office.Interop.Excel;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using lorriLix.Properties;

namespace lorriLix
{
    /// <summary>
    /// Excel side of the export commands: start Excel, open a workbook (the template from Settings
    /// when that file exists), write a schedule's Body cells from A1, then show or save it.
    /// </summary>
    public class ExcelUtils
    {
        public Excel.Application exApp;
        public Excel.Workbook exWB;
        private string[,] scheduleData;

        public bool OpenExcel()
        {
            try
            {
                exApp = new Excel.Application();
                return true;
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Excel could not be started.", "Export to Excel");
                return false;
            }
        }

        public void OpenNewWB()
        {
            if (!string.IsNullOrEmpty(Settings.Default.templatePath) && File.Exists(Settings.Default.templatePath))
                exWB = exApp.Workbooks.Open(Settings.Default.templatePath);
            else
                exWB = exApp.Workbooks.Add();
        }

        /// <summary>
        /// Reads the Body section as CopySchedule does: a cell that throws becomes "[ERROR]".
        /// </summary>
        public void GetScheduleData(ViewSchedule viewSchedule)
        {
            TableSectionData body = viewSchedule.GetTableData().GetSectionData(SectionType.Body);
            scheduleData = new string[body.NumberOfRows, body.NumberOfColumns];

            for (int row = 0; row < body.NumberOfRows; row++)
            {
                for (int col = 0; col < body.NumberOfColumns; col++)
                {
                    try
                    {
                        scheduleData[row, col] = viewSchedule.GetCellText(SectionType.Body, row, col);
                    }
                    catch
                    {
                        scheduleData[row, col] = "[ERROR]";
                    }
                }
            }
        }

        public void ImportToExcel(Excel.Worksheet sheet)
        {
            for (int row = 0; row < scheduleData.GetLength(0); row++)
                for (int col = 0; col < scheduleData.GetLength(1); col++)
                    sheet.Cells[row + 1, col + 1] = scheduleData[row, col];

            if (Settings.Default.autoFitCol) sheet.Columns.AutoFit();
        }

        public void ShowExcel()
        {
            exApp.Visible = true;
        }

        /// <summary>
        /// Saves the workbook to the path and closes it, without showing Excel.
        /// </summary>
        public void SaveAndClose(string path)
        {
            exWB.SaveAs(path);
            exWB.Close();
        }

        /// <summary>
        /// The schedules selected in the project browser, in selection order. With none, a message
        /// asks for them and the list is empty.
        /// </summary>
        public static List<ViewSchedule> GetSelectedSchedules(UIDocument uiDoc)
        {
            List<ViewSchedule> schedules = uiDoc.Selection.GetElementIds()
                .Select(id => uiDoc.Document.GetElement(id)).OfType<ViewSchedule>().ToList();
            if (schedules.Count == 0)
                System.Windows.Forms.MessageBox.Show("Please select schedules in the project browser first.", "Export to Excel");
            return schedules;
        }
    }
}
