/*
 * Lets the user pick a picture file: Program configures a PictureBrowser with a start folder and
 * an extension filter, and PictureBrowser.ShowDialog builds a MainWindow, scans that folder and
 * shows the window modally. MainWindow groups matching files by the lowercased first character of
 * their names. The user picks a group with a combo box or a track bar, and that group's files are
 * drawn as thumbnails in a list view. Clicking a thumbnail writes its full path to the static
 * GlobalHelper.SelectedFile and closes the window, and PictureBrowser.FileName reads that same
 * field afterwards. Filter must be set before Browse runs, because Browse reads the extension list
 * that Filter builds.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Drawing.Imaging;
using System.Drawing;
using Gambit.Runtime.InteropServices;
using NETCFFolderDialog;
using System.Collections;
using System.ComponentModel;

namespace BrivaTra
{
    namespace Properties
    {
        /// <summary>
        /// Creates the ResourceManager on first read of ResourceManager and returns the cached
        /// instance on every later read.
        /// </summary>
        internal class Resources
        {
            static System.Resources.ResourceManager resMgr; 
            /// <summary>
            /// Only stored and returned by Culture; it stays null until something assigns it.
            /// </summary>
            static System.Globalization.CultureInfo resCulture;

            internal Resources()
            {
            }

            /// <summary>
            /// Returns the cached ResourceManager instance used by this class.
            /// </summary>
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            public static global::System.Resources.ResourceManager ResourceManager
            {
                get
                {
                    if ((resMgr == null))
                    {
                        resMgr = new global::System.Resources.ResourceManager("BrivaTra.Properties.Resources", typeof(Resources).Assembly);
                    }
                    return resMgr;
                }
            }

            /// <summary>
            /// Overrides the current thread's CurrentUICulture property for all
            /// resource lookups using this strongly typed resource class.
            /// </summary>
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            public static global::System.Globalization.CultureInfo Culture
            {
                get
                {
                    return resCulture;
                }
                set
                {
                    resCulture = value;
                }
            }
        }
    }

    class GlobalHelper
    {
        public GlobalHelper() {}
        /// <summary>
        /// This static field is the only way the chosen path travels from MainWindow back to
        /// PictureBrowser.FileName, and every instance shares it. InitializeControls and the Close
        /// menu reset it to empty, so it stays empty when nothing is picked.
        /// </summary>
        public static string SelectedFile = string.Empty;
    }

    public class PictureBrowser
    {
        string _filter = string.Empty;
        string _title = string.Empty;
        string _default_path = string.Empty;

        #region Constructors
        public PictureBrowser() { }
        #endregion

        #region Getter/Setter Properties
        public string FileName
        {
            get
            {
                return GlobalHelper.SelectedFile;
            }
        }

        /// <summary>
        /// An empty string becomes the root "\". A null value is not equal to string.Empty, so it
        /// is stored unchanged.
        /// </summary>
        public string InitialDirectory
        {
            set 
            {
                if (value != string.Empty)
                    _default_path = value;
                else
                    _default_path = @"\";
            }
        }

        public string Filter
        {
            set { _filter = value; }
        }

        public string Title
        {
            set { _title = value; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Filter is assigned before Browse because Browse matches files against the list that
        /// Filter builds. The folder is scanned before the form appears. The window is disposed
        /// when the using block ends, and the result survives only in GlobalHelper.SelectedFile.
        /// </summary>
        public void ShowDialog()
        {
            using (MainWindow display = new MainWindow())
            {
                display.DefaultPath = _default_path;
                display.Filter = _filter;
                display.Browse(_default_path);
                display.Title = _title;
                display.ShowDialog();
            }
        }
        #endregion
    }

    internal class MainWindow : Form
    {
        #region Fields

        #region Controls
        private Panel panel1;
        private Button btnBrowse;
        private TextBox txPath;
        private ListView lvList;
        private ImageList imageList1;
        private ProgressBar pBar;
        private MainMenu mainMenu1;
        private MenuItem menuClose;
        private Panel panel2;
        private TrackBar tracker;
        private ComboBox ddLetters;
        private IContainer components = null;
        #endregion

        #region Private Fields
        /// <summary>
        /// Holds the pieces of Filter split on ';', which Browse compares with the lowercased
        /// extension including its dot. For example, "Cat.JPG" gives ".jpg", which matches ".jpg"
        /// but not "JPG" or ".JPG". The list is null until Filter is set.
        /// </summary>
        ArrayList ext_filter;
        string _filter = string.Empty;
        string _title = string.Empty;
        string _default_path = string.Empty;
        FolderDialog fd = new FolderDialog();
        ShellIconCache shellicon = new ShellIconCache(ShellIconCache.IconSize.Small);
        /// <summary>
        /// Maps a file's path to its thumbnail's index in imageList1. It is never cleared, so
        /// browsing a folder again reuses thumbnails that were already rendered.
        /// </summary>
        Dictionary<string, int> imagelist_cache = new Dictionary<string, int>();
        /// <summary>
        /// Maps each prefix character to its files. letters keeps the prefixes in the order they
        /// were found, and both the combo index and the track bar value are used as indexes into
        /// it.
        /// </summary>
        Dictionary<string, List<string>> filedictionary = new Dictionary<string, List<string>>();
        List<string> letters = new List<string>();
        #endregion

        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent must run first, because InitializeControls and
        /// InitializeControlEvents use the controls it creates.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            InitializeControls();
            InitializeControlEvents();
        }
        #endregion

        #region Setter/Getter Properties
        public string DefaultPath
        {
            set { _default_path = value; }
        }

        public string Filter
        {
            set 
            {
                _filter = value;
                ext_filter = new ArrayList(_filter.Split(';')); 
            }
        }

        public string Title
        {
            set 
            {
                _title = value;
                this.Text = _title;
            }
        }
        #endregion

        #region Private Methods

        #region Initialization
        private void InitializeControls()
        {
            GlobalHelper.SelectedFile = string.Empty;
            // Thumbnails are rendered at the shell icon cache's image size rather than the
            // designer's 16x16.
            imageList1.ImageSize = shellicon.Imagesize;
            lvList.LargeImageList = imageList1;
            lvList.View = View.LargeIcon;
            pBar.Visible = false;
        }
        private void InitializeControlEvents()
        {
            btnBrowse.Click += new EventHandler(btnBrowse_Click);
            lvList.SelectedIndexChanged += new EventHandler(lvList_SelectedIndexChanged);
            menuClose.Click += new EventHandler(menuClose_Click);
            tracker.ValueChanged += new EventHandler(tracker_ValueChanged);
            ddLetters.SelectedIndexChanged +=new EventHandler(ddLetters_SelectedIndexChanged);
        }
        #endregion

        #region Event Handlers
        private void ddLetters_SelectedIndexChanged(object sender, EventArgs e)
        {
            ddLetters.Enabled = true;
            // The combo box is disabled when the scan found no groups or nothing is selected.
            if (letters.Count > 0 && ddLetters.SelectedIndex >= 0)
                ShowFiles(filedictionary[letters[ddLetters.SelectedIndex]]);
            else
                ddLetters.Enabled = false;
        }

        private void tracker_ValueChanged(object sender, EventArgs e)
        {
            tracker.Enabled = true;
            // tracker.Value indexes letters directly. Browse sets Maximum to letters.Count - 1, so
            // groups a, b and c give values 0 to 2. Moving the track bar does not change the combo
            // box selection.
            if (letters.Count > 0)
                ShowFiles(filedictionary[letters[tracker.Value]]);
            else
                tracker.Enabled = false;
        }

        private void menuClose_Click(object sender, EventArgs e)
        {
            GlobalHelper.SelectedFile = string.Empty;
            this.Close();
        }

        private void lvList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvList.SelectedIndices.Count > 0)
            {
                // The Tag holds the full path set in ShowFiles. Closing the form ends the modal
                // ShowDialog in PictureBrowser.
                GlobalHelper.SelectedFile = lvList.Items[lvList.SelectedIndices[0]].Tag.ToString();
                this.Close();
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            fd.DefaultFolder = _default_path;
            fd.OpenDialog();
            //Show a folder selection box that defaults to a specified folder.
            if (fd.Folder != string.Empty)
            {
                // An empty Folder is treated as a cancelled dialog. DoEvents lets pending UI
                // messages run before the scan, which blocks the window.
                Application.DoEvents();
                Browse(fd.Folder);
            }
        }
        #endregion

        #region Misc. Methods
        /// <summary>
        /// Rebuilds the groups for one folder, without descending into subfolders. For example,
        /// Apple.png, ant.jpg and Bee.bmp give a:[Apple.png, ant.jpg] and b:[Bee.bmp], listed as
        /// "Show A with 2 images" and "Show B with 1 images". Exceptions from Directory.GetFiles
        /// are not caught here.
        /// </summary>
        public void Browse(string path)
        {
            filedictionary.Clear();
            letters.Clear();
            DefaultPath = path;
            txPath.Text = PathShortener(path);
            txPath.SelectionStart = txPath.Text.Length;
            // This placeholder replaces the path while the scan runs, and the shortened path is
            // written back once the combo box is filled.
            txPath.Text = "Scanning ...";
            foreach (string file in Directory.GetFiles(path))
            {
                FileInfo fi = new FileInfo(file);
                if (ext_filter.Contains(fi.Extension.ToLower()))
                {
                    string prefix = fi.Name[0].ToString().ToLower();
                    if (!filedictionary.ContainsKey(prefix))
                    {
                        filedictionary.Add(prefix, 
                            new List<string>(new string[] { file }));
                        letters.Add(prefix);
                    }
                    else
                    {
                        filedictionary[prefix].Add(file);
                    }
                }
            }

            //populate ddLetters
            ddLetters.Items.Clear();
            foreach (string prefix in filedictionary.Keys)
            {
                System.Diagnostics.Debug.WriteLine("Letter "+prefix.ToUpper());
                List<string> files = filedictionary[prefix];
                string txt = "Show " + prefix.ToUpper() 
                    + " with " + files.Count + " images";
                ddLetters.Items.Add(txt);
                foreach (string file in files)
                    System.Diagnostics.Debug.WriteLine("--->"+ Path.GetFileName(file));
            }

            txPath.Text = PathShortener(path);
            if (letters.Count > 0)
            {
                // Setting SelectedIndex raises ddLetters_SelectedIndexChanged, which shows the
                // first group.
                ddLetters.SelectedIndex = 0;
                tracker.Maximum = letters.Count - 1;
                tracker.Value = 0;
                tracker.Enabled = true;
            }
            else
            {
                tracker.Enabled = false;
                // An empty result clears the list, so thumbnails from the previous folder are not
                // left on screen.
                lvList.Items.Clear();
            }
        }

        /// <summary>
        /// Fills the list view with one item per file, reusing cached thumbnails or rendering new
        /// ones, and advances the progress bar once per file. A file that fails to load keeps image
        /// index 0, so it shows whatever image is first in imageList1. The errors are counted, but
        /// only the last message is reported.
        /// </summary>
        private void ShowFiles(List<string> files)
        {
            lvList.Items.Clear();
            lvList.SuspendLayout();
            pBar.Visible = true;
            pBar.Maximum = files.Count;
            pBar.Value = 0;
            int error_count = 0;
            string error_msg = string.Empty;
            foreach (string file in files)
            {
                FileInfo fi = new FileInfo(file);
                ListViewItem lvi = new ListViewItem();
                lvi.Text = fi.Name;
                lvi.Tag = fi.FullName;
                int index = 0;
                if (imagelist_cache.ContainsKey(file))
                    index = imagelist_cache[file];
                else
                {
                    try
                    {
                        using (Image img = new Bitmap(fi.FullName))
                        {
                            // The whole source image is stretched into the thumbnail rectangle
                            // without keeping its aspect ratio.
                            Bitmap bmp = new Bitmap(imageList1.ImageSize.Width, imageList1.ImageSize.Height, PixelFormat.Format24bppRgb);
                            {
                                using (Graphics g = Graphics.FromImage(bmp))
                                {
                                    g.DrawImage(img, new Rectangle(0, 0, bmp.Width, bmp.Height), new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
                                    // ImageList may read bmp again when it creates its handle,
                                    // so bmp is not disposed.
                                    imageList1.Images.Add(bmp);
                                }
                            }
                        }

                        // The new thumbnail is the last image added, so its index is Count - 1.
                        imagelist_cache.Add(file, imageList1.Images.Count - 1);
                        index = imageList1.Images.Count - 1;
                    }
                    catch (Exception ex)
                    {
                        error_msg = ex.Message;
                        error_count++;
                    }
                }
                lvi.ImageIndex = index;
                lvList.Items.Add(lvi);
                pBar.Value += 1;
            }
            pBar.Visible = false;
            if (error_count > 0)
            {
                MessageBox.Show("Failed to load " + error_count.ToString() 
                    + " image(s).\r\n\r\n" 
                    + "Message: "+ error_msg, "FAIL", 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Asterisk, 
                    MessageBoxDefaultButton.Button1);
            }
            lvList.ResumeLayout();
        }

        /// <summary>
        /// Keeps the root, the first two folders and the last two segments, and joins them with
        /// "...". For example, C:\a\b\c\d\e\f becomes C:\a\b\...\e\f. A path with fewer segments,
        /// such as C:\a\b\c, does not match and is returned unchanged.
        /// </summary>
        private string PathShortener(string path)
        {
            // Shortens Drive addresses ... Includes UNC
            const string driveShortPattern = @"^(\w+:|\\)(\\[^\\]+\\[^\\]+\\).*(\\[^\\]+\\[^\\]+)$";
            const string driveShortReplace = @"$1$2...$3";

            if (Regex.IsMatch(path, driveShortPattern))
                return Regex.Replace(path, driveShortPattern, driveShortReplace);
            else
                return path;
        }
        #endregion

        #endregion

        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// pBar and txPath share the same location and size, so the progress bar covers the path
        /// box while ShowFiles runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.pBar = new ProgressBar();
            this.btnBrowse = new Button();
            this.txPath = new TextBox();
            this.lvList = new ListView();
            this.imageList1 = new ImageList();
            this.mainMenu1 = new MainMenu();
            this.menuClose = new MenuItem();
            this.panel2 = new Panel();
            this.ddLetters = new ComboBox();
            this.tracker = new TrackBar();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pBar);
            this.panel1.Controls.Add(this.btnBrowse);
            this.panel1.Controls.Add(this.txPath);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(240, 27);
            // 
            // pBar
            // 
            this.pBar.Location = new Point(3, 3);
            this.pBar.Name = "pBar";
            this.pBar.Size = new Size(199, 21);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new Point(208, 3);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(29, 21);
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.Text = "...";
            // 
            // txPath
            // 
            this.txPath.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.txPath.Location = new Point(3, 3);
            this.txPath.Name = "txPath";
            this.txPath.ReadOnly = true;
            this.txPath.Size = new Size(199, 21);
            this.txPath.TabIndex = 0;
            // 
            // lvList
            // 
            this.lvList.Activation = ItemActivation.OneClick;
            this.lvList.Dock = DockStyle.Fill;
            this.lvList.Location = new Point(0, 27);
            this.lvList.Name = "lvList";
            this.lvList.Size = new Size(240, 210);
            this.lvList.TabIndex = 1;
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = new Size(16, 16);
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuClose);
            // 
            // menuClose
            // 
            this.menuClose.Text = "Close";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.ddLetters);
            this.panel2.Controls.Add(this.tracker);
            this.panel2.Dock = DockStyle.Bottom;
            this.panel2.Location = new Point(0, 237);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(240, 31);
            // 
            // ddLetters
            // 
            this.ddLetters.Dock = DockStyle.Top;
            this.ddLetters.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.ddLetters.Location = new Point(0, 0);
            this.ddLetters.Name = "ddLetters";
            this.ddLetters.Size = new Size(240, 30);
            this.ddLetters.TabIndex = 2;
            // 
            // tracker
            // 
            this.tracker.Dock = DockStyle.Bottom;
            this.tracker.LargeChange = 1;
            this.tracker.Location = new Point(0, 1);
            this.tracker.Maximum = 26;
            this.tracker.Name = "tracker";
            this.tracker.Size = new Size(240, 30);
            this.tracker.TabIndex = 1;
            this.tracker.TickStyle = TickStyle.TopLeft;
            // 
            // MainWindow
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(240, 268);
            this.Controls.Add(this.lvList);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "MainWindow";
            this.Text = "Title";
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }

    internal static class Program
    {
        /// <summary>
        /// Opens the picker on the user's Personal folder with lowercase, dotted extensions. It
        /// then shows the chosen path, which is empty if the window was closed without picking a
        /// file.
        /// </summary>
        [MTAThread]
        private static void Main()
        {
            PictureBrowser display = new PictureBrowser();
            display.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            display.Filter = ".png;.jpg;.bmp";
            display.ShowDialog();
            MessageBox.Show(display.FileName);
        }
    }
}
