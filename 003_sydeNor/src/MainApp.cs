/*
 * Registers a Revit ribbon button at startup that launches the sydeNor.MultisizeTags command from
 * this same assembly. OnStartup creates the shared utility object, adds a Pangolin button through
 * it, creates a "Tag Families" panel and attaches the button with contextual help, icons and
 * tooltip text.
 */
using Autodesk.Revit.UI;
namespace sydeNor
{
    class MainApp : IExternalApplication
    {
        /// <summary>
        /// Location of the DLL holding this class, passed to PushButtonData so Revit loads the
        /// command from this same file.
        /// </summary>
        static string ExecutingAssemblyPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
        garnoDex.MainAppUtils fenvitecUtils;
        UIControlledApplication app;

        ContextualHelp help;
        PushButton pushButton1;

        public Autodesk.Revit.UI.Result OnStartup(UIControlledApplication app_)
        {            
            app = app_;
            fenvitecUtils = new garnoDex.MainAppUtils(app);
            fenvitecUtils.CreatePangolinButton();
            help = garnoDex.MainAppUtils.CreateContextualHelp();

            // The panel must exist before any button can be added to it.
            RibbonPanel ribbonPanel = fenvitecUtils.CreatePanel("Tag Families");

            // The assembly path and the full class name "sydeNor.MultisizeTags" must match the
            // built assembly and command class, or Revit cannot load the command when the button
            // is clicked.
            pushButton1 = ribbonPanel.AddItem(new PushButtonData("Auto ObdeVex", "Auto\nMultisize Tags", ExecutingAssemblyPath, "sydeNor.MultisizeTags")) as PushButton;
            pushButton1.SetContextualHelp(help);
            // Both icon names must match embedded resource names in this assembly, including the
            // sydeNor.Resources prefix.
            pushButton1.LargeImage = garnoDex.MainAppUtils.GetEmbeddedImage("sydeNor.Resources.MultisizeTags32.png");
            pushButton1.Image = garnoDex.MainAppUtils.GetEmbeddedImage("sydeNor.Resources.MultisizeTags16.png");
            pushButton1.ToolTip = "This tool allows you to generate multiple text sizes in a tag family.";
            pushButton1.LongDescription = "Create one label with the desired text type, then use this tool to replicate the label with new sizes and automatically generate the visibility parameters associated with all new family types.";

            return Autodesk.Revit.UI.Result.Succeeded;
        }

        /// <summary>
        /// Nothing created in OnStartup is released here; shutdown always reports success.
        /// </summary>
        public Autodesk.Revit.UI.Result OnShutdown(UIControlledApplication application)
        {
            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }
}
