/*
 * Builds an AssemblyData snapshot of the active assembly by grouping its occurrences by the full
 * name of the file each one references. Each group becomes one Child whose Locations hold one
 * position-and-rotation pair per occurrence, which ToLocation reads from the occurrence's 4x4
 * transformation. Nothing is kept between calls, so each call reads the document afresh.
 */
using CallaZo.AddinHelpers.Logging;
using CallaZo.InventorAddin.Data;
using Inventor;
using System.Linq;

namespace CallaZo.InventorAddin
{
    /// <summary>
    /// Collects the open assembly's referenced files and where each of their occurrences is placed.
    /// </summary>
    public class AssemblyDataCollector
    {
        private readonly Inventor.Application inventorApp;

        public AssemblyDataCollector(Inventor.Application inventorApp)
        {
            this.inventorApp = inventorApp;
        }

        /// <summary>
        /// Null unless an assembly is open; else one child per referenced file, with one location
        /// per occurrence of it.
        /// </summary>
        public AssemblyData CollectAssemblyData()
        {
            // The type pattern also fails on a null active document, so having no document and
            // having a part open both log and give null rather than throwing.
            if (!(inventorApp.ActiveDocument is AssemblyDocument assembly))
            {
                LogFileWriter.Write("CallaZo : No assembly open, no assembly data collected");
                return null;
            }

            // AssemblyRoot reads ActiveDocument again, which is the same document as assembly;
            // UserInstruction starts empty.
            var data = new AssemblyData { AssemblyRoot = inventorApp.ActiveDocument.FullFileName, UserInstruction = "" };
            // Occurrences of the component definition lists only the assembly's direct children.
            // Grouping by FullDocumentName means three occurrences of one file give one Child with
            // three Locations, and the groups keep the order in which each file first appears.
            foreach (var occurrences in assembly.ComponentDefinition.Occurrences.Cast<ComponentOccurrence>()
                .GroupBy(occurrence => occurrence.ReferencedDocumentDescriptor.FullDocumentName))
            {
                data.ChildrenList.Add(new Child
                {
                    Name = System.IO.Path.GetFileNameWithoutExtension(occurrences.Key),
                    LocalPath = occurrences.Key,
                    Locations = occurrences.Select(occurrence => ToLocation(occurrence.Transformation)).ToList()
                });
            }
            LogFileWriter.Write($"CallaZo : Collected {data.ChildrenList.Count} files from {data.AssemblyRoot}");
            return data;
        }

        /// <summary>
        /// Inventor matrices count rows and columns from 1. The upper-left 3x3 block is copied into
        /// a zero-based array as the rotation, and the first three cells of the fourth column give
        /// the position. For example, cells (1,4), (2,4) and (3,4) holding 10, 0 and 5 become X=10,
        /// Y=0, Z=5. The bottom row is not read.
        /// </summary>
        private static LocationWrapper ToLocation(Matrix transformation)
        {
            var orientation = new double[3, 3];
            for (int row = 0; row < 3; row++)
            {
                for (int column = 0; column < 3; column++)
                {
                    orientation[row, column] = transformation.get_Cell(row + 1, column + 1);
                }
            }
            return new LocationWrapper
            {
                Loc = new Location { X = transformation.get_Cell(1, 4), Y = transformation.get_Cell(2, 4), Z = transformation.get_Cell(3, 4) },
                Orientation = orientation
            };
        }
    }
}
