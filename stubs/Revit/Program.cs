// Stand-in for Revit itself: does Revit's part of a ribbon button click and no more.
// Usage: Revit.exe <add-in .addin manifest> <full command class name> <model file>
// It loads the assembly the manifest names, creates the command class by name, runs Execute with
// the model as the active document, prints the Result and any message, and writes the model back
// when the Result is Succeeded. OnStartup (the ribbon) is not run: it needs WPF.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Revit
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.WriteLine("Usage: Revit.exe <add-in .addin manifest> <full command class name> <model file>");
                return 2;
            }
            Document doc = Document.Load(args[2]);
            string message = "";
            Result result;
            try
            {
                result = Run(args[0], args[1], doc, ref message);
            }
            catch (Exception ex)
            {
                result = Result.Failed;
                message = ex.ToString();
            }
            Console.WriteLine("Result: " + result + (message == "" ? "" : "\n" + message));
            if (result == Result.Succeeded) doc.Save(args[2]);
            return result == Result.Failed ? 1 : 0;
        }

        public static Result Run(string manifest, string className, Document doc, ref string message)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(manifest));
            // Like Revit, the add-in's own dependencies are found in the add-in's folder.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string file = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            Assembly addin = Assembly.LoadFrom(Path.Combine(folder, XDocument.Load(manifest).Descendants("Assembly").First().Value));
            IExternalCommand command = (IExternalCommand)Activator.CreateInstance(addin.GetType(className, true));
            return command.Execute(new ExternalCommandData(doc), ref message, new ElementSet());
        }
    }
}
