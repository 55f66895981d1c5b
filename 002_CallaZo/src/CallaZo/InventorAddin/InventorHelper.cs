using CallaZo.AddinHelpers.Logging;
using CallaZo.InventorAddin.Data;
using Inventor;
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace CallaZo.InventorAddin
{
    /// <summary>
    /// What the ribbon commands and the web listener do in Inventor and with Brarevel.
    /// </summary>
    public class InventorHelper
    {
        private const int BrarevelPort = 4000;
        /// <summary>How long the loading form waits for a started Brarevel to answer.</summary>
        private const int StartTimeoutMs = 30000;
        private const int PollIntervalMs = 500;

        private readonly Inventor.Application inventorApp;

        public enum MouseClickTransitions
        {
            Selection
        }

        public InventorHelper(Inventor.Application inventorApp)
        {
            this.inventorApp = inventorApp;
        }

        /// <summary>
        /// Brings a running Brarevel up through its unminimized endpoint; else starts it from the
        /// user's programs folder and shows the loading form until it answers or the wait runs out.
        /// A missing Brarevel.exe throws to the caller.
        /// </summary>
        public async Task OpenElectronApp(string loadingText)
        {
            if (await IsBrarevelAnswering())
            {
                LogFileWriter.Write("CallaZo : Brarevel is running, bringing it up");
                await BrarevelWebClientHelper.SendMeasurementData(new MeasurementData(), true);
                return;
            }

            string exePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Programs", "Brarevel", "Brarevel.exe");
            LogFileWriter.Write($"CallaZo : Starting Brarevel from {exePath}");
            Process.Start(new ProcessStartInfo(exePath) { UseShellExecute = false });

            string addinFolder = Path.GetDirectoryName(typeof(InventorHelper).Assembly.Location);
            using (var loadingForm = new LoadingForm(loadingText, Path.Combine(addinFolder, "Resources", "loading.gif")))
            {
                loadingForm.Show();
                var waited = Stopwatch.StartNew();
                bool answering;
                while (!(answering = await IsBrarevelAnswering()) && waited.ElapsedMilliseconds < StartTimeoutMs)
                {
                    await Task.Delay(PollIntervalMs);
                }
                loadingForm.Close();
                LogFileWriter.Write(answering ? "CallaZo : Brarevel started" : "CallaZo : Brarevel did not answer in time");
            }
        }

        private static async Task<bool> IsBrarevelAnswering()
        {
            using (var client = new TcpClient())
            {
                try
                {
                    await client.ConnectAsync("localhost", BrarevelPort);
                    return true;
                }
                catch (SocketException)
                {
                    return false;
                }
            }
        }

        public void ToggleMouseClickState(MouseClickTransitions transition)
        {
            if (transition == MouseClickTransitions.Selection)
            {
                inventorApp.ActiveDocument.SelectSet.Clear();
            }
        }

        /// <summary>
        /// Measures the face in the active document's select set, logs the measurement and sends
        /// it to Brarevel.
        /// </summary>
        public void ProcessSelectedObject()
        {
            Face face = (Face)inventorApp.ActiveDocument.SelectSet[1];
            var data = new MeasurementData { SurfaceType = face.SurfaceType.ToString() };

            if (face.Geometry is Cylinder cylinder)
            {
                data.Diameter = cylinder.Radius * 2;
                Inventor.Point basePoint = cylinder.BasePoint;
                data.CenterPoint = new Point3D { X = basePoint.X, Y = basePoint.Y, Z = basePoint.Z };
            }

            if (face.CreatedByFeature is HoleFeature hole)
            {
                data.SelectedHoleInfo = new HoleInfo
                {
                    HoleData = new HoleData { Name = hole.Name, DrillPointType = hole.DrillPointType.ToString(), Depth = hole.Depth }
                };
                foreach (Edge edge in face.Edges)
                {
                    data.SelectedHoleInfo.HoleElementsInfo.Add(new HoleElementInfo
                    {
                        CurveType = edge.GeometryType.ToString(),
                        Diameter = edge.Geometry is Circle circle ? circle.Radius * 2 : 0
                    });
                }
            }

            LogFileWriter.LogMeasureProperties(data);
            _ = BrarevelWebClientHelper.SendMeasurementData(data);
        }

        /// <summary>Places the file into the active assembly at the origin.</summary>
        public void InsertComponent(string filePath)
        {
            var assembly = (AssemblyDocument)inventorApp.ActiveDocument;
            Matrix position = inventorApp.TransientGeometry.CreateMatrix();
            assembly.ComponentDefinition.Occurrences.Add(filePath, position);
            LogFileWriter.Write($"CallaZo : Component inserted - {filePath}");
        }
    }
}
