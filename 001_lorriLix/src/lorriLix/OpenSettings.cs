using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;

namespace lorriLix
{
    /// <summary>
    /// "Settings / Info": the template and auto-fit choices that the next export reads.
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    [RegenerationAttribute(RegenerationOption.Manual)]
    public class OpenSettings : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            using (SettingsForm form = new SettingsForm())
            {
                form.ShowDialog();
            }

            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }
}
