/*
 * Copies the body rows of the active schedule view to the clipboard as tab-separated text, then
 * shows an InfoCenter balloon naming the schedule; in any other view type it shows a message and
 * cancels.
 */
#region Namespaces

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

using Microsoft.Win32;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;

#endregion

namespace lorriLix
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CopySchedule : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIApplication uiapp = commandData.Application;
            UIDocument uiDoc = uiapp.ActiveUIDocument;

            if (uiDoc.ActiveGraphicalView.ViewType != ViewType.Schedule)
            {
                System.Windows.Forms.MessageBox.Show("Please run this command in a Schedule View", "Copy schedule to clipboard");
                return Result.Cancelled;
            }

            ViewSchedule viewSchedule = uiDoc.ActiveGraphicalView as ViewSchedule;

            TableData scheduleData = viewSchedule.GetTableData();
            TableSectionData body = scheduleData.GetSectionData(SectionType.Body);

            int rowCount = body.NumberOfRows;
            int colCount = body.NumberOfColumns;
            string clipText = "";

            // For a 2-row, 3-column body the text is a<TAB>b<TAB>c<CR>d<TAB>e<TAB>f<CR>: columns
            // are joined by tabs with none trailing, and each row ends with a carriage return
            // only.
            for (int row = 0; row < rowCount; row++)
            {
                for (int col = 0; col < colCount; col++)
                {
                    try
                    {
                        clipText += viewSchedule.GetCellText(SectionType.Body, row, col);
                    }
                    catch
                    {
                        // A cell whose text cannot be read is replaced with a marker instead of
                        // being skipped, so later cells stay in their columns.
                        clipText += "[ERROR]";
                    }


                    if (col < colCount - 1) clipText += "\t";
                }
                clipText += "\r";
            }

            System.Windows.Forms.Clipboard.SetDataObject(clipText);

            // The balloon is only a notice; any failure is swallowed and the command still returns
            // Succeeded, since the clipboard already holds the data.
            try
            {
                Autodesk.Internal.InfoCenter.ResultItem ri = new Autodesk.Internal.InfoCenter.ResultItem();
                ri.Title = viewSchedule.Name;
                ri.Category = "Data copied to clipboard";
                ri.TooltipText = "Data copied to clipboard";

                Autodesk.Windows.ComponentManager.InfoCenterPaletteManager.ShowBalloon(ri);
            }
            catch
            {
            }

            return Result.Succeeded;
        }
    }
}
