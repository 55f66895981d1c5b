// STAND-IN for Inventor's part and assembly documents. A document is a small JSON file of the
// stand-in's own: a part (.ipt) lists its faces, an assembly (.iam) its occurrences (see samples/).
using Inventor;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace InventorHost
{
    public class HostDocument : Document, AssemblyDocument, AssemblyComponentDefinition
    {
        public List<HostFace> Faces { get; set; } = new List<HostFace>();
        public HostOccurrences Occurrences { get; set; } = new HostOccurrences();
        public string FullFileName { get; set; }
        public bool Dirty { get; set; }
        public SelectSet SelectSet { get; } = new HostSelection();

        public static HostDocument Open(string path)
        {
            path = Path.GetFullPath(path);
            var document = JsonConvert.DeserializeObject<HostDocument>(System.IO.File.ReadAllText(path));
            document.FullFileName = path;
            foreach (HostOccurrence occurrence in document.Occurrences)
            {
                occurrence.File = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(path), occurrence.File));
            }
            return document;
        }

        /// <summary>
        /// Every file not ending in .iam counts as a part in this stub, whereas Inventor reports
        /// drawings and presentations as their own document types.
        /// </summary>
        public DocumentTypeEnum DocumentType => Path.GetExtension(FullFileName) == ".iam" ? DocumentTypeEnum.kAssemblyDocumentObject : DocumentTypeEnum.kPartDocumentObject;
        public ObjectTypeEnum Type => DocumentType == DocumentTypeEnum.kAssemblyDocumentObject ? ObjectTypeEnum.kAssemblyDocumentObject : ObjectTypeEnum.kPartDocumentObject;
        /// <summary>What a pick can take by number: the faces of a part, the occurrences of an assembly.</summary>
        public IList Entities => DocumentType == DocumentTypeEnum.kAssemblyDocumentObject ? (IList)Occurrences : Faces;
        public AssemblyComponentDefinition ComponentDefinition => this;
        ComponentOccurrences AssemblyComponentDefinition.Occurrences => Occurrences;

        /// <summary>
        /// Close does nothing here, and Save only clears Dirty without writing the file, unlike
        /// Inventor, which closes the document and saves it to disk.
        /// </summary>
        public void Close(bool SkipSave) { }
        public void Save() => Dirty = false;
        public virtual void _VtblGap1_1() { }
        public virtual void _VtblGap2_11() { }
        public virtual void _VtblGap3_3() { }
        public virtual void _VtblGap4_1() { }
        public virtual void _VtblGap5_1() { }
        public virtual void _VtblGap6_46() { }
    }

    public class HostPoint : Inventor.Point, UnitVector
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }

    public class HostFeature : PartFeature
    {
        public string Name { get; set; }
    }

    public class HostHole : HostFeature, HoleFeature
    {
        public HoleDrillPointTypeEnum DrillPointType { get; set; }
        public double Depth { get; set; }
    }

    /// <summary>A face; a cylinder face is its own geometry.</summary>
    public class HostFace : Face, Cylinder
    {
        public SurfaceTypeEnum SurfaceType { get; set; }
        public double Radius { get; set; }
        public HostPoint BasePoint { get; set; }
        public HostPoint Axis { get; set; }
        /// <summary>The feature that made the face, when it is not a hole.</summary>
        public string Feature { get; set; }
        public HostHole Hole { get; set; }
        public HostEdges Edges { get; set; } = new HostEdges();

        public ObjectTypeEnum Type => ObjectTypeEnum.kFaceObject;
        /// <summary>
        /// Faces that are not cylinders give null geometry in this stub, whereas Inventor returns a
        /// geometry object for every surface type, such as a Plane.
        /// </summary>
        public object Geometry => SurfaceType == SurfaceTypeEnum.kCylinderSurface ? this : null;
        public PartFeature CreatedByFeature => (PartFeature)Hole ?? (Feature == null ? null : new HostFeature { Name = Feature });
        Edges Face.Edges => Edges;
        Inventor.Point Cylinder.BasePoint { get => BasePoint; set => BasePoint = (HostPoint)value; }
        UnitVector Cylinder.AxisVector { get => Axis; set => Axis = (HostPoint)value; }
        public SurfaceBody Parent => null;
        public SurfaceBody SurfaceBody => null;
        public SurfaceEvaluator Evaluator => null;
        public virtual void _VtblGap1_1() { }
        public virtual void _VtblGap1_2() { }
        public virtual void _VtblGap2_2() { }
        public virtual void _VtblGap3_2() { }
        public virtual void _VtblGap4_1() { }
        public virtual void _VtblGap5_1() { }
        public virtual void _VtblGap6_1() { }
    }

    /// <summary>An edge; a circle edge is its own geometry.</summary>
    public class HostEdge : Edge, Circle
    {
        public CurveTypeEnum CurveType { get; set; }
        public double Radius { get; set; }

        public ObjectTypeEnum Type => ObjectTypeEnum.kEdgeObject;
        public CurveTypeEnum GeometryType => CurveType;
        public object Geometry => CurveType == CurveTypeEnum.kCircleCurve ? this : null;
        public Vertex StartVertex => null;
        public Vertex StopVertex => null;
        public CurveEvaluator Evaluator => null;
        public virtual void _VtblGap1_3() { }
        public virtual void _VtblGap2_3() { }
        public virtual void _VtblGap3_1() { }
    }

    /// <summary>Indexes count from 1.</summary>
    public class HostEdges : List<HostEdge>, Edges
    {
        Edge Edges.this[int index] => this[index - 1];
        public virtual void _VtblGap1_1() { }
    }

    /// <summary>A placed file; it is its own document descriptor.</summary>
    public class HostOccurrence : ComponentOccurrence, DocumentDescriptor
    {
        public string File { get; set; }
        /// <summary>4x4, rows then columns; the translation is the last column.</summary>
        public double[,] Transformation { get; set; }

        public DocumentDescriptor ReferencedDocumentDescriptor => this;
        Matrix ComponentOccurrence.Transformation => new HostMatrix(Transformation);
        public string FullDocumentName => File;
        public object ReferencedDocument => null;
        public virtual void _VtblGap1_4() { }
        public virtual void _VtblGap2_1() { }
    }

    public class HostOccurrences : List<HostOccurrence>, ComponentOccurrences
    {
        IEnumerator ComponentOccurrences.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// This stub records the path without opening or checking the file, whereas Inventor loads
        /// the document and fails when it cannot.
        /// </summary>
        public ComponentOccurrence Add(string FullDocumentName, Matrix Position)
        {
            var occurrence = new HostOccurrence { File = FullDocumentName, Transformation = ((HostMatrix)Position).Cells };
            Add(occurrence);
            return occurrence;
        }

        public virtual void _VtblGap1_2() { }
        public virtual void _VtblGap2_1() { }
    }
}
