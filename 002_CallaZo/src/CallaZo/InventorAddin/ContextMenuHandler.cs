/*
 * Puts three ribbon buttons on every right-click menu that Inventor raises. The constructor keeps
 * the UserInterfaceEvents object and the three button definitions, and Subscribe and Unsubscribe
 * attach and detach OnContextMenu. Each raised event appends the buttons to the command bar it is
 * handed.
 */
using CallaZo.AddinHelpers.Logging;
using Inventor;

namespace CallaZo.InventorAddin
{
    /// <summary>Offers Find Component, Part Replacer and Assembly Inspector on the right-click menu.</summary>
    public class ContextMenuHandler
    {
        private readonly UserInterfaceEvents userInterfaceEvents;
        private readonly ButtonDefinition[] buttons;

        public ContextMenuHandler(Inventor.Application inventorApp, ButtonDefinition findComponentButton, ButtonDefinition partReplacerButton, ButtonDefinition assemblyInspectorButton)
        {
            // The events object is kept in a field so that Unsubscribe removes the handler from
            // the same object that Subscribe added it to.
            userInterfaceEvents = inventorApp.UserInterfaceManager.UserInterfaceEvents;
            buttons = new[] { findComponentButton, partReplacerButton, assemblyInspectorButton };
        }

        public void Subscribe()
        {
            userInterfaceEvents.OnContextMenu += OnContextMenu;
        }

        public void Unsubscribe()
        {
            userInterfaceEvents.OnContextMenu -= OnContextMenu;
        }

        private void OnContextMenu(SelectionDeviceEnum selectionDevice, NameValueMap additionalInfo, CommandBar commandBar)
        {
            // The buttons are added to every menu whatever the selection device and whatever is
            // selected, so they appear even with nothing selected.
            foreach (ButtonDefinition button in buttons)
            {
                commandBar.Controls.AddButton(button);
            }
            LogFileWriter.Write("CallaZo : Context menu entries added");
        }
    }
}
