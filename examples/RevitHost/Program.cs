// Example host: does the host's part of starting an add-in on the host stand-in (stubs/RevitAPI):
// reads the .addin manifest, loads the add-in's assembly, creates its application, calls OnStartup,
// prints the ribbon it built and, given a button's name, runs that command on a new document.
//
//   mono RevitHost.exe [manifest.addin] [button name or command class]
//
// WPF doesn't run on Mono: a step that reaches a WPF type (the ribbon's images, the dialogs) stops
// there, and the host says so.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RevitHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var manifest = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dalvivia.addin"));
            var addIn = XDocument.Load(manifest).Root.Elements("AddIn").First(a => (string)a.Attribute("Type") == "Application");
            var assembly = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(manifest), (string)addIn.Element("Assembly")));
            Console.WriteLine("Add-in " + (string)addIn.Element("Name") + ": " + assembly.Location);

            var session = new Application();
            var uiApplication = new UIControlledApplication(new ControlledApplication(session));
            IExternalApplication application = null;
            Run("Creating the application", () => application = (IExternalApplication)assembly.CreateInstance((string)addIn.Element("FullClassName")));
            if (application == null)
                return 1;
            Console.WriteLine("Created " + application.GetType().FullName);

            Run("OnStartup", () => Console.WriteLine("OnStartup: " + application.OnStartup(uiApplication)));
            Run("Ribbon", () => PrintRibbon(uiApplication));
            if (args.Length > 1)
                Run("Command " + args[1], () => RunCommand(assembly, uiApplication, session, args[1]));
            Run("OnShutdown", () => Console.WriteLine("OnShutdown: " + application.OnShutdown(uiApplication)));
            return 0;
        }

        private static void Run(string step, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                e = e is TargetInvocationException ? e.InnerException : e;
                var wpf = e is TypeLoadException || e.ToString().Contains("PresentationCore") || e.ToString().Contains("PresentationFramework");
                Console.WriteLine(step + (wpf ? " stops at WPF, which doesn't run under Mono: " : " failed: ") + e.GetType().Name + ": " + e.Message);
            }
        }

        private static void PrintRibbon(UIControlledApplication uiApplication)
        {
            foreach (var panel in uiApplication.GetRibbonPanels(Tab.AddIns))
            {
                Console.WriteLine("Panel " + panel.Name);
                foreach (var item in panel.GetItems())
                {
                    Console.WriteLine("  " + item.ItemText);
                    foreach (var button in (item as SplitButton)?.GetItems() ?? Enumerable.Empty<PushButton>())
                        Console.WriteLine("    " + button.ItemText + " -> " + button.ClassName + (button.Enabled ? string.Empty : " (disabled)"));
                }
            }
        }

        private static string FindButton(UIControlledApplication uiApplication, string name)
        {
            return uiApplication.GetRibbonPanels(Tab.AddIns).SelectMany(p => p.GetItems())
                .SelectMany(i => (i as SplitButton)?.GetItems() ?? new[] { i as PushButton })
                .FirstOrDefault(b => b != null && (b.ItemText == name || b.Name == name))?.ClassName;
        }

        /// <summary>
        /// The button is looked up on the ribbon; a name that no button has is taken as the command's
        /// class name, as a journal names it.
        /// </summary>
        private static void RunCommand(Assembly assembly, UIControlledApplication uiApplication, Application session, string name)
        {
            string className = null;
            Run("Button lookup", () => className = FindButton(uiApplication, name));
            var command = (IExternalCommand)assembly.CreateInstance(className ?? name);
            if (command == null)
                throw new ArgumentException("No button or command named " + name);

            var document = new Document(session, "Project1");
            using (var transaction = new Transaction(document, "Floor plan"))
            {
                transaction.Start();
                document.ActiveView = new View(document, ViewType.FloorPlan);
                transaction.Commit();
            }
            document.IsReadOnly = command.GetType().GetCustomAttribute<TransactionAttribute>()?.Mode == TransactionMode.ReadOnly;
            var ui = new UIApplication(session);
            ui.ActiveUIDocument = new UIDocument(document) { Application = ui };
            var message = string.Empty;
            var result = command.Execute(new ExternalCommandData(ui), ref message, new ElementSet());
            Console.WriteLine(command.GetType().FullName + ": " + result + (string.IsNullOrEmpty(message) ? string.Empty : " (" + message + ")"));
            Console.WriteLine("Document holds " + new FilteredElementCollector(document).WhereElementIsNotElementType().GetElementCount() + " elements.");
        }
    }
}
