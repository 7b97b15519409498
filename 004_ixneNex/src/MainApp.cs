/*
 * Adds a Revit ribbon UI when Revit starts and does nothing at shutdown. OnStartup keeps the
 * application handle, lets MainAppUtils add one button and a "Quick Commands" panel, then fills a
 * pulldown with a settings command and three shortcut commands. Every push button reuses the
 * pulldown's contextual help, tooltip and long description. Each button names a command class by
 * its full name and points at this assembly's file, so Revit loads that class from here when the
 * button is clicked.
 */
using System.Reflection;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

using garnoDex;

namespace ixneNex
{
    class MainApp : IExternalApplication
    {
        /// <summary>
        /// Built from the stored application handle, so it can only be created in OnStartup.
        /// </summary>
        MainAppUtils fenvitecUtils;
        private UIControlledApplication app;
        /// <summary>
        /// One help object is created once and attached to the pulldown and all four push buttons.
        /// </summary>
        private ContextualHelp help;
        private PushButton pushButton1;
        private PushButton pushButton2;
        private PushButton pushButton3;
        private PushButton pushButton4;

        /// <summary>
        /// Path of the running DLL; every PushButtonData pairs it with a class name so Revit can
        /// find the command type.
        /// </summary>
        private static string ExecutingAssemblyPath
            = Assembly.GetExecutingAssembly().Location;

        public Result OnStartup(UIControlledApplication app_)
        {
            // The handle must be stored before MainAppUtils is built, because the constructor
            // receives it.
            app = app_;
            fenvitecUtils = new MainAppUtils(app);
            fenvitecUtils.CreatePangolinButton();

            help = MainAppUtils.CreateContextualHelp();

            // Add a new ribbon panel
            RibbonPanel panel = fenvitecUtils.CreatePanel("Quick Commands");
            // "Options" is the internal name and must be unique within the panel; "SoldeRo" is
            // the visible caption.
            PulldownButtonData pulldownButtonData =
                new PulldownButtonData("Options", "SoldeRo");
            // AddItem returns a general ribbon item, so it is cast to reach AddPushButton and
            // AddSeparator.
            PulldownButton ribbonPanelPullDownButton =
                panel.AddItem(pulldownButtonData) as PulldownButton;
            ribbonPanelPullDownButton.SetContextualHelp(help);
            ribbonPanelPullDownButton.LargeImage =
                MainAppUtils.GetEmbeddedImage(
                    "ixneNex.Resources.QuickRotate32.png");
            ribbonPanelPullDownButton.Image = MainAppUtils.GetEmbeddedImage(
                    "ixneNex.Resources.QuickRotate16.png");
            // The tooltip and long description are set before the push buttons are added, because
            // each child copies them from here.
            ribbonPanelPullDownButton.ToolTip =
                "This tool allows you to create quick commands to rotate" +
                " model elements."; 
            ribbonPanelPullDownButton.LongDescription =
                "Start <SoldeRo settings> to set the commands, then" +
                " attribute keyboard shortcuts to these commands to" +
                " run them with a tap of a finger";
            // The last argument must match a command class's full name in this assembly.
            pushButton1 = ribbonPanelPullDownButton.AddPushButton(
                new PushButtonData(
                    "SoldeRo settings",
                    "SoldeRo settings",
                    ExecutingAssemblyPath,
                    "ixneNex.RotateSettings"
                    )
                );
                pushButton1.SetContextualHelp(help);
                pushButton1.ToolTip = ribbonPanelPullDownButton.ToolTip;
                pushButton1.LongDescription
                    = ribbonPanelPullDownButton.LongDescription;
                // Only the settings entry gets its own large icon.
                pushButton1.LargeImage = MainAppUtils.GetEmbeddedImage(
                    "ixneNex.Resources.settingsIcon32.png");
                // Separates the settings entry from the three shortcut entries below it.
                ribbonPanelPullDownButton.AddSeparator();

            // Shortcut 1 maps to QRCmd1; shortcuts 2 and 3 map to QRCmd2 and QRCmd3.
            pushButton2 = ribbonPanelPullDownButton.AddPushButton(
                new PushButtonData(
                    "SoldeRo shortcut 1",
                    "SoldeRo shortcut 1",
                    ExecutingAssemblyPath,
                    "ixneNex.QRCmd1"
                    )
                );
                pushButton2.SetContextualHelp(help);
                pushButton2.ToolTip = ribbonPanelPullDownButton.ToolTip;
                pushButton2.LongDescription
                    = ribbonPanelPullDownButton.LongDescription;

            pushButton3 = ribbonPanelPullDownButton.AddPushButton(
                new PushButtonData(
                    "SoldeRo shortcut 2",
                    "SoldeRo shortcut 2",
                    ExecutingAssemblyPath,
                    "ixneNex.QRCmd2"
                    )
                );
                pushButton3.SetContextualHelp(help);
                pushButton3.ToolTip = ribbonPanelPullDownButton.ToolTip;
                pushButton3.LongDescription
                    = ribbonPanelPullDownButton.LongDescription;

            pushButton4 = ribbonPanelPullDownButton.AddPushButton(
                new PushButtonData(
                    "SoldeRo shortcut 3",
                    "SoldeRo shortcut 3",
                    ExecutingAssemblyPath,
                    "ixneNex.QRCmd3"
                    )
                );
                pushButton4.SetContextualHelp(help);
                pushButton4.ToolTip = ribbonPanelPullDownButton.ToolTip;
                pushButton4.LongDescription
                    = ribbonPanelPullDownButton.LongDescription;

            return Result.Succeeded;
        }


        /// <summary>
        /// Nothing created at startup is released here.
        /// </summary>
        public Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }
    }
}
