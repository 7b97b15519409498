/*
 * Revit external application that builds the add-in's ribbon at startup. OnStartup hands the
 * controlled application to garnoDex.MainAppUtils, lets it apply any custom tab setting, and asks
 * it for a panel. It then adds a copy-schedule button and a pulldown of four Excel commands, all
 * sharing one contextual help object. Each button only names a command class in this assembly,
 * which Revit runs when the button is clicked. OnShutdown does no cleanup.
 */
using System;
using System.Reflection;

using Autodesk.Revit;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

using Microsoft.Win32;
using System.Windows.Forms;

namespace lorriLix
{
    class MainApp : IExternalApplication
    {
        private garnoDex.MainAppUtils fenvitecUtils;
        UIControlledApplication app = null;
        ContextualHelp help = null;
        PushButton pushButton0 = null;
        PushButton pushButton1 = null;
        PushButton pushButton2 = null;
        PushButton pushButton3 = null;
        PushButton pushButton4 = null;
        PushButton pushButton5 = null;
        PushButton pushButton6 = null;
        PushButton pushButton7 = null;
        /// <summary>
        /// Every PushButtonData points at this assembly file, so the command classes named below
        /// must be compiled into it.
        /// </summary>
        static String ExecutingAssemblyPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
        

        public Result OnStartup(UIControlledApplication app_)
        {
            this.app = app_;
            fenvitecUtils = new garnoDex.MainAppUtils(this.app);
            // Must come before CreatePanel, because it reads the tab-name file that decides
            // whether the panel goes on a custom tab.
            fenvitecUtils.CreatePangolinButton();

            // One help object is shared by every button; it is null if building it threw.
            this.help = garnoDex.MainAppUtils.CreateContextualHelp();
            RibbonPanel rp0 = fenvitecUtils.CreatePanel("FendeVo");

            // The last argument is the full type name of the command, so renaming or moving the
            // CopySchedule class means changing this string.
            pushButton0 = rp0.AddItem(
                    new PushButtonData("Copy Schedule", "Copy Schedule\nTo Clipobard", ExecutingAssemblyPath, "lorriLix.CopySchedule")) as PushButton;
            pushButton0.SetContextualHelp(this.help);
            // Image names include the root namespace and Resources folder; a misspelled name gives
            // a null image rather than an error.
            pushButton0.LargeImage = garnoDex.MainAppUtils.GetEmbeddedImage("lorriLix.Resources.CopySchedule32.png");
            pushButton0.Image = garnoDex.MainAppUtils.GetEmbeddedImage("lorriLix.Resources.CopySchedule16.png");
            pushButton0.ToolTip = "This tool allows you to copy schedule data to clipboard, and paste it to Excel or any other software.";
            pushButton0.LongDescription = "First, open the desired Schedule, and simply click this button to run the command.";

            PulldownButtonData bData = new PulldownButtonData("Options", "Export to Excel");
            PulldownButton optionsPulldown = rp0.AddItem(bData) as PulldownButton;

            optionsPulldown.SetContextualHelp(this.help);
            optionsPulldown.LargeImage = garnoDex.MainAppUtils.GetEmbeddedImage("lorriLix.Resources.ImportExcel32.png");
            optionsPulldown.Image = garnoDex.MainAppUtils.GetEmbeddedImage("lorriLix.Resources.ImportExcel16.png");
            optionsPulldown.ToolTip = "This tool allows you to export Revit schedules into an Excel file, using your own XLS template.";
            optionsPulldown.LongDescription = "";

            // Add a push buttons to contents:

            pushButton1 = optionsPulldown.AddPushButton(
                new PushButtonData("Open active Schedule in Excel", "Open active Schedule in Excel", ExecutingAssemblyPath, "lorriLix.OpenInExcel"));
            pushButton1.SetContextualHelp(this.help);
            // Child buttons copy the pulldown's tooltip and empty long description at this moment,
            // so edits to those on the pulldown only carry over if made before these lines.
            pushButton1.ToolTip = optionsPulldown.ToolTip;
            pushButton1.LongDescription = optionsPulldown.LongDescription;

            // Separators split the list into opening, saving and settings groups.
            optionsPulldown.AddSeparator();

            //Save options

            pushButton4 = optionsPulldown.AddPushButton(
                new PushButtonData("Save active Schedule to Excel", "Save active Schedule to Excel", ExecutingAssemblyPath, "lorriLix.SaveActive"));
            pushButton4.SetContextualHelp(this.help);
            pushButton4.ToolTip = optionsPulldown.ToolTip;
            pushButton4.LongDescription = optionsPulldown.LongDescription;

            pushButton5 = optionsPulldown.AddPushButton(
                new PushButtonData("Save selected Schedules to Excel (1 file per schedule)", "Save selected Schedules to Excel (1 file per schedule)", ExecutingAssemblyPath, "lorriLix.SaveMultipleFiles"));
            pushButton5.SetContextualHelp(this.help);
            pushButton5.ToolTip = optionsPulldown.ToolTip;
            pushButton5.LongDescription = optionsPulldown.LongDescription;

            pushButton6 = optionsPulldown.AddPushButton(
                new PushButtonData("Save selected Schedules to Excel (single file, 1 sheet per schedule)", "Save selected Schedules to Excel (single file, 1 sheet per schedule)", ExecutingAssemblyPath, "lorriLix.SaveMultipleSheets"));
            pushButton6.SetContextualHelp(this.help);
            pushButton6.ToolTip = optionsPulldown.ToolTip;
            pushButton6.LongDescription = optionsPulldown.LongDescription;

            optionsPulldown.AddSeparator();
            pushButton7 = optionsPulldown.AddPushButton(
                new PushButtonData("Settings / Info", "Settings / Info", ExecutingAssemblyPath, "lorriLix.OpenSettings"));
            pushButton7.SetContextualHelp(this.help);
            pushButton7.ToolTip = optionsPulldown.ToolTip;
            pushButton7.LongDescription = optionsPulldown.LongDescription;


            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }

       
    }

}
