/*
 * Logs a MeasurementData holding nested hole data and a null list entry, then reads the shared log
 * file back and compares the last measurement block line by line.
 */
using CallaZo.AddinHelpers.Logging;
using CallaZo.InventorAddin.Data;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace CallaZo.Tests
{
    public class LogFileWriterTests
    {
        [Fact]
        public void LogMeasurePropertiesWritesNestedHoleDataAndKeepsListPositions()
        {
            var data = new MeasurementData
            {
                SurfaceType = "kCylinderSurface",
                Diameter = 0.8,
                CenterPoint = new Point3D { X = 2, Y = 1.5, Z = 0.8 },
                SelectedHoleInfo = new HoleInfo
                {
                    HoleData = new HoleData { Name = "LoggedHole", DrillPointType = "kFlatDrillPointType", Depth = 1.2 },
                    HoleElementsInfo = new List<HoleElementInfo> { new HoleElementInfo { CurveType = "kCircleCurve", Diameter = 0.8 }, null, new HoleElementInfo { CurveType = "kLineCurve" } }
                }
            };

            LogFileWriter.LogMeasureProperties(data);

            string[] lines = File.ReadAllLines(LogFileWriter.LogFilePath);
            // The log file keeps earlier runs, so the last block header is the one this call
            // wrote.
            int start = System.Array.FindLastIndex(lines, line => line.EndsWith("=== Measurement Data (MeasurementData) ==="));
            // Each line opens with a prefix ending in "] ", which the +2 skips; 20 lines span the
            // header through the end marker.
            IEnumerable<string> block = lines.Skip(start).Take(20).Select(line => line.Substring(line.IndexOf(']') + 2));
            // The null entry at index 1 writes nothing, yet [2] keeps its index; the unset
            // Diameter logs its default, 0.
            Assert.Equal(new[]
            {
                "=== Measurement Data (MeasurementData) ===",
                "  SurfaceType: kCylinderSurface", "  Diameter: 0.8",
                "  CenterPoint:", "    X: 2", "    Y: 1.5", "    Z: 0.8",
                "  SelectedHoleInfo:", "    HoleData:",
                "      Name: LoggedHole", "      DrillPointType: kFlatDrillPointType", "      Depth: 1.2",
                "    HoleElementsInfo:",
                "      [0]:", "        CurveType: kCircleCurve", "        Diameter: 0.8",
                "      [2]:", "        CurveType: kLineCurve", "        Diameter: 0",
                "=== End Measurement Data ===",
            }, block);
        }
    }
}
