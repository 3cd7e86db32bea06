// Stand-in for the outside library Gambit.Runtime.InteropServices, which no registry reached here
// serves: only the members BrivaTra calls. The size comes from Windows Forms.
using System.Drawing;
using System.Windows.Forms;

namespace Gambit.Runtime.InteropServices
{
    public class ShellIconCache
    {
        public enum IconSize
        {
            Small
        }

        public ShellIconCache(IconSize size)
        {
        }

        /// <summary>
        /// The system's small icon size.
        /// </summary>
        public Size Imagesize
        {
            get { return SystemInformation.SmallIconSize; }
        }
    }
}
