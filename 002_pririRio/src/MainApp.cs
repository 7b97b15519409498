/*
 * Builds a Revit ribbon entry when the add-in loads: a panel holding a pulldown whose three push
 * buttons each launch a command class from this same assembly. OnStartup first has the helper add
 * the pangolin button, then makes one contextual-help object and shares it with the pulldown and
 * all three buttons. The buttons differ only in the command class they name; their tooltips and
 * descriptions are identical.
 */
using Autodesk.Revit.UI;
using garnoDex;
using System.Reflection;

namespace pririRio
{
    internal class MainApp : IExternalApplication
    {
        private MainAppUtils fenvitecUtils;
        /// <summary>
        /// PushButtonData needs the path of the DLL that holds the command class, so this one
        /// static path is passed to all three buttons.
        /// </summary>
        private static string ExecutingAssemblyPath = Assembly.GetExecutingAssembly().Location;
        private UIControlledApplication app;
        private ContextualHelp help;
        private PushButton pushButton1;
        private PushButton pushButton2;
        private PushButton pushButton3;
        /// <summary>
        /// Keeps the Revit application in a field before building the helper, which uses it to
        /// create the panel and the pangolin button.
        /// </summary>
        public Result OnStartup(UIControlledApplication app_)
        {
            app = app_;
            fenvitecUtils = new MainAppUtils(app);

            //Call the method to create the pangolin button
            fenvitecUtils.CreatePangolinButton();

            // Made once and reused for all four ribbon items, so any change to the help target
            // affects every one of them.
            help = MainAppUtils.CreateContextualHelp();

            RibbonPanel panel_LinksVisibility = fenvitecUtils.CreatePanel("BrideVia");

            //Pulldown button
            PulldownButtonData pulldownButtonData_LinksVisibility = new PulldownButtonData("Options", "RVT/IFC/CAD Link\nVisibility Manager");
            // AddItem returns RibbonItem, so the cast yields null if the item is not a pulldown;
            // every later use of pulldownButton_LinksVisibility depends on it being non-null.
            PulldownButton pulldownButton_LinksVisibility = panel_LinksVisibility.AddItem(pulldownButtonData_LinksVisibility) as PulldownButton;
            pulldownButton_LinksVisibility.ToolTip = "This tool allows you to hide or unhide a link (RVT model, IFC model or CAD import) in several views at once.";
            pulldownButton_LinksVisibility.LongDescription = "Select the desired link in the add-in interface, then use the checkboxes in the view browser to hide or unhide the link instance.";
            pulldownButton_LinksVisibility.SetContextualHelp(help);

            pulldownButton_LinksVisibility.LargeImage = MainAppUtils.GetEmbeddedImage("pririRio.Resources.linkVisib32.png");
            pulldownButton_LinksVisibility.Image = MainAppUtils.GetEmbeddedImage("pririRio.Resources.linkVisib16.png");

            // The fourth argument must be the namespace-qualified name of a command class in this
            // assembly. A mismatch still compiles and only fails when the button is clicked.
            PushButtonData RVTvisib_tool = new PushButtonData("Manage RVT bridevia", "Manage RVT bridevia",
                ExecutingAssemblyPath, "pririRio.RVTVisibilityCmd");

            //Add a push button below pulldown
            pushButton1 = pulldownButton_LinksVisibility.AddPushButton(RVTvisib_tool);

            pushButton1.ToolTip = "This tool allows you to hide or unhide a link (RVT model, IFC model or CAD import) in several views at once.";
            pushButton1.LongDescription = "Select the desired link in the add-in interface, then use the checkboxes in the view browser to hide or unhide the link instance.";
            pushButton1.SetContextualHelp(help);

            PushButtonData IFCvisib_tool = new PushButtonData("Manage IFC bridevia", "Manage IFC bridevia",
                ExecutingAssemblyPath, "pririRio.IFCVisibilityCmd");

            //Add a push button below pulldown
            pushButton2 = pulldownButton_LinksVisibility.AddPushButton(IFCvisib_tool);

            // The IFC button reuses the pulldown's text word for word, so users see the same
            // tooltip on every button.
            pushButton2.ToolTip = "This tool allows you to hide or unhide a link (RVT model, IFC model or CAD import) in several views at once.";
            pushButton2.LongDescription = "Select the desired link in the add-in interface, then use the checkboxes in the view browser to hide or unhide the link instance.";
            pushButton2.SetContextualHelp(help);



            // The CAD button follows the same pattern; only its name and command class differ.
            PushButtonData CADvisib_tool = new PushButtonData("Manage CAD bridevia", "Manage CAD bridevia",
                ExecutingAssemblyPath, "pririRio.CADVisibilityCmd");

            //Add a push button below pulldown
            pushButton3 = pulldownButton_LinksVisibility.AddPushButton(CADvisib_tool);

            pushButton3.ToolTip = "This tool allows you to hide or unhide a link (RVT model, IFC model or CAD import) in several views at once.";
            pushButton3.LongDescription = "Select the desired link in the add-in interface, then use the checkboxes in the view browser to hide or unhide the link instance.";
            pushButton3.SetContextualHelp(help);

            // An exception thrown above, such as from a null pulldown, leaves this method before
            // this return.
            return Result.Succeeded;

        }


        /// <summary>
        /// Nothing is released here, because no resources are opened during startup.
        /// </summary>
        public Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }


    }
}
