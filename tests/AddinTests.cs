using CallaZo.InventorAddin;
using InventorHost;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace CallaZo.Tests
{
    /// <summary>Each test loads the add-in into the stand-in Inventor, as the start command does.</summary>
    public sealed class AddinTests : IDisposable
    {
        /// <summary>
        /// Found once per test run by walking up to the repository root, so the samples resolve
        /// from whatever folder the test binaries run in.
        /// </summary>
        private static readonly string Samples = Path.Combine(FindRepository(), "stubs", "Inventor", "samples");
        private readonly InventorHost.InventorHost host = new InventorHost.InventorHost();

        /// <summary>
        /// Deactivation here frees the add-in's listener on port 4001, as the load test checks,
        /// before the next test's host activates again.
        /// </summary>
        public void Dispose() => host.Dispose();

        /// <summary>
        /// Climbs one parent at a time until CallaZo.slnx is found; past the root GetDirectoryName
        /// gives null and Path.Combine throws, so a missing solution file fails the class's static
        /// initialisation.
        /// </summary>
        private static string FindRepository()
        {
            string directory = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(directory, "CallaZo.slnx")))
            {
                directory = Path.GetDirectoryName(directory);
            }
            return directory;
        }

        /// <summary>
        /// The host splits a command line at its first space only, so paths with spaces stay whole;
        /// it returns errors as text, which this ignores, so a failed open shows only in later
        /// assertions.
        /// </summary>
        private void Open(string sample) => host.Execute($"open {Path.Combine(Samples, sample)}");

        [Fact]
        public void LoadPutsTheFiveButtonsOnThePartAndAssemblyRibbonsAndUnloadFreesTheListener()
        {
            const string buttons = "Brarevel: Turn Brarevel On, Find Component, Search Component, Part Replacer, Assembly Inspector";
            // The ribbon command prints one line per panel as ribbon name then panel text, so this
            // expects one identical panel on both the Part and the Assembly ribbon.
            Assert.Equal($"Part ribbon, {buttons}\nAssembly ribbon, {buttons}", host.Execute("ribbon"));

            // Disposing early is harmless: Dispose clears AddIn, so the later call from the test's
            // own Dispose finds null and does nothing.
            host.Dispose();
            Assert.Equal("Context menu: ", host.Application.OpenContextMenu().ToString());
            // Binding the add-in's own prefix succeeds only if deactivation released it; Start
            // throws otherwise.
            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:4001/");
            listener.Start();
            listener.Close();
        }

        [Fact]
        public void RegistrationWritesAndDeletesTheAddinKey()
        {
            // Registration writes to the real current-user hive; the key is read back, then
            // checked gone after unregistration.
            string key = @"Software\Autodesk\Inventor\AddIns\{4acf6079-e850-4db4-95f5-3fa82265d96d}";
            StandardAddInServer.RegisterFunction(typeof(StandardAddInServer));
            using (RegistryKey addin = Registry.CurrentUser.OpenSubKey(key))
            {
                Assert.Equal("CallaZo Copilot", addin.GetValue("FriendlyName"));
            }

            StandardAddInServer.UnregisterFunction(typeof(StandardAddInServer));
            Assert.Null(Registry.CurrentUser.OpenSubKey(key));
        }

        [Fact]
        public void TurnBrarevelOnBringsUpARunningBrarevel()
        {
            using (var brarevel = new BrarevelCapture())
            {
                host.Execute("click Turn Brarevel On");
                Assert.Contains("\"SurfaceType\":null", brarevel.Next("/unminimized"));
            }
        }

        [Fact]
        public void TurnBrarevelOnStartsBrarevelAndShowsTheLoadingFormUntilItAnswers()
        {
            string programs = Path.Combine(Path.GetTempPath(), "CallaZoTests" + Guid.NewGuid().ToString("N"));
            string exe = Path.Combine(programs, "Programs", "Brarevel", "Brarevel.exe");
            Directory.CreateDirectory(Path.GetDirectoryName(exe));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Brarevel.exe"), exe);
            string localAppData = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            // On Unix, .NET takes the local application data folder from XDG_DATA_HOME, so the
            // temp folder becomes that root with the copied exe under Programs/Brarevel; the old
            // value is restored in finally.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", programs);
            try
            {
                bool Loading()
                {
                    bool open = false;
                    host.Run(() => open = Application.OpenForms.OfType<LoadingForm>().Any());
                    return open;
                }

                host.Execute("click Turn Brarevel On");
                // The form must first appear and then close; without the first wait, a form that
                // never showed would let the second wait pass at once.
                Wait.Until(Loading);
                Wait.Until(() => !Loading());
                using (var client = new TcpClient())
                {
                    // Connect throws if nothing accepts on port 4000, so this checks that
                    // something now listens there.
                    client.Connect("localhost", 4000);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", localAppData);
                // pkill -f matches the whole command line, so this stops the process started from
                // this run's exe path, even after a failed assertion.
                Process.Start("pkill", $"-f {exe}").WaitForExit();
            }
        }

        [Fact]
        public void FindComponentSendsThePickedHoleFaceMeasurement()
        {
            using (var brarevel = new BrarevelCapture())
            {
                Open("Bracket.ipt");
                host.Execute("click Find Component");
                // Clicking starts the pick interaction; until it exists, the host's pick command
                // would select into the SelectSet instead of answering it.
                Wait.Until(() => host.Application.ActiveInteraction != null);
                host.Execute("pick 3");

                JObject measurement = JObject.Parse(brarevel.Next("/receive-data"));
                Assert.Equal("kCylinderSurface", (string)measurement["SurfaceType"]);
                Assert.Equal(0.8, (double)measurement["Diameter"]);
                Assert.Equal(new[] { 2, 1.5, 0.8 }, new[] { "X", "Y", "Z" }.Select(axis => (double)measurement["CenterPoint"][axis]));
                Assert.Equal("{\"Name\":\"Hole1\",\"DrillPointType\":\"kAngledDrillPointType\",\"Depth\":1.2}",
                    measurement["SelectedHoleInfo"]["HoleData"].ToString(Newtonsoft.Json.Formatting.None));
                Assert.Equal(new[] { 0.8, 0.8 }, measurement["SelectedHoleInfo"]["HoleElementsInfo"].Select(element => (double)element["Diameter"]));
                Assert.Null(host.Application.ActiveInteraction);
            }
        }

        [Fact]
        public void AFaceThatNoHoleMadeIsSentWithoutHoleInfo()
        {
            using (var brarevel = new BrarevelCapture())
            {
                Open("Bracket.ipt");
                // With no interaction running, the host puts entity 1 into the SelectSet, and
                // ProcessSelectedObject is then called on the UI thread to read it.
                host.Execute("pick 1");
                host.Run(() => ((StandardAddInServer)host.AddIn).InventorHelper.ProcessSelectedObject());

                JObject measurement = JObject.Parse(brarevel.Next("/receive-data"));
                Assert.Equal("kPlaneSurface", (string)measurement["SurfaceType"]);
                // A plane face that no hole made gives JSON nulls, not missing keys, for hole info
                // and centre.
                Assert.Equal(JTokenType.Null, measurement["SelectedHoleInfo"].Type);
                Assert.Equal(JTokenType.Null, measurement["CenterPoint"].Type);
            }
        }

        [Fact]
        public void SearchComponentSendsOneChildPerFileWithAPlacementPerOccurrence()
        {
            using (var brarevel = new BrarevelCapture())
            {
                Open("Fixture.iam");
                host.Execute("click Search Component");

                JObject assembly = JObject.Parse(brarevel.Next("/v2/receive-data"));
                Assert.Equal(Path.Combine(Samples, "Fixture.iam"), (string)assembly["AssemblyRoot"]);
                Assert.Equal(new[] { "Bracket", "Pin" }, assembly["ChildrenList"].Select(child => (string)child["Name"]));
                // Fixture holds two Bracket occurrences and one Pin, grouped by file; the second
                // Bracket sits at X = 10 with a quarter turn about Z.
                JToken turned = assembly["ChildrenList"][0]["Locations"][1];
                Assert.Equal("{\"X\":10.0,\"Y\":0.0,\"Z\":0.0}", turned["Loc"].ToString(Newtonsoft.Json.Formatting.None));
                Assert.Equal("[[0.0,-1.0,0.0],[1.0,0.0,0.0],[0.0,0.0,1.0]]", turned["Orientation"].ToString(Newtonsoft.Json.Formatting.None));
                Assert.Single(assembly["ChildrenList"][1]["Locations"]);
            }
        }

        [Fact]
        public void SearchComponentWrapsAnOpenPartAtTheOrigin()
        {
            using (var brarevel = new BrarevelCapture())
            {
                Open("Pin.ipt");
                host.Execute("click Search Component");

                JObject assembly = JObject.Parse(brarevel.Next("/v2/receive-data"));
                Assert.Equal(Path.Combine(Samples, "Pin.ipt"), (string)assembly["ChildrenList"].Single()["LocalPath"]);
            }
        }

        [Fact]
        public void PartReplacerSendsTheSelectedOccurrencesFile()
        {
            using (var brarevel = new BrarevelCapture())
            {
                Open("Fixture.iam");
                host.Execute("pick 3");
                host.Execute("click Part Replacer");

                Assert.Equal($"{{\"filePath\":\"{Path.Combine(Samples, "Pin.ipt")}\"}}", brarevel.Next("/partReplacement"));
            }
        }

        [Fact]
        public void AssemblyInspectorSendsTheOpenAssembly()
        {
            using (var brarevel = new BrarevelCapture())
            {
                Open("Fixture.iam");
                host.Execute("click Assembly Inspector");

                Assert.Equal($"{{\"filePath\":\"{Path.Combine(Samples, "Fixture.iam")}\"}}", brarevel.Next("/assemblyInspection"));
            }
        }

        [Fact]
        public void TheContextMenuOffersFindComponentPartReplacerAndAssemblyInspector()
        {
            Assert.Equal("Context menu: Find Component, Part Replacer, Assembly Inspector", host.Execute("menu"));
        }

        [Fact]
        public void TheListenerInsertsTheRequestedFileIntoTheOpenAssembly()
        {
            Open("Fixture.iam");
            using (var client = new HttpClient())
            {
                HttpResponseMessage Post(string body) =>
                    client.PostAsync("http://localhost:4001/insert-component", new StringContent(body, Encoding.UTF8, "application/json")).Result;

                Assert.Equal(HttpStatusCode.OK, Post("{\"filePath\": \"/parts/Bolt.ipt\"}").StatusCode);
                // A body without filePath gets 400 and inserts nothing: three occurrences from
                // Fixture plus one accepted insert make the four below.
                Assert.Equal(HttpStatusCode.BadRequest, Post("{\"path\": \"/parts/Bolt.ipt\"}").StatusCode);
            }

            HostOccurrence[] occurrences = host.Application.ActiveDocument.Entities.Cast<HostOccurrence>().ToArray();
            HostOccurrence inserted = occurrences.Last();
            Assert.Equal(4, occurrences.Length);
            Assert.Equal("/parts/Bolt.ipt", inserted.File);
            // The identity matrix: the file is placed at the origin, unrotated.
            Assert.Equal(new double[,] { { 1, 0, 0, 0 }, { 0, 1, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 } }, inserted.Transformation);
        }
    }
}
