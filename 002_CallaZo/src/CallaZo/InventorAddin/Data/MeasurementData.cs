using System.Collections.Generic;

namespace CallaZo.InventorAddin.Data
{
    /// <summary>
    /// What Find Component sends for the picked face, in Inventor's own units (cm). Properties,
    /// not fields, since LogFileWriter.LogMeasureProperties reads them by reflection.
    /// </summary>
    public class MeasurementData
    {
        /// <summary>Name of the face's SurfaceTypeEnum value, e.g. kCylinderSurface.</summary>
        public string SurfaceType { get; set; }
        /// <summary>Twice the radius of a cylinder face; 0 for other faces.</summary>
        public double Diameter { get; set; }
        /// <summary>A cylinder face's base point.</summary>
        public Point3D CenterPoint { get; set; }
        /// <summary>Only when the face was made by a hole feature.</summary>
        public HoleInfo SelectedHoleInfo { get; set; }
    }

    public class Point3D
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }

    public class HoleInfo
    {
        public HoleData HoleData { get; set; }
        /// <summary>One entry per edge of the picked face.</summary>
        public List<HoleElementInfo> HoleElementsInfo { get; set; } = new List<HoleElementInfo>();
    }

    public class HoleData
    {
        public string Name { get; set; }
        /// <summary>Name of the hole's HoleDrillPointTypeEnum value.</summary>
        public string DrillPointType { get; set; }
        public double Depth { get; set; }
    }

    public class HoleElementInfo
    {
        /// <summary>Name of the edge's CurveTypeEnum value.</summary>
        public string CurveType { get; set; }
        /// <summary>Set for circle edges only.</summary>
        public double Diameter { get; set; }
    }
}
