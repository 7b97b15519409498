using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace garnoDex
{
    /// <summary>
    /// "Get more apps": opens the same web site as the dialogs' site link.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class WebsiteCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            MainFormUtils.OpenWebsite("http://addins.example");
            return Result.Succeeded;
        }
    }
}
