// STAND-IN: the rest of Inventor's API, which the real add-in embeds from Inventor's interop
// assembly. Inventor itself can't be had here, so these are plain interfaces, enums and delegates,
// written from the add-in's calls: only the members it uses, with no Guids or DispIds. The
// stand-in host in stubs/Inventor/Host implements them; Inventor_Interfaces.cs holds the rest.
namespace Inventor
{
    public interface ApplicationAddInServer
    {
        void Activate(ApplicationAddInSite AddInSiteObject, bool FirstTime);
        void Deactivate();
        void ExecuteCommand(int CommandID);
        object Automation { get; }
    }

    public interface ApplicationAddInSite
    {
        Application Application { get; }
    }

    public interface Application
    {
        ApplicationEvents ApplicationEvents { get; }
        UserInterfaceManager UserInterfaceManager { get; }
        CommandManager CommandManager { get; }
        Document ActiveDocument { get; }
        SoftwareMouseHintManager SoftwareMouseHintManager { get; }
        TransientGeometry TransientGeometry { get; }
    }

    public interface ApplicationEvents { }

    public interface UserInterfaceManager
    {
        UserInterfaceEvents UserInterfaceEvents { get; }
        Ribbons Ribbons { get; }
    }

    public delegate void UserInterfaceEventsSink_OnContextMenuEventHandler(SelectionDeviceEnum SelectionDevice, NameValueMap AdditionalInfo, CommandBar CommandBar);

    public interface UserInterfaceEvents
    {
        event UserInterfaceEventsSink_OnContextMenuEventHandler OnContextMenu;
    }

    public interface CommandBar
    {
        CommandBarControls Controls { get; }
    }

    public interface CommandBarControls
    {
        void AddButton(ButtonDefinition ButtonDefinition);
    }

    public interface Ribbons
    {
        Ribbon this[string Index] { get; }
    }

    public interface Ribbon
    {
        RibbonTabs RibbonTabs { get; }
    }

    public interface RibbonTabs
    {
        RibbonTab this[string Index] { get; }
    }

    public interface RibbonTab
    {
        RibbonPanels RibbonPanels { get; }
    }

    public interface RibbonPanels
    {
        RibbonPanel Add(string DisplayName, string InternalName, string ClientId);
    }

    public interface RibbonPanel
    {
        CommandControls CommandControls { get; }
    }

    public interface CommandControls
    {
        void AddButton(ButtonDefinition ButtonDefinition, bool UseLargeIcon);
    }

    public interface CommandManager
    {
        ControlDefinitions ControlDefinitions { get; }
        InteractionEvents CreateInteractionEvents();
        void CommandRequest(string CommandName);
    }

    public delegate void ButtonDefinitionSink_OnExecuteEventHandler(NameValueMap Context);

    public interface ButtonDefinition
    {
        event ButtonDefinitionSink_OnExecuteEventHandler OnExecute;
    }

    public interface NameValueMap { }

    public delegate void InteractionEventsSink_OnTerminateEventHandler();

    public interface InteractionEvents
    {
        SelectEvents SelectEvents { get; }
        void Start();
        void Stop();
        event InteractionEventsSink_OnTerminateEventHandler OnTerminate;
    }

    public delegate void SelectEventsSink_OnSelectEventHandler(ObjectsEnumerator JustSelectedEntities, SelectionDeviceEnum SelectionDevice, Point ModelPosition, Point2d ViewPosition, View View);

    public interface SelectEvents
    {
        void AddSelectionFilter(SelectionFilterEnum Filter);
        event SelectEventsSink_OnSelectEventHandler OnSelect;
    }

    /// <summary>Indexes count from 1.</summary>
    public interface ObjectsEnumerator
    {
        int Count { get; }
        object this[int Index] { get; }
    }

    /// <summary>Indexes count from 1.</summary>
    public interface SelectSet
    {
        int Count { get; }
        object this[int Index] { get; }
        void Clear();
        void Select(object Entity);
    }

    public interface SoftwareMouseHintManager
    {
        SoftwareMouseHintEnum HintMask { get; set; }
    }

    public interface TransientGeometry
    {
        /// <summary>A new 4x4 identity matrix.</summary>
        Matrix CreateMatrix();
    }

    /// <summary>A 4x4 transform; rows and columns count from 1, the translation is column 4.</summary>
    public interface Matrix
    {
        double get_Cell(int Row, int Column);
    }

    public interface Point
    {
        double X { get; }
        double Y { get; }
        double Z { get; }
    }

    public interface Circle
    {
        double Radius { get; }
    }

    public interface PartFeature
    {
        string Name { get; }
    }

    public interface HoleFeature : PartFeature
    {
        HoleDrillPointTypeEnum DrillPointType { get; }
        double Depth { get; }
    }

    public interface AssemblyDocument
    {
        AssemblyComponentDefinition ComponentDefinition { get; }
    }

    public interface AssemblyComponentDefinition
    {
        ComponentOccurrences Occurrences { get; }
    }

    public interface ComponentOccurrence
    {
        DocumentDescriptor ReferencedDocumentDescriptor { get; }
        Matrix Transformation { get; }
    }

    // Named by Inventor_Interfaces.cs only as types; no member of them is called.
    public interface _Document { }
    public interface Point2d { }
    public interface View { }
    public interface UnitVector { }
    public interface Vertex { }
    public interface SurfaceBody { }
    public interface SurfaceEvaluator { }

    /// <summary>
    /// C# numbers the members of these enums from zero, so their numeric values need not match
    /// Inventor's own; only the names line up.
    /// </summary>
    public enum ObjectTypeEnum { kFaceObject, kEdgeObject, kPartDocumentObject, kAssemblyDocumentObject }
    public enum DocumentTypeEnum { kPartDocumentObject, kAssemblyDocumentObject }
    public enum SurfaceTypeEnum { kPlaneSurface, kCylinderSurface, kConeSurface }
    public enum SelectionFilterEnum { kPartFaceFilter, kAssemblyFaceFilter, kPartPlaneFilter, kAssemblyPlaneFilter }
    public enum SelectionDeviceEnum { kGraphicsWindowSelection }
    public enum SoftwareMouseHintEnum { kSelectionHint }
    public enum CommandTypesEnum { kQueryOnlyCmdType }
    public enum ButtonDisplayEnum { kDisplayTextInLearningMode }
}
