/*
 * Implements the COM add-in entry point that Inventor loads: on activation it builds the shared
 * InventorHelper and the workflow objects, wires the ribbon buttons into a context menu handler,
 * and starts a local web server listener that shares the same helper. Each button handler is an
 * async void method that logs, runs its action and turns any exception into a log entry plus a
 * message box. The Find Component handler runs an interaction session in which the first picked
 * face becomes the document selection and is handed to InventorHelper.ProcessSelectedObject. The
 * Search Component handler collects assembly data, wraps a lone part as a one-child assembly, and
 * sends the result out. Static registration functions create or delete a per-user registry key
 * named after the class GUID, and PictureDispConverter turns images into the picture objects
 * Inventor buttons use.
 */
using Inventor;
using Microsoft.Win32;
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using CallaZo.AddinHelpers;
using CallaZo.AddinHelpers.Logging;
using CallaZo.InventorAddin.Data;
using System.Web;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using SelectionDeviceEnum = Inventor.SelectionDeviceEnum;

namespace CallaZo.InventorAddin
{
    [ComVisible(true)]
    [ProgId("CallaZo.InventorAddin.StandardAddInServer")]
    [Guid("4ACF6079-E850-4DB4-95F5-3FA82265D96D")]
    [ClassInterface(ClassInterfaceType.None)]
    public partial class StandardAddInServer : Inventor.ApplicationAddInServer
    {
        // Inventor application object.
        private Inventor.Application inventorApp;

        // Events objects
        private Inventor.ApplicationEvents applicationEvents;
        private Inventor.UserInterfaceEvents userInterfaceEvents;

        // Ribbon Button Definitions
        private Inventor.ButtonDefinition turnBrarevelOnButton;
        private Inventor.ButtonDefinition findComponentButton;
        private Inventor.ButtonDefinition searchComponentButton;
        private Inventor.ButtonDefinition partReplacerButton;
        private Inventor.ButtonDefinition assemblyInspectorButton;


        // Ribbon Panel
        private Inventor.RibbonPanel brarevelRibbonPanel;
        /// <summary>
        /// These hold the face-selection session started by the Find Component button; the
        /// OnTerminate handler sets both back to null, so non-null values mean a session was
        /// started and has not yet ended.
        /// </summary>
        private InteractionEvents _interactionEvents;
        private SelectEvents _selectEvents;

        // Context Menu Handler
        private ContextMenuHandler _contextMenuHandler;

        // Web Server Listener
        private BrarevelWebServerListener localWebServer;

        // Assembly data collector
        private AssemblyDataCollector _assemblyDataCollector;

        // Part replacement workflow
        private PartReplacementWorkflow _partReplacementWorkflow;

        // Assembly inspection workflow
        private AssemblyInspectionWorkflow _assemblyInspectionWorkflow;

        /// <summary>
        /// Set once in the constructor to the folder containing this add-in's assembly file.
        /// </summary>
        private string AssemblyLocation;

        // the helper class for inventor
        public InventorHelper InventorHelper { get; set; }


        /// <summary>
        /// Runs when COM creates the server object. Any failure is caught and reported in a message
        /// box, and a failure of the message box itself is swallowed too, so the constructor body
        /// never throws.
        /// </summary>
        public StandardAddInServer()
        {
            try
            {
                AssemblyLocation = Path.GetDirectoryName(Assembly.GetAssembly(this.GetType()).Location);
                LogFileWriter.Write("CallaZo Inventor Addin Constructor called");
            }
            catch (Exception ex)
            {
                try
                {
                    MessageBox.Show($"Constructor error: {ex.Message}\n\nStack: {ex.StackTrace}", "CallaZo Constructor Error");
                }
                catch { }
            }
        }

