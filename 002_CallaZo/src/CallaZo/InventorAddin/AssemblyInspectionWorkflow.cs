/*
 * Starts an assembly inspection in Brarevel. If the active document is not an assembly, the user
 * is warned and nothing else happens. Otherwise InventorHelper.OpenElectronApp makes sure Brarevel
 * is running, and the assembly's full path is then posted to it.
 */
using CallaZo.AddinHelpers.Logging;
using Inventor;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace CallaZo.InventorAddin
{
    /// <summary>Asks Brarevel to inspect the open assembly.</summary>
    public class AssemblyInspectionWorkflow
    {
        private readonly Inventor.Application inventorApp;

        public AssemblyInspectionWorkflow(Inventor.Application inventorApp)
        {
            this.inventorApp = inventorApp;
        }

        public async Task ExecuteAssemblyInspectionWorkflow(InventorHelper inventorHelper)
        {
            Document document = inventorApp.ActiveDocument;
            // The null-conditional makes a missing document compare as null, so having no document
            // and having a part open take the same warning path.
            if (document?.DocumentType != DocumentTypeEnum.kAssemblyDocumentObject)
            {
                LogFileWriter.Write("CallaZo : Assembly Inspector - no assembly open");
                MessageBox.Show("Please open an assembly to inspect.", "CallaZo - Assembly Inspector", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            LogFileWriter.Write($"CallaZo : Assembly Inspector - {document.FullFileName}");
            await inventorHelper.OpenElectronApp("Brarevel is starting...");
            await BrarevelWebClientHelper.SendAssemblyInspectionRequest(document.FullFileName);
        }
    }
}
