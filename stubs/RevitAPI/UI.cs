// Stand-in for Revit's UI API (RevitAPIUI.dll, AdWindows.dll): what a command is handed when a
// ribbon button is clicked, the selection, and plain ribbon objects that OnStartup would build
// (Revit's ribbon is not rebuilt here). The InfoCenter balloon prints its title and category.
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);

        Result OnShutdown(UIControlledApplication application);
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(Document activeDocument) { Application = new UIApplication(new UIDocument(activeDocument)); }

        public UIApplication Application { get; private set; }
    }

    public class UIApplication
    {
        public UIApplication(UIDocument active) { ActiveUIDocument = active; }

        public UIDocument ActiveUIDocument { get; private set; }
    }

    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
            Selection = new Selection.Selection(document);
        }

        public Document Document { get; private set; }
        public Selection.Selection Selection { get; private set; }
        public View ActiveGraphicalView { get { return Document.ActiveView; } }
    }

    public enum ContextualHelpType { Url }

    public class ContextualHelp
    {
        /// <summary>
        /// Revit opens the given URL when F1 is pressed over the item, but this stub ignores the
        /// help type and path.
        /// </summary>
        public ContextualHelp(ContextualHelpType helpType, string helpPath) { }
    }

    public class UIControlledApplication
    {
        public void CreateRibbonTab(string tabName) { }

        public RibbonPanel CreateRibbonPanel(string panelName) { return new RibbonPanel(); }

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName) { return new RibbonPanel(); }
    }

    public class RibbonPanel
    {
        public RibbonItem AddItem(RibbonItemData itemData)
        {
            return itemData is PulldownButtonData ? (RibbonItem)new PulldownButton() : new PushButton();
        }
    }

    public abstract class RibbonItemData { }

    public class PushButtonData : RibbonItemData
    {
        /// <summary>
        /// Revit keeps these four arguments as the button's Name, Text, AssemblyName and ClassName
        /// and runs that class when the button is clicked, but this stub ignores all of them.
        /// </summary>
        public PushButtonData(string name, string text, string assemblyName, string className) { }
    }

    public class PulldownButtonData : RibbonItemData
    {
        public PulldownButtonData(string name, string text) { }
    }

    public class RibbonItem
    {
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
        public ImageSource LargeImage { get; set; }
        public ImageSource Image { get; set; }

        public void SetContextualHelp(ContextualHelp help) { }
    }

    public class PushButton : RibbonItem { }

    public class PulldownButton : RibbonItem
    {
        public PushButton AddPushButton(PushButtonData buttonData) { return new PushButton(); }

        public void AddSeparator() { }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType { Element }

    public class Selection
    {
        private readonly Document doc;

        internal Selection(Document doc_) { doc = doc_; }

        public ICollection<ElementId> GetElementIds() { return new List<ElementId>(doc.selection); }

        /// <summary>
        /// Prints the prompt and reads the picked element's id from standard input; an empty line
        /// or the end of input is Esc.
        /// </summary>
        public Reference PickObject(ObjectType objectType, string statusPrompt)
        {
            Console.WriteLine(statusPrompt);
            string line = Console.ReadLine();
            if (string.IsNullOrWhiteSpace(line)) throw new Autodesk.Revit.Exceptions.OperationCanceledException();
            return new Reference(doc.GetElement(new ElementId(int.Parse(line.Trim()))));
        }
    }
}

namespace Autodesk.Revit.UI.Events
{
    /// <summary>
    /// Raised by Revit when it shows a dialog; no add-in here subscribes to it.
    /// </summary>
    public class DialogBoxShowingEventArgs : EventArgs { }
}

namespace Autodesk.Internal.InfoCenter
{
    public class ResultItem
    {
        public string Title { get; set; }
        public string Category { get; set; }
        public string TooltipText { get; set; }
    }
}

namespace Autodesk.Windows
{
    public static class ComponentManager
    {
        public static InfoCenterPaletteManager InfoCenterPaletteManager { get; } = new InfoCenterPaletteManager();
    }

    public class InfoCenterPaletteManager
    {
        public void ShowBalloon(Autodesk.Internal.InfoCenter.ResultItem item)
        {
            Console.WriteLine("Balloon: " + item.Title + " - " + item.Category);
        }
    }
}