        /// <summary>
        /// The order of steps matters: inventorApp is set before everything that takes it,
        /// InventorHelper is created before the web server listener that receives it, and
        /// AddUserInterface runs before the button fields are read for the context menu handler.
        /// The firstTime flag is only logged. Any failure is logged with its inner exception, shown
        /// to the user, and then rethrown.
        /// </summary>
        public void Activate(Inventor.ApplicationAddInSite addInSiteObject, bool firstTime)
        {
            try
            {
                LogFileWriter.Write("=== CallaZo Inventor Addin Activate START ===");
                LogFileWriter.Write($"FirstTime: {firstTime}");

                // Fails early with a logged ArgumentNullException, because every later step
                // depends on the Application taken from the site object.
                if (addInSiteObject == null)
                {
                    LogFileWriter.Write("ERROR: addInSiteObject is null");
                    throw new ArgumentNullException(nameof(addInSiteObject));
                }

                LogFileWriter.Write("Getting Inventor Application...");
                inventorApp = addInSiteObject.Application;
                LogFileWriter.Write($"Inventor Application obtained: {inventorApp != null}");

                LogFileWriter.Write("Creating InventorHelper...");
                this.InventorHelper = new InventorHelper(inventorApp);
                LogFileWriter.Write("InventorHelper created");

                // Initialize workflow classes
                LogFileWriter.Write("Initializing workflow classes...");
                _assemblyDataCollector = new AssemblyDataCollector(inventorApp);
                _partReplacementWorkflow = new PartReplacementWorkflow(inventorApp);
                _assemblyInspectionWorkflow = new AssemblyInspectionWorkflow(inventorApp);
                LogFileWriter.Write("Workflow classes initialized");


                LogFileWriter.Write("Setting up event handlers...");
                applicationEvents = inventorApp.ApplicationEvents;
                userInterfaceEvents = inventorApp.UserInterfaceManager.UserInterfaceEvents;
                LogFileWriter.Write("Event handlers set up");


                LogFileWriter.Write("Adding user interface...");
                AddUserInterface();
                LogFileWriter.Write("User interface added");

                // Initialize context menu handler
                LogFileWriter.Write("Setting up context menu handler...");
                // The context menu handler is created only when findComponentButton has been set
                // by AddUserInterface; the part replacer and assembly inspector buttons are passed
                // as they are.
                if (findComponentButton != null)
                {
                    _contextMenuHandler = new ContextMenuHandler(inventorApp, findComponentButton, partReplacerButton, assemblyInspectorButton);
                    _contextMenuHandler.Subscribe();
                    LogFileWriter.Write("Context menu handler set up");
                }
                else
                {
                    LogFileWriter.Write("WARNING: findComponentButton is null, context menu handler not initialized");
                }

                LogFileWriter.Write("Starting web server listener...");
                // The listener receives the same InventorHelper instance that the button handlers
                // use, so both paths act through one helper.
                localWebServer = new BrarevelWebServerListener(this.InventorHelper);
                localWebServer.StartListener();
                LogFileWriter.Write("Web server listener started");

                LogFileWriter.Write("=== CallaZo Inventor Addin Activate END - SUCCESS ===");
            }
            catch (Exception ex)
            {
                string errorMsg = $"Error during activation: {ex.Message}\n\nStack Trace:\n{ex.StackTrace}";
                LogFileWriter.Write("=== ACTIVATION ERROR ===");
                LogFileWriter.Write(errorMsg);
                if (ex.InnerException != null)
                {
                    LogFileWriter.Write($"Inner Exception: {ex.InnerException.Message}");
                    LogFileWriter.Write($"Inner Stack: {ex.InnerException.StackTrace}");
                }

                MessageBox.Show($"Error loading CallaZo Add-in:\n\n{ex.Message}\n\nCheck log at:\n{LogFileWriter.LogFilePath}", "CallaZo Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // A bare throw keeps the original stack trace and lets the failure reach Inventor
                // after it has been logged and shown.
                throw;
            }
        }

        /// <summary>
        /// Does nothing; the commands in this class run through the OnExecute handlers below.
        /// </summary>
        public void ExecuteCommand(int CommandID)
        {
        }

        /// <summary>
        /// Returns null, so the add-in offers no automation object to callers.
        /// </summary>
        public object Automation
        {
            get { return null; }
        }


        /// <summary>
        /// Returns null when the file does not exist or cannot be loaded, and logs the load error.
        /// The image is disposed when the using block exits, after the conversion has run.
        /// </summary>
        private stdole.IPictureDisp LoadIcon(string iconPath)
        {
            try
            {
                if (File.Exists(iconPath))
                {
                    using (var image = Image.FromFile(iconPath))
                    {
                        return PictureDispConverter.ToIPictureDisp(image);
                    }
                }
            }
            catch (Exception ex)
            {
                LogFileWriter.Write($"CallaZo : Error loading icon {iconPath} - {ex.Message}");
            }

            return null;
        }

        /// <summary>
        /// As an async void event handler, this method cannot be awaited by its caller. The
        /// try/catch is the only place where an error thrown after the await is handled.
        /// </summary>
        private async void TurnBrarevelOnButton_OnExecute(Inventor.NameValueMap Context)
        {
            try
            {
                LogFileWriter.Write("CallaZo : Turn Brarevel On button clicked");
                await InventorHelper.OpenElectronApp("Brarevel is starting...");
            }
            catch (Exception ex)
            {
                LogFileWriter.Write($"CallaZo : Error in Turn Brarevel On - {ex.Message}");
                MessageBox.Show($"Error: {ex.Message}", "CallaZo Error");
            }
        }

        /// <summary>
        /// Opens the external app, then starts an interaction that waits for the user to pick a
        /// face. Only the first picked Face is accepted; the interaction then stops.
        /// </summary>
        private async void FindComponentButton_OnExecute(NameValueMap Context)
        {
            try
            {
                LogFileWriter.Write("CallaZo : Find Component button clicked");
                inventorApp.CommandManager.CommandRequest("ApplicationOptions.SelectRequest");
                await InventorHelper.OpenElectronApp("Brarevel is starting...");

                // Clear any existing selection
                InventorHelper.ToggleMouseClickState(InventorHelper.MouseClickTransitions.Selection);

                // Create interaction events for face selection
                _interactionEvents = inventorApp.CommandManager.CreateInteractionEvents();
                LogFileWriter.Write("CallaZo : Interaction events created");

                // Subscribe to termination event
                _interactionEvents.OnTerminate += () =>
                {
                    // Clearing both fields on termination means the next click builds a fresh
                    // InteractionEvents and SelectEvents pair.
                    LogFileWriter.Write("CallaZo : InteractionEvents terminated, cleaning up");
                    _selectEvents = null;
                    _interactionEvents = null;
                };

                // Subscribe to selection changes
                _selectEvents = _interactionEvents.SelectEvents;
                // The SelectSet is taken from the document that is active when the button is
                // clicked, and the OnSelect handler below keeps using that same set.
                SelectSet selectSet = inventorApp.ActiveDocument.SelectSet;
                selectSet.Clear();

                // highlight faces and planes
                inventorApp.SoftwareMouseHintManager.HintMask = SoftwareMouseHintEnum.kSelectionHint;
                // Together these four filters allow faces and work planes from both part and
                // assembly contexts to be picked.
                _selectEvents.AddSelectionFilter(SelectionFilterEnum.kPartFaceFilter);
                _selectEvents.AddSelectionFilter(SelectionFilterEnum.kAssemblyFaceFilter);
                _selectEvents.AddSelectionFilter(SelectionFilterEnum.kPartPlaneFilter);
                _selectEvents.AddSelectionFilter(SelectionFilterEnum.kAssemblyPlaneFilter);
                _selectEvents.OnSelect += (objectsEnumerator, selectionDevice, point, point2d, view) =>
                {
                    try
                    {
                        // Selections reported with an empty enumerator are ignored, and the
                        // session keeps running.
                        if (objectsEnumerator.Count > 0)
                        {
                            // Only the first object is considered when several are reported.
                            object selectedEntity = objectsEnumerator[1]; // 1-based index

                            // Check if it's a face
                            if (selectedEntity is Inventor.Face)
                            {
                                LogFileWriter.Write("CallaZo : Face selected by user via interaction");
                                // The picked face becomes the only entry in the document's
                                // selection before ProcessSelectedObject is called.
                                selectSet.Clear();
                                selectSet.Select(selectedEntity);
                                InventorHelper.ProcessSelectedObject();

                                // Stops the session after one accepted face, so later clicks in
                                // the view are no longer handled here.
                                _interactionEvents.Stop();
                            }
                            else
                            {
                                MessageBox.Show("Please select a face, not a component.", "CallaZo - Find Component", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors inside the selection callback are only logged; no message box is
                        // shown.
                        LogFileWriter.Write($"CallaZo : Error processing selection - {ex.Message}");
                    }
                };

                // Start interaction
                _interactionEvents.Start();
            }
            catch (Exception ex)
            {
                LogFileWriter.Write($"CallaZo : Error in Find Component - {ex.Message}");
                MessageBox.Show($"Error: {ex.Message}", "CallaZo Error");
            }
        }

        /// <summary>
        /// Collects data for the active assembly and sends it out. When the active document is not
        /// an assembly, the collected data is replaced by a structure that holds the single open
        /// file.
        /// </summary>
        private async void SearchComponentButton_OnExecute(NameValueMap Context)
        {
            try
            {
                LogFileWriter.Write("CallaZo : Search Component button clicked");
                await InventorHelper.OpenElectronApp("Brarevel is starting...");

                // Get assembly data from active Inventor document
                AssemblyData assemblyData = _assemblyDataCollector.CollectAssemblyData();

                // If a document is open but it's NOT an assembly (e.g., part mode),
                // create a minimal assembly data structure for the single part
                if (inventorApp.ActiveDocument != null && inventorApp.ActiveDocument.DocumentType != Inventor.DocumentTypeEnum.kAssemblyDocumentObject)
                {
                    LogFileWriter.Write("CallaZo : In part mode, wrapping part file in assembly data structure");

                    string partPath = inventorApp.ActiveDocument.FullFileName;
                    string partName = Path.GetFileNameWithoutExtension(partPath);

                    // For an open part named bracket.ipt, AssemblyRoot and LocalPath both hold the
                    // full path of that file, and the one child is named "bracket".
                    assemblyData = new AssemblyData
                    {
                        AssemblyRoot = partPath,
                        UserInstruction = "",
                        ChildrenList = new List<Child>
                        {
                            new Child
                            {
                                Name = partName,
                                LocalPath = partPath,
                                Locations = new List<LocationWrapper>
                                {
                                    new LocationWrapper
                                    {
                                        // A zero translation with the identity rotation matrix
                                        // places the single part at the origin without any
                                        // rotation.
                                        Loc = new Location { X = 0, Y = 0, Z = 0 },
                                        Orientation = new double[,] { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } }
                                    }
                                }
                            }
                        }
                    };
                }

                // Data is sent only when it exists and either the root path differs from "" or it
                // has at least one child. For example, a root of "" with 0 children is logged as
                // having nothing to send.
                if (assemblyData != null && (assemblyData.AssemblyRoot != "" || assemblyData.ChildrenList.Count > 0))
                {
                    // Send data to Electron app
                    await BrarevelWebClientHelper.SendAssemblyData(assemblyData);
                    LogFileWriter.Write($"CallaZo : Assembly data sent - {assemblyData.ChildrenList.Count} components");
                }
                else
                {
                    LogFileWriter.Write("CallaZo : No assembly data to send");
                }
            }
            catch (Exception ex)
            {
                LogFileWriter.Write($"CallaZo : Error in Search Component - {ex.Message}");
                MessageBox.Show($"Error: {ex.Message}", "CallaZo Error");
            }
        }

        /// <summary>
        /// The workflow receives the shared InventorHelper; errors are handled in the same way as
        /// in the other button handlers.
        /// </summary>
        private async void PartReplacerButton_OnExecute(NameValueMap Context)
        {
            try
            {
                LogFileWriter.Write("CallaZo : Part Replacer button clicked");
                await _partReplacementWorkflow.ExecutePartReplacementWorkflow(InventorHelper);
            }
            catch (Exception ex)
            {
                LogFileWriter.Write($"CallaZo : Error in Part Replacer - {ex.Message}");
                MessageBox.Show($"Error: {ex.Message}", "CallaZo Error");
            }
        }

        private async void AssemblyInspectorButton_OnExecute(NameValueMap Context)
        {
            try
            {
                LogFileWriter.Write("CallaZo : Assembly Inspector button clicked");
                await _assemblyInspectionWorkflow.ExecuteAssemblyInspectionWorkflow(InventorHelper);
            }
            catch (Exception ex)
            {
                LogFileWriter.Write($"CallaZo : Error in Assembly Inspector - {ex.Message}");
                MessageBox.Show($"Error: {ex.Message}", "CallaZo Error");
            }
        }

        /// <summary>
        /// Runs during COM registration. It creates the key under HKCU using the type GUID in "B"
        /// format, which is the braced form, and writes four values. Errors are logged and shown
        /// but not rethrown, so registration continues even if the key cannot be written.
        /// </summary>
        [ComRegisterFunction()]
        public static void RegisterFunction(Type t)
        {
            try
            {
                RegistryKey addinKey = Registry.CurrentUser.CreateSubKey(
                    @"Software\Autodesk\Inventor\AddIns\" + t.GUID.ToString("B"));

                addinKey.SetValue("", 0);
                addinKey.SetValue("LoadBehavior", 0);
                addinKey.SetValue("Description", "Your AI engineering design copilot");
                addinKey.SetValue("FriendlyName", "CallaZo Copilot");
                addinKey.Close();
            }
            catch (Exception ex)
            {
                LogFileWriter.Write($"CallaZo : Error during registration - {ex.Message}");
                MessageBox.Show($"Error registering add-in: {ex.Message}");
            }
        }

        [ComUnregisterFunction()]
        public static void UnregisterFunction(Type t)
        {
            try
            {
                // Passing false means no exception is raised when the key is already absent.
                Registry.CurrentUser.DeleteSubKey(
                    @"Software\Autodesk\Inventor\AddIns\" + t.GUID.ToString("B"), false);
            }
            catch (Exception ex)
            {
                LogFileWriter.Write($"CallaZo : Error during unregistration - {ex.Message}");
            }
        }
    }

    /// <summary>
    /// Derives from AxHost only to reach its protected static GetIPictureDispFromPicture. The
    /// private constructor leaves the static method as the only way to use the class.
    /// </summary>
    class PictureDispConverter : System.Windows.Forms.AxHost
    {
        private PictureDispConverter() : base(string.Empty) { }

        public static stdole.IPictureDisp ToIPictureDisp(Image image)
        {
            // Converts a System.Drawing image into the stdole picture interface; LoadIcon uses it
            // to build the icons it returns.
            return (stdole.IPictureDisp)AxHost.GetIPictureDispFromPicture(image);
        }
    }
}
