/*
 * Builds ribbon UI for Revit add-ins. The constructor keeps the controlled application and this
 * assembly's path. CreatePangolinButton may replace the default tab name with one read from a text
 * file, and may add an extra panel and button. CreatePanel then places a panel on that tab, or in
 * the default Add-Ins area. The static helpers load embedded images and build URL contextual help
 * from a file next to the assembly folder. CreatePangolinButton must run before CreatePanel,
 * because it is the only place tabName changes.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Media.Imaging;

using Autodesk.Revit;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;

using Microsoft.Win32;

namespace garnoDex
{
    public class MainAppUtils
    {
        private UIControlledApplication app = null;
        private string ExecutingAssemblyPath;

        private String defaultTab;
        private String tabName;
        public bool appActivated = false;
        public int currentSessionUses = 0; //Uses per session

        private PushButton pushButton0 = null;

        /// <summary>
        /// Set by each constructor call, so it refers to the most recently created instance.
        /// </summary>
        public static MainAppUtils thisApp = null;

        public MainAppUtils(UIControlledApplication app_)
        {
            thisApp = this;
            this.app = app_;

            this.defaultTab = "default";
            this.tabName = defaultTab;

            ExecutingAssemblyPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
        }

        public void CreatePangolinButton()
        {
            try
            {
                System.IO.FileInfo fileInfo = new FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
                // The file sits in the Resources folder of the assembly directory's parent; if it
                // is missing or unreadable the exception is swallowed and tabName keeps its
                // default.
                String custom = System.IO.Path.Combine(fileInfo.Directory.Parent.FullName, "Resources/TabName.txt");

                using (StreamReader sr = new StreamReader(custom))
                {
                    this.tabName = sr.ReadLine();
                }
            }
            catch { }

            try
            {
                // Only this one exact tab name adds the extra tab, panel and button; the default,
                // null or any other value skips all of it without error.
                if (this.tabName == "Pangolin")
                {
                    // Errors from creating the tab, for example when it already exists, are
                    // ignored so the panel can still be added.
                    try { this.app.CreateRibbonTab(this.tabName); } catch { }

                    RibbonPanel rp0 = this.app.CreateRibbonPanel(this.tabName, "Brightfield tools");

                    this.pushButton0 = rp0.AddItem(
                     new PushButtonData("Get more apps", "Get more\nRevit apps", ExecutingAssemblyPath, "garnoDex.WebsiteCmd")) as PushButton;
                    this.pushButton0.ToolTip = "Discover all new Revit apps by Brightfield Tools";
                    // Resource names are prefixed with the assembly name, e.g. an assembly named
                    // lorriLix looks up lorriLix.Resources.favicon32x32.png.
                    this.pushButton0.LargeImage = GetEmbeddedImage(Assembly.GetExecutingAssembly().GetName().Name + ".Resources.favicon32x32.png");
                    this.pushButton0.Image = GetEmbeddedImage(Assembly.GetExecutingAssembly().GetName().Name + ".Resources.favicon16x16.png");
                    this.pushButton0.LongDescription = "Don't be shy.\n\nClick.\n\nBrightfields don't bite.";

                }
            }
            catch { }
        }

        public RibbonPanel CreatePanel(string panelName)
        {
            RibbonPanel rp; 

            if (this.tabName == this.defaultTab)
            {
                rp = this.app.CreateRibbonPanel(panelName);
            }
            else
            {
                try { this.app.CreateRibbonTab(this.tabName); } catch { }
                // If the panel cannot be created on the custom tab it goes to the default location
                // instead, so a panel is returned unless that fallback also throws.
                try
                {
                    rp = this.app.CreateRibbonPanel(this.tabName, panelName);
                }
                catch
                {
                    rp = this.app.CreateRibbonPanel(panelName);
                }
            }

            return rp;
        }

        public static BitmapSource GetEmbeddedImage(string name)
        {
            try
            {
                Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
                Stream s = a.GetManifestResourceStream(name);
                // A missing resource gives a null stream, which BitmapFrame.Create rejects; the
                // catch turns that into a null image.
                return BitmapFrame.Create(s);
            }
            catch
            {
                return null;
            }
        }

        public static ContextualHelp CreateContextualHelp()
        {
            try
            {
                System.IO.FileInfo fileInfo = new FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
                String htmPath = System.IO.Path.Combine(fileInfo.Directory.Parent.FullName, "Resources/help.htm");
                FileInfo htmFileInfo = new FileInfo(htmPath);

                return new ContextualHelp(ContextualHelpType.Url, htmPath);
            }
            catch
            {
                return null;
            }
        }
    }


}
