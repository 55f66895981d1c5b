// STAND-IN for Autodesk Inventor, which can't be had here: the application, its ribbons, buttons,
// context menu, selection and interaction events, implemented just far enough to run the add-in.
using Inventor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace InventorHost
{
    public class HostApplication : Inventor.Application, ApplicationAddInSite, ApplicationEvents, UserInterfaceManager,
        UserInterfaceEvents, Ribbons, CommandManager, ControlDefinitions, SoftwareMouseHintManager, TransientGeometry
    {
        public readonly Dictionary<string, HostRibbon> RibbonsByName = new Dictionary<string, HostRibbon>();
        public readonly List<HostButton> Buttons = new List<HostButton>();
        public HostDocument ActiveDocument { get; set; }
        /// <summary>The interaction that has been started and not stopped; picks go to it.</summary>
        public HostInteraction ActiveInteraction { get; set; }

        Inventor.Application ApplicationAddInSite.Application => this;
        public ApplicationEvents ApplicationEvents => this;
        public UserInterfaceManager UserInterfaceManager => this;
        public CommandManager CommandManager => this;
        Document Inventor.Application.ActiveDocument => ActiveDocument;
        public SoftwareMouseHintManager SoftwareMouseHintManager => this;
        public TransientGeometry TransientGeometry => this;
        public SoftwareMouseHintEnum HintMask { get; set; }

        public UserInterfaceEvents UserInterfaceEvents => this;
        public event UserInterfaceEventsSink_OnContextMenuEventHandler OnContextMenu;
        public Ribbons Ribbons => this;

        public Ribbon this[string name]
        {
            get
            {
                if (!RibbonsByName.TryGetValue(name, out HostRibbon ribbon))
                {
                    RibbonsByName[name] = ribbon = new HostRibbon();
                }
                return ribbon;
            }
        }

        public ControlDefinitions ControlDefinitions => this;
        public InteractionEvents CreateInteractionEvents() => new HostInteraction(this);

        /// <summary>Nothing else runs in the stand-in, so a requested command has nothing to end.</summary>
        public void CommandRequest(string commandName) { }

        public Matrix CreateMatrix() => new HostMatrix(new double[,] { { 1, 0, 0, 0 }, { 0, 1, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 } });

        public virtual void _VtblGap1_5() { }

        /// <summary>
        /// This stub keeps only the display name and never checks for a duplicate, unlike Inventor,
        /// which records the internal name and icons and rejects an internal name that is already
        /// defined.
        /// </summary>
        public ButtonDefinition AddButtonDefinition(string DisplayName, string InternalName, CommandTypesEnum Classification, object ClientId,
            string DescriptionText, string ToolTipText, object StandardIcon, object LargeIcon, ButtonDisplayEnum ButtonDisplay)
        {
            var button = new HostButton { Name = DisplayName };
            Buttons.Add(button);
            return button;
        }

        public IEnumerator GetEnumerator() => Buttons.GetEnumerator();

        /// <summary>A right-click: the add-in's handlers fill a new menu.</summary>
        public HostControls OpenContextMenu()
        {
            var menu = new HostControls { Name = "Context menu" };
            // This stub passes null for additionalInfo, where Inventor passes a NameValueMap.
            OnContextMenu?.Invoke(SelectionDeviceEnum.kGraphicsWindowSelection, null, menu);
            return menu;
        }
    }

    /// <summary>One ribbon; its tabs are not told apart.</summary>
    public class HostRibbon : Ribbon, RibbonTabs, RibbonTab, RibbonPanels
    {
        public readonly List<HostControls> Panels = new List<HostControls>();
        public RibbonTabs RibbonTabs => this;
        public RibbonTab this[string tabName] => this;
        public RibbonPanels RibbonPanels => this;

        public RibbonPanel Add(string DisplayName, string InternalName, string ClientId)
        {
            var panel = new HostControls { Name = DisplayName };
            Panels.Add(panel);
            return panel;
        }
    }

    /// <summary>A ribbon panel or a context menu: a named row of buttons.</summary>
    public class HostControls : RibbonPanel, CommandControls, CommandBar, CommandBarControls
    {
        public string Name { get; set; }
        public readonly List<HostButton> Buttons = new List<HostButton>();
        public CommandControls CommandControls => this;
        public CommandBarControls Controls => this;
        public void AddButton(ButtonDefinition button, bool useLargeIcon) => Buttons.Add((HostButton)button);
        public void AddButton(ButtonDefinition button) => Buttons.Add((HostButton)button);
        public override string ToString() => $"{Name}: {string.Join(", ", Buttons.Select(button => button.Name))}";
    }

    public class HostButton : ButtonDefinition
    {
        public string Name { get; set; }
        public event ButtonDefinitionSink_OnExecuteEventHandler OnExecute;
        /// <summary>
        /// This stub passes null as the context, where Inventor hands OnExecute a NameValueMap.
        /// </summary>
        public void Click() => OnExecute?.Invoke(null);
    }

    public class HostInteraction : InteractionEvents, SelectEvents
    {
        private readonly HostApplication application;
        public readonly List<SelectionFilterEnum> Filters = new List<SelectionFilterEnum>();

        public HostInteraction(HostApplication application)
        {
            this.application = application;
        }

        public SelectEvents SelectEvents => this;
        public event InteractionEventsSink_OnTerminateEventHandler OnTerminate;
        public event SelectEventsSink_OnSelectEventHandler OnSelect;
        public void AddSelectionFilter(SelectionFilterEnum filter) => Filters.Add(filter);
        public void Start() => application.ActiveInteraction = this;

        public void Stop()
        {
            if (application.ActiveInteraction == this)
            {
                application.ActiveInteraction = null;
            }
            OnTerminate?.Invoke();
        }

        /// <summary>
        /// Any entity can be picked in this stub, because Filters is only recorded, whereas
        /// Inventor lets a pick through only when it matches the added filters. The position and
        /// view arguments are also null here, where Inventor passes objects.
        /// </summary>
        public void Select(object entity)
        {
            var picked = new HostSelection();
            picked.Select(entity);
            OnSelect?.Invoke(picked, SelectionDeviceEnum.kGraphicsWindowSelection, null, null, null);
        }
    }

    /// <summary>A select set, or the entities just picked; indexes count from 1.</summary>
    public class HostSelection : SelectSet, ObjectsEnumerator
    {
        private readonly List<object> entities = new List<object>();
        public int Count => entities.Count;
        public object this[int index] => entities[index - 1];
        public void Clear() => entities.Clear();
        public void Select(object entity) => entities.Add(entity);
    }

    /// <summary>A 4x4 transform; rows and columns count from 1.</summary>
    public class HostMatrix : Matrix
    {
        public readonly double[,] Cells;

        public HostMatrix(double[,] cells)
        {
            Cells = cells;
        }

        public double get_Cell(int row, int column) => Cells[row - 1, column - 1];
    }
}
