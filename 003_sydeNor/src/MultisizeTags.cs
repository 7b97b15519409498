using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace sydeNor
{
    /// <summary>
    /// "Auto Multisize Tags": opens MainForm on the active document as a dialog. MainForm checks
    /// the document and the selected label itself, and writes the new sizes in its own Transaction.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class MultisizeTags : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            using (MainForm form = new MainForm(commandData.Application.ActiveUIDocument))
            {
                form.ShowDialog();
            }

            return Result.Succeeded;
        }
    }
}
