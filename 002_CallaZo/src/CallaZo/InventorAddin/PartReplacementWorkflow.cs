/*
 * Starts a part-replacement request in Brarevel for one file. SelectedPartFile picks that file
 * from the active document. If it finds none, the user is warned and nothing is sent. Otherwise
 * InventorHelper.OpenElectronApp starts Brarevel or brings it up, and the file path is posted to
 * it.
 */
using CallaZo.AddinHelpers.Logging;
using Inventor;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace CallaZo.InventorAddin
{
    /// <summary>
    /// Asks Brarevel for replacements of the part selected in the assembly, or of the open part.
    /// </summary>
    public class PartReplacementWorkflow
    {
        private readonly Inventor.Application inventorApp;

        public PartReplacementWorkflow(Inventor.Application inventorApp)
        {
            this.inventorApp = inventorApp;
        }

        public async Task ExecutePartReplacementWorkflow(InventorHelper inventorHelper)
        {
            string filePath = SelectedPartFile();
            if (filePath == null)
            {
                LogFileWriter.Write("CallaZo : Part Replacer - no part selected");
                MessageBox.Show("Please select a component to replace.", "CallaZo - Part Replacer", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            LogFileWriter.Write($"CallaZo : Part Replacer - {filePath}");
            await inventorHelper.OpenElectronApp("Brarevel is starting...");
            await BrarevelWebClientHelper.SendPartReplacementRequest(filePath);
        }

        private string SelectedPartFile()
        {
            Document document = inventorApp.ActiveDocument;
            // An open part document gives its own file, whatever is selected in it.
            if (document?.DocumentType == DocumentTypeEnum.kPartDocumentObject)
            {
                return document.FullFileName;
            }
            // In an assembly only the first selected entity counts, because select sets count from
            // 1. It counts only when it is a whole occurrence, so a selected face or edge gives
            // null and the warning.
            if (document?.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject && document.SelectSet.Count > 0
                && document.SelectSet[1] is ComponentOccurrence occurrence)
            {
                // The path is that of the referenced file, so every occurrence of the same part
                // leads to the same request.
                return occurrence.ReferencedDocumentDescriptor.FullDocumentName;
            }
            return null;
        }
    }
}
