// Stand-in for the outside library NETCFFolderDialog, which no registry reached here serves: only
// the members BrivaTra calls. Windows Forms' FolderBrowserDialog does the work.
using System.Windows.Forms;

namespace NETCFFolderDialog
{
    public class FolderDialog
    {
        public string DefaultFolder = string.Empty;

        /// <summary>
        /// The folder chosen by the last OpenDialog, or string.Empty when none was.
        /// </summary>
        public string Folder = string.Empty;

        public void OpenDialog()
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = DefaultFolder;
                Folder = dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : string.Empty;
            }
        }
    }
}
