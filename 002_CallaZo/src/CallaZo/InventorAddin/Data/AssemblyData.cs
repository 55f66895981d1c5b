using System.Collections.Generic;

namespace CallaZo.InventorAddin.Data
{
    /// <summary>What Search Component sends: the open assembly's parts and their placements.</summary>
    public class AssemblyData
    {
        public string AssemblyRoot { get; set; }
        public string UserInstruction { get; set; }
        public List<Child> ChildrenList { get; set; } = new List<Child>();
    }

    /// <summary>One referenced file, with a location for each of its occurrences.</summary>
    public class Child
    {
        /// <summary>The file's name without its extension.</summary>
        public string Name { get; set; }
        public string LocalPath { get; set; }
        public List<LocationWrapper> Locations { get; set; } = new List<LocationWrapper>();
    }

    public class LocationWrapper
    {
        public Location Loc { get; set; }
        /// <summary>The rotation part of the occurrence's transformation, rows then columns.</summary>
        public double[,] Orientation { get; set; }
    }

    public class Location
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }
}
