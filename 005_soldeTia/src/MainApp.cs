/*
 * Registers a Revit add-in that, at startup, builds one ribbon panel with three push buttons, each
 * of which launches a command class from this same assembly. OnStartup stores the
 * UIControlledApplication and passes it to a MainAppUtils helper, which calls CreatePangolinButton
 * and creates the "Replicate on Sheets" panel. It then adds the Legend, View and Schedule buttons
 * with tooltips, icons, long descriptions and one shared contextual help object. OnShutdown only
 * reports success.
 */
using Autodesk.Revit.UI;
using garnoDex;

namespace soldeTia
{
    class MainApp : IExternalApplication
    {
        /// <summary>
        /// Built from the application in OnStartup, so it stays null until Revit calls that method.
        /// </summary>
        private MainAppUtils fenvitecUtils;

        private UIControlledApplication app;

        /// <summary>    
        /// Path of this assembly.
        /// </summary>    
        private static string ExecutingAssemblyPath = System.Reflection.Assembly.GetExecutingAssembly().Location;

        /// <summary>
        /// These fields are assigned only in OnStartup; each holds the item returned by the panel's
        /// AddItem.
        /// </summary>
        public PushButton pushButton1;
        public PushButton pushButton2;
        public PushButton pushButton3;

        /// <summary>
        /// A single help object is created once and shared by all three buttons.
        /// </summary>
        ContextualHelp help;

        // ----------- Application Startup
        /// <summary>    
        /// Event to Startup Revit.
        /// </summary>
        /// <param name="app_">Full Revit UIControlledApplication</param>    
        public Result OnStartup(UIControlledApplication app_)
        {
            this.app = app_;
            fenvitecUtils = new MainAppUtils(app);

            fenvitecUtils.CreatePangolinButton();
            help = MainAppUtils.CreateContextualHelp();
            RibbonPanel ribbonPanel = fenvitecUtils.CreatePanel("Replicate on Sheets");

            // The Legend button.
            pushButton1 = ribbonPanel.AddItem(new PushButtonData("Replicate Legend", "Replicate\nLegend", ExecutingAssemblyPath, "soldeTia.MassLegCmd")) as PushButton;
            // In the PushButtonData, the fourth argument is the full class name that Revit loads
            // from ExecutingAssemblyPath when the button is clicked, and \n in the caption splits
            // the label over two lines.
            pushButton1.ToolTip = "This tool allows you to select a Legend on the active sheet, and replicate it on multiple other sheets at the same location.";
            pushButton1.SetContextualHelp(help);
            // Icons are read from embedded resources by their full manifest name; the 32 variant
            // goes to LargeImage and the 16 variant to Image.
            pushButton1.LargeImage = MainAppUtils.GetEmbeddedImage("soldeTia.Resources.iconeLegend32.png");
            pushButton1.Image = MainAppUtils.GetEmbeddedImage("soldeTia.Resources.iconeLegend16.png");
            pushButton1.LongDescription = "First, open the sheet on which your Legend is placed. Start the add-in and click on the Viewport containing your Legend. Then, you will be asked to check the sheets on which you want to replicate it.";
            

            // The View button.
            pushButton2 = ribbonPanel.AddItem(new PushButtonData("Replicate View", "Replicate\nView", ExecutingAssemblyPath, "soldeTia.MassViewCmd")) as PushButton;
            pushButton2.ToolTip = "This tool allows you to select a View on the active sheet, and replicate it on multiple other sheets at the same location. To do so, the selected View will be duplicated.";
            pushButton2.SetContextualHelp(help);
            pushButton2.LargeImage = MainAppUtils.GetEmbeddedImage("soldeTia.Resources.iconeView32.png");
            pushButton2.Image = MainAppUtils.GetEmbeddedImage("soldeTia.Resources.iconeView16.png");
            pushButton2.LongDescription = "First, open the sheet on which your View is placed. Start the add-in and click on the Viewport containing your View. Then, you will be asked to check the sheets on which you want to replicate it.";

            // The Schedule button.
            pushButton3 = ribbonPanel.AddItem(new PushButtonData("Replicate Schedule", "Replicate\nSchedule", ExecutingAssemblyPath, "soldeTia.MassSchedCmd")) as PushButton;
            pushButton3.ToolTip = "This tool allows you to select a Schedule Graphic on the active sheet, and replicate it on multiple other sheets at the same location.";
            pushButton3.SetContextualHelp(help);
            pushButton3.LargeImage = MainAppUtils.GetEmbeddedImage("soldeTia.Resources.iconeSchedule32.png");
            pushButton3.Image = MainAppUtils.GetEmbeddedImage("soldeTia.Resources.iconeSchedule16.png");
            pushButton3.LongDescription = "First, open the sheet on which your Schedule is placed. Start the add-in and click on the desired Schedule Graphic. Then, you will be asked to check the sheets on which you want to replicate it.";

            // Succeeded tells Revit the add-in loaded and its ribbon items should stay.
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            // Startup creates nothing that must be released here.
            return Result.Succeeded;
        }
    }
}
