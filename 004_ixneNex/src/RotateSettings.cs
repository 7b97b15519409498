using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ixneNex
{
    /// <summary>
    /// "SoldeRo settings": sets the angle of each of the three shortcuts.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class RotateSettings : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            using (SettingsForm form = new SettingsForm())
            {
                form.ShowDialog();
            }

            return Result.Succeeded;
        }
    }
}
