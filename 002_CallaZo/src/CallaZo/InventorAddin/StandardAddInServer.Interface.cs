/*
 * Holds the user-interface side of the add-in server. AddUserInterface defines five buttons, each
 * bound to its OnExecute handler, and places them on a Brarevel panel in the id_TabTools tab of
 * both the Part and the Assembly ribbons. Deactivate stops the web listener, detaches the context
 * menu handler and drops every reference the class keeps to Inventor objects.
 */
using CallaZo.AddinHelpers.Logging;
using Inventor;
using System.IO;

namespace CallaZo.InventorAddin
{
    /// <summary>
    /// The ribbon that Activate builds and the teardown that Inventor calls on unload.
    /// </summary>
    public partial class StandardAddInServer
    {
        /// <summary>
        /// The class's GUID in braces format is passed as the client id of the buttons and panels
        /// it creates.
        /// </summary>
        private static readonly string ClientId = typeof(StandardAddInServer).GUID.ToString("B");

        /// <summary>
        /// Five buttons, each wired to its handler, on one panel of the Part and the Assembly
        /// ribbons.
        /// </summary>
        private void AddUserInterface()
        {
            turnBrarevelOnButton = AddButton("Turn Brarevel On", "TurnBrarevelOn", TurnBrarevelOnButton_OnExecute);
            findComponentButton = AddButton("Find Component", "FindComponent", FindComponentButton_OnExecute);
            searchComponentButton = AddButton("Search Component", "SearchComponent", SearchComponentButton_OnExecute);
            partReplacerButton = AddButton("Part Replacer", "PartReplacer", PartReplacerButton_OnExecute);
            assemblyInspectorButton = AddButton("Assembly Inspector", "AssemblyInspector", AssemblyInspectorButton_OnExecute);

            foreach (string ribbonName in new[] { "Part", "Assembly" })
            {
                // The field is overwritten on each pass, so after the loop it holds only the
                // Assembly ribbon's panel.
                brarevelRibbonPanel = inventorApp.UserInterfaceManager.Ribbons[ribbonName].RibbonTabs["id_TabTools"]
                    .RibbonPanels.Add("Brarevel", "CallaZo.BrarevelPanel", ClientId);
                foreach (ButtonDefinition button in new[] { turnBrarevelOnButton, findComponentButton, searchComponentButton, partReplacerButton, assemblyInspectorButton })
                {
                    // The same five definitions go on both panels, and the true asks for large
                    // icons.
                    brarevelRibbonPanel.CommandControls.AddButton(button, true);
                }
                LogFileWriter.Write($"CallaZo : Brarevel panel added to the {ribbonName} ribbon");
            }
        }

        private ButtonDefinition AddButton(string displayName, string name, ButtonDefinitionSink_OnExecuteEventHandler handler)
        {
            // The icon is read from Resources under AssemblyLocation by internal name, for example
            // Resources/FindComponent.png, and the one picture serves as both the standard and the
            // large icon.
            stdole.IPictureDisp icon = LoadIcon(Path.Combine(AssemblyLocation, "Resources", name + ".png"));
            // Internal names get a CallaZo. prefix, for example CallaZo.FindComponent, and the
            // display name doubles as the description and the tooltip.
            ButtonDefinition button = inventorApp.CommandManager.ControlDefinitions.AddButtonDefinition(
                displayName, "CallaZo." + name, CommandTypesEnum.kQueryOnlyCmdType, ClientId, displayName, displayName, icon, icon);
            button.OnExecute += handler;
            return button;
        }

        public void Deactivate()
        {
            LogFileWriter.Write("=== CallaZo Inventor Addin Deactivate ===");
            // The listener is stopped and the handler unsubscribed before the fields are cleared,
            // because once the fields are cleared nothing would reach them to stop them.
            localWebServer?.StopListener();
            _contextMenuHandler?.Unsubscribe();

            // Dropping these references lets the Inventor objects they hold be released after the
            // add-in unloads.
            localWebServer = null;
            _contextMenuHandler = null;
            _interactionEvents = null;
            _selectEvents = null;
            _assemblyDataCollector = null;
            _partReplacementWorkflow = null;
            _assemblyInspectionWorkflow = null;
            turnBrarevelOnButton = findComponentButton = searchComponentButton = partReplacerButton = assemblyInspectorButton = null;
            brarevelRibbonPanel = null;
            userInterfaceEvents = null;
            applicationEvents = null;
            InventorHelper = null;
            inventorApp = null;
        }
    }
}
