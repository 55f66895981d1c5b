// STAND-IN for Autodesk Inventor, which can't be had here: loads the add-in as Inventor does
// (creates StandardAddInServer, calls Activate, shows the ribbon it built) and takes typed
// commands, each run on a WinForms message loop as on Inventor's UI thread; quit calls Deactivate.
using Inventor;
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace InventorHost
{
    public class InventorHost : IDisposable
    {
        public const string Commands = "Commands: open FILE | click BUTTON | pick N | menu | quit";
        public readonly HostApplication Application = new HostApplication();
        public ApplicationAddInServer AddIn { get; private set; }
        /// <summary>
        /// One UI thread for the process, kept for every host that the process loads: Mono's
        /// WinForms takes no second message loop after the first has ended.
        /// </summary>
        private static readonly Lazy<Form> Ui = new Lazy<Form>(() =>
        {
            Form ui = null;
            var ready = new ManualResetEventSlim();
            var uiThread = new Thread(() =>
            {
                ui = new Form();
                _ = ui.Handle;
                ready.Set();
                System.Windows.Forms.Application.Run();
            }) { IsBackground = true };
            uiThread.SetApartmentState(ApartmentState.STA);
            uiThread.Start();
            ready.Wait();
            return ui;
        });

        public InventorHost()
        {
            Run(() =>
            {
                // As Inventor does: the add-in's class is found by name in the add-in's assembly.
                AddIn = (ApplicationAddInServer)Activator.CreateInstance(Type.GetType("CallaZo.InventorAddin.StandardAddInServer, CallaZo.InventorAddin", true));
                AddIn.Activate(Application, true);
            });
        }

        /// <summary>Runs the action on the UI thread and waits for it.</summary>
        public void Run(Action action) => Ui.Value.Invoke(action);

        public string Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2);
            string argument = words.Length > 1 ? words[1].Trim() : "";
            string result = Commands;
            Run(() =>
            {
                try
                {
                    result = Execute(words[0], argument);
                }
                catch (Exception ex)
                {
                    result = "Error: " + ex.Message;
                }
            });
            return result;
        }

        private string Execute(string command, string argument)
        {
            switch (command)
            {
                case "open":
                    Application.ActiveDocument = HostDocument.Open(argument);
                    return $"Opened {Application.ActiveDocument.FullFileName}" + string.Concat(Application.ActiveDocument.Entities.Cast<object>()
                        .Select((entity, index) => $"\n  {index + 1}: {Describe(entity)}"));
                case "click":
                    HostButton button = Application.Buttons.First(b => b.Name.Equals(argument, StringComparison.OrdinalIgnoreCase));
                    button.Click();
                    return $"Clicked {button.Name}";
                case "pick":
                    object entity = Application.ActiveDocument.Entities[int.Parse(argument) - 1];
                    if (Application.ActiveInteraction != null)
                    {
                        Application.ActiveInteraction.Select(entity);
                        return $"Picked {Describe(entity)}";
                    }
                    Application.ActiveDocument.SelectSet.Select(entity);
                    return $"Selected {Describe(entity)}";
                case "menu":
                    return Application.OpenContextMenu().ToString();
                case "ribbon":
                    return string.Join("\n", Application.RibbonsByName.SelectMany(ribbon => ribbon.Value.Panels.Select(panel => $"{ribbon.Key} ribbon, {panel}")));
                default:
                    return Commands;
            }
        }

        private static string Describe(object entity) => entity is HostFace face
            ? $"{face.SurfaceType} face" + (face.Hole != null ? $" of {face.Hole.Name}" : face.Feature != null ? $" of {face.Feature}" : "")
            : $"occurrence of {((HostOccurrence)entity).File}";

        /// <summary>Unloads the add-in, as Inventor does on quit.</summary>
        public void Dispose()
        {
            if (AddIn != null)
            {
                Run(() => AddIn.Deactivate());
                AddIn = null;
            }
        }
    }

    public static class Program
    {
        public static void Main()
        {
            using (var host = new InventorHost())
            {
                Console.WriteLine("Inventor stand-in: CallaZo add-in loaded");
                Console.WriteLine(host.Execute("ribbon"));
                Console.WriteLine(InventorHost.Commands);
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    if (line.Trim() != "")
                    {
                        Console.WriteLine(host.Execute(line));
                    }
                }
                Console.WriteLine("Quitting: add-in deactivated");
            }
        }
    }
}
