/*
 * Declares managed views of parts of a host application's COM automation model: document
 * collections and documents, assembly occurrences, command definitions, and the face, edge and
 * curve objects used to read part geometry. Every interface is dispatch-based, so each call goes
 * through IDispatch and is matched by the DispId on the member, not by its managed position. Each
 * type also carries TypeIdentifier and a Guid, which let the runtime treat it as equivalent to the
 * host's own type with that identity. Data is reached by chaining properties, for example from a
 * Face to its Edges, to an Edge, and then to that Edge's vertices, Geometry and Evaluator.
 */
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Inventor
{
    /// <summary>
    /// Collection of occurrences; DefaultMember("Item") makes Item the default member for
    /// indexer-style access from late-bound callers, and IEnumerable enables foreach.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("5DF86024-6B16-11D3-B794-0060B0F159EF")]
    [DefaultMember("Item")]
    [TypeIdentifier]
    public interface ComponentOccurrences : IEnumerable
    {
        /// <summary>
        /// Special-name placeholder that stands for two interface slots, so the members after it
        /// keep the positions the host's interface gives them; it is not meant to be called.
        /// </summary>
        [SpecialName]
        void _VtblGap1_2();

        /// <summary>
        /// The same DispId serves as Count on Edges too, so the host uses one dispatch id for Count
        /// across its collections.
        /// </summary>
        [DispId(2130706438)]
        int Count
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(2130706438)]
            get;
        }

        /// <summary>
        /// DispId -4 is the standard COM id for a collection's enumerator; the custom marshaler
        /// wraps the returned IEnumVARIANT as a .NET IEnumerator so foreach works, and "new" hides
        /// IEnumerable.GetEnumerator with this COM-backed version.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();

        [SpecialName]
        void _VtblGap2_1();

        /// <summary>
        /// Places the document named by FullDocumentName at the transform in Position and returns
        /// the new occurrence; both arguments are required, and the name travels as a BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [DispId(67114545)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ComponentOccurrence Add([In][MarshalAs(UnmanagedType.BStr)] string FullDocumentName, [In][MarshalAs(UnmanagedType.Interface)] Matrix Position);
    }

    /// <summary>
    /// Collection of command definitions; only the button-creation entry is declared past the five
    /// reserved slots.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("B9D982C4-3FFF-4796-AD6D-C6D1F16D7BA9")]
    [DefaultMember("Item")]
    [TypeIdentifier]
    public interface ControlDefinitions : IEnumerable
    {
        [SpecialName]
        void _VtblGap1_5();

        /// <summary>
        /// Object parameters marked Optional travel as VARIANTs, and C# passes Type.Missing for any
        /// that are omitted; the two text parameters and ButtonDisplay have defaults, so a call
        /// needs only DisplayName, InternalName and Classification.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [DispId(50371330)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ButtonDefinition AddButtonDefinition([In][MarshalAs(UnmanagedType.BStr)] string DisplayName, [In][MarshalAs(UnmanagedType.BStr)] string InternalName, [In] CommandTypesEnum Classification, [In][MarshalAs(UnmanagedType.Struct)][Optional] object ClientId, [In][DefaultParameterValue("")][MarshalAs(UnmanagedType.BStr)][Optional] string DescriptionText, [In][DefaultParameterValue("")][MarshalAs(UnmanagedType.BStr)][Optional] string ToolTipText, [In][MarshalAs(UnmanagedType.Struct)][Optional] object StandardIcon, [In][MarshalAs(UnmanagedType.Struct)][Optional] object LargeIcon, [In] ButtonDisplayEnum ButtonDisplay = ButtonDisplayEnum.kDisplayTextInLearningMode);
    }

    /// <summary>
    /// Evaluator returned by Edge.Evaluator for querying the edge's curve.
    /// </summary>
    [ComImport]
    [Guid("5DF860B0-6B16-11D3-B794-0060B0F159EF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier]
    public interface CurveEvaluator
    {
        [SpecialName]
        void _VtblGap1_2();

        /// <summary>
        /// Returns the parameter range of the curve through two out arguments, MinParam first, then
        /// MaxParam.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [DispId(67116852)]
        void GetParamExtents(out double MinParam, out double MaxParam);
    }

    /// <summary>
    /// Kinds of curve geometry an Edge can report through GeometryType.
    /// </summary>
    [TypeIdentifier("D98A091D-3A0F-4C3E-B36E-61F62068D488", "Inventor.CurveTypeEnum")]
    [Guid("5DF86044-6B16-11D3-B794-0060B0F159EF")]
    public enum CurveTypeEnum
    {
        /// <summary>
        /// Values run without gaps from 5121 for the unknown kind to 5129 for a polyline, so any
        /// stored or compared number must be one of these nine.
        /// </summary>
        kUnknownCurve = 5121,
        kLineCurve = 5122,
        kLineSegmentCurve = 5123,
        kCircleCurve = 5124,
        kCircularArcCurve = 5125,
        kEllipseFullCurve = 5126,
        kEllipticalArcCurve = 5127,
        kBSplineCurve = 5128,
        kPolylineCurve = 5129
    }

    /// <summary>
    /// Surface description with a base point, an axis direction and a radius; all three are
    /// writable through dispatch.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("5DF860A2-6B16-11D3-B794-0060B0F159EF")]
    [TypeIdentifier]
    public interface Cylinder
    {
        [SpecialName]
        void _VtblGap1_2();

        /// <summary>
        /// The getter and setter share one DispId, as for every read-write property here; the value
        /// is a Point interface rather than raw coordinates.
        /// </summary>
        [DispId(67123203)]
        Point BasePoint
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(67123203)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;

            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(67123203)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Interface)]
            set;
        }

        /// <summary>
        /// Typed as UnitVector, so the axis is a direction with no separate length.
        /// </summary>
        [DispId(67123204)]
        UnitVector AxisVector
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(67123204)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;

            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(67123204)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Interface)]
            set;
        }

        [DispId(67123205)]
        double Radius
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(67123205)]
            get;

            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(67123205)]
            set;
        }
    }

    /// <summary>
    /// Wrapper for a file-based data source exposing only its file name.
    /// </summary>
    [ComImport]
    [Guid("6BA435DB-BBD6-11D4-8DE6-0010B541CAA8")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier]
    public interface DataMedium
    {
        [DispId(50350849)]
        string FileName
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(50350849)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;

            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(50350849)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }

    /// <summary>
    /// DefaultMember("Type") with DispId 0 makes Type the value a late-bound caller gets when it
    /// reads the object itself; the same pattern repeats on DrawingDocument, Edge and Face.
    /// </summary>
    [ComImport]
    [Guid("70109AA1-63C1-11D2-B78B-0060B0EC020B")]
    [DefaultMember("Type")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier]
    public interface Document
    {
        [DispId(0)]
        ObjectTypeEnum Type
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(0)]
            get;
        }

        [SpecialName]
        void _VtblGap1_1();

        [DispId(50332172)]
        DocumentTypeEnum DocumentType
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(50332172)]
            get;
        }

        /// <summary>
        /// Stands for eleven slots between DocumentType and FullFileName in the host's interface.
        /// </summary>
        [SpecialName]
        void _VtblGap2_11();

        /// <summary>
        /// Read-write BSTR property; the setter sends the new name straight to the host through
        /// dispatch.
        /// </summary>
        [DispId(50332162)]
        string FullFileName
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(50332162)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;

            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(50332162)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [SpecialName]
        void _VtblGap3_3();

        /// <summary>
        /// With the default SkipSave of false, Close is called without skipping the save; pass true
        /// to close without it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [DispId(50332167)]
        void Close([In] bool SkipSave = false);

        [SpecialName]
        void _VtblGap4_1();

        /// <summary>
        /// Read-write flag; the setter lets callers change whether the host treats the document as
        /// modified.
        /// </summary>
        [DispId(50332168)]
        bool Dirty
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(50332168)]
            get;

            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(50332168)]
            set;
        }

        [SpecialName]
        void _VtblGap5_1();

        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [DispId(50332169)]
        void Save();

        /// <summary>
        /// The largest gap in this file, standing for forty-six slots before SelectSet.
        /// </summary>
        [SpecialName]
        void _VtblGap6_46();

        /// <summary>
        /// Read-only; returns the document's selection set as a COM interface.
        /// </summary>
        [DispId(50332218)]
        SelectSet SelectSet
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(50332218)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    /// <summary>
    /// Describes a document by name and gives access to it once it is loaded.
    /// </summary>
    [ComImport]
    [Guid("D755CFCA-9E02-4A08-AFE8-7178E818C763")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier]
    public interface DocumentDescriptor
    {
        [SpecialName]
        void _VtblGap1_4();

        [DispId(50407938)]
        string FullDocumentName
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(50407938)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [SpecialName]
        void _VtblGap2_1();

        /// <summary>
        /// Comes back as a bare IDispatch object, so callers must cast it to a document interface
        /// to use typed members.
        /// </summary>
        [DispId(50407939)]
        object ReferencedDocument
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(50407939)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }
    }

    /// <summary>
    /// The host's open-document collection, with enumeration and Open declared.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("70109AA2-63C1-11D2-B78B-0060B0EC020B")]
    [DefaultMember("Item")]
    [TypeIdentifier]
    public interface Documents : IEnumerable
    {
        [SpecialName]
        void _VtblGap1_3();

        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();

        [SpecialName]
        void _VtblGap2_2();

        /// <summary>
        /// Returns the type named _Document, not the Document interface above; OpenVisible defaults
        /// to true, so omitting it opens the document visibly.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [DispId(50332418)]
        [return: MarshalAs(UnmanagedType.Interface)]
        _Document Open([In][MarshalAs(UnmanagedType.BStr)] string FullDocumentName, [In] bool OpenVisible = true);
    }

    /// <summary>
    /// Only Type is declared; other drawing members are not available through this interface.
    /// </summary>
    [ComImport]
    [Guid("29F0D467-C114-11D2-B77F-0060B0F159EF")]
    [DefaultMember("Type")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier]
    public interface DrawingDocument
    {
        [DispId(0)]
        ObjectTypeEnum Type
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(0)]
            get;
        }
    }

    /// <summary>
    /// Edge of a body, exposing its end vertices, curve kind, raw geometry and evaluator.
    /// </summary>
    [ComImport]
    [Guid("5DF8608E-6B16-11D3-B794-0060B0F159EF")]
    [DefaultMember("Type")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier]
    public interface Edge
    {
        [DispId(0)]
        ObjectTypeEnum Type
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(0)]
            get;
        }

        [SpecialName]
        void _VtblGap1_3();

        /// <summary>
        /// StartVertex and StopVertex use adjacent DispIds and are both read-only.
        /// </summary>
        [DispId(67120177)]
        Vertex StartVertex
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(67120177)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(67120178)]
        Vertex StopVertex
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(67120178)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [SpecialName]
        void _VtblGap2_3();

        /// <summary>
        /// Reports the curve kind as a CurveTypeEnum value.
        /// </summary>
        [DispId(67120192)]
        CurveTypeEnum GeometryType
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(67120192)]
            get;
        }

        /// <summary>
        /// Marshalled as IDispatch into a plain object, so its concrete interface is not fixed by
        /// this signature and must be cast before use.
        /// </summary>
        [DispId(67120187)]
        object Geometry
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(67120187)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        [SpecialName]
        void _VtblGap3_1();

        [DispId(67120185)]
        CurveEvaluator Evaluator
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(67120185)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    /// <summary>
    /// Indexed edge collection; unlike the other collections here it has no DefaultMember
    /// attribute, and the indexer itself is dispatch id 0.
    /// </summary>
    [ComImport]
    [Guid("5DF86095-6B16-11D3-B794-0060B0F159EF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier]
    public interface Edges : IEnumerable
    {
        /// <summary>
        /// The int Index is passed unchanged to the host, which decides the valid range.
        /// </summary>
        [DispId(0)]
        Edge this[[In] int Index]
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [SpecialName]
        void _VtblGap1_1();

        [DispId(2130706438)]
        int Count
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(2130706438)]
            get;
        }
    }

    /// <summary>
    /// Face of a body, linking back to its body and feature and forward to its edges, surface kind,
    /// geometry and evaluator.
    /// </summary>
    [Guid("5DF8608B-6B16-11D3-B794-0060B0F159EF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [DefaultMember("Type")]
    [TypeIdentifier]
    [ComImport]
    public interface Face
    {
        [DispId(0)]
        ObjectTypeEnum Type
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(0)]
            get;
        }

        [SpecialName]
        void _VtblGap1_1();

        /// <summary>
        /// Parent and SurfaceBody both return a SurfaceBody but through different DispIds, so each
        /// is a separate host property.
        /// </summary>
        [DispId(2130706434)]
        SurfaceBody Parent
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(2130706434)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Read-only; gives the part feature the host records as having created this face.
        /// </summary>
        [DispId(67119421)]
        PartFeature CreatedByFeature
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(67119421)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [SpecialName]
        void _VtblGap2_2();

        /// <summary>
        /// Entry point from a face to its edges, from which Edge objects are taken by index.
        /// </summary>
        [DispId(67119410)]
        Edges Edges { [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)][DispId(67119410)][return: MarshalAs(UnmanagedType.Interface)] get; }

        [SpecialName]
        void _VtblGap3_2();

        [DispId(67119413)]
        SurfaceBody SurfaceBody
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(67119413)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [SpecialName]
        void _VtblGap4_1();

        [DispId(67119415)]
        SurfaceTypeEnum SurfaceType
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(67119415)]
            get;
        }

        [SpecialName]
        void _VtblGap5_1();

        /// <summary>
        /// Like Edge.Geometry, arrives as an untyped IDispatch object.
        /// </summary>
        [DispId(67119422)]
        object Geometry
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(67119422)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        [SpecialName]
        void _VtblGap6_1();

        /// <summary>
        /// Returns a SurfaceEvaluator for this face, the surface counterpart of Edge.Evaluator.
        /// </summary>
        [DispId(67119418)]
        SurfaceEvaluator Evaluator
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(67119418)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    /// <summary>
    /// Drill-point styles for holes.
    /// </summary>
    [TypeIdentifier("D98A091D-3A0F-4C3E-B36E-61F62068D488", "Inventor.HoleDrillPointTypeEnum")]
    [Guid("3D2BB543-CA30-4470-9DA3-70016FF9C744")]
    public enum HoleDrillPointTypeEnum
    {
        /// <summary>
        /// Only the first value is explicit; each later one is one higher, so kAngledDrillPointType
        /// is 126978 and kAngledYDrillPointType is 126981.
        /// </summary>
        kFlatDrillPointType = 126977,
        /// <summary>
        /// Reordering or inserting values here would shift the numbers of every value after it.
        /// </summary>
        kAngledDrillPointType,
        kFlatWDrillPointType,
        kAngledVDrillPointType,
        kAngledYDrillPointType
    }
}
