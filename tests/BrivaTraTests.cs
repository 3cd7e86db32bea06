/*
 * Drives the picture browser end to end. Each test fills a fresh temporary folder, opens
 * PictureBrowser through Modal.Run, and reads or operates the main window's controls by name
 * before closing it. Browse answers the folder dialog with OK and records every other box as
 * caption and text, so tests can assert which messages appeared. The expected results cover
 * grouping by first letter, the extension filter, the combo box and track bar choosing a group,
 * path shortening, the returned file name and the message for pictures that cannot be decoded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using BrivaTra;
using Xunit;

namespace Tests
{
    public class BrivaTraTests
    {
        /// <summary>
        /// Under the filter set in Browse, notes.txt and cherry.gif drop out, leaving files under
        /// the letters A, B and D.
        /// </summary>
        static readonly string[] Mixed = { "apple.png", "Apricot.PNG", "Avocado.jpg", "berry.bmp", "cherry.gif", "date.bmp", "notes.txt" };
        /// <summary>
        /// Lines in the form Shown builds; names are sorted ordinally, so uppercase Apricot and
        /// Avocado come before apple.
        /// </summary>
        static readonly string[] Groups = { "A: Apricot.PNG Avocado.jpg apple.png", "B: berry.bmp", "D: date.bmp" };

        /// <summary>
        /// A new folder holding a small PNG under each name, or text where the name has "bad".
        /// </summary>
        static string Folder(params string[] names)
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            foreach (string name in names)
            {
                // A name containing bad gets plain text, so its picture cannot be decoded.
                if (name.Contains("bad"))
                    File.WriteAllText(Path.Combine(folder, name), "not a picture");
                else
                    using (Bitmap bmp = new Bitmap(4, 4))
                        bmp.Save(Path.Combine(folder, name), ImageFormat.Png);
            }
            return folder;
        }

        /// <summary>
        /// Opens a PictureBrowser on folder as Program does; drive gets the browser window, the
        /// folder dialog gets OK, and each message box is closed and its caption and text kept.
        /// </summary>
        static string Browse(string folder, Action<Form> drive, List<string> boxes)
        {
            PictureBrowser browser = new PictureBrowser();
            browser.InitialDirectory = folder;
            browser.Filter = ".png;.jpg;.bmp";
            Modal.Run(browser.ShowDialog, delegate (Form form)
            {
                if (form is MainWindow)
                    drive(form);
                else if (form.Text == "Browse For Folder")
                    Modal.Click(form, "OK");
                else
                {
                    // Recorded as caption, colon, then text, which is the shape the fail-message
                    // test compares against.
                    boxes.Add(form.Text + ": " + Modal.MessageText(form));
                    form.Close();
                }
            });
            // Read after ShowDialog returns, so it holds whatever the browser set while its window
            // was open.
            return browser.FileName;
        }

        /// <summary>
        /// The letter of the combo box's entry at index (its selected one by default) and the names
        /// the list shows, sorted.
        /// </summary>
        static string Shown(Form window, int index = -1)
        {
            ComboBox letters = Modal.Find<ComboBox>(window, "ddLetters");
            List<string> names = new List<string>();
            foreach (ListViewItem item in Modal.Find<ListView>(window, "lvList").Items)
                names.Add(item.Text);
            names.Sort(StringComparer.Ordinal);
            // Entries read like Show A with 3 images, so the one character at index 5 is the
            // letter; with index -1 the selected entry is used instead.
            return letters.Items[index < 0 ? letters.SelectedIndex : index].ToString().Substring(5, 1) + ": " + string.Join(" ", names);
        }

        static void Close(Form window)
        {
            // The first top-level menu item closes the main window without picking a file.
            window.Menu.MenuItems[0].PerformClick();
        }

        [Fact]
        public void ProgramOpensPersonalFolderAndShowsFileName()
        {
            string path = null;
            List<string> boxes = new List<string>();
            // Invokes the browser assembly's entry point, so the test goes through the same
            // start-up as a real launch.
            Modal.Run(delegate { typeof(PictureBrowser).Assembly.EntryPoint.Invoke(null, null); }, delegate (Form form)
            {
                if (form is MainWindow)
                {
                    path = Modal.Find<TextBox>(form, "txPath").Text;
                    Close(form);
                }
                else
                {
                    boxes.Add(Modal.MessageText(form));
                    form.Close();
                }
            });
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal), path);
            // The last message box carries the returned file name, which is empty because the
            // window was closed without a choice.
            Assert.Equal("", boxes[boxes.Count - 1]);
        }

        [Fact]
        public void GroupsListedFilesByFirstLetter()
        {
            List<string> boxes = new List<string>();
            List<string> items = new List<string>();
            string shown = null;
            TrackBar tracker = null;
            Size thumbnail = Size.Empty;
            Browse(Folder(Mixed), delegate (Form form)
            {
                foreach (object item in Modal.Find<ComboBox>(form, "ddLetters").Items)
                    items.Add(item.ToString());
                shown = Shown(form);
                tracker = Modal.Find<TrackBar>(form, "tracker");
                // Thumbnails are expected at the system small icon size.
                thumbnail = Modal.Find<ListView>(form, "lvList").LargeImageList.Images[0].Size;
                Close(form);
            }, boxes);

            Assert.Empty(boxes);
            items.Sort(StringComparer.Ordinal);
            Assert.Equal(new string[] { "Show A with 3 images", "Show B with 1 images", "Show D with 1 images" }, items);
            Assert.Contains(shown, Groups);
            // The track bar spans the three combo entries, indices 0 to 2; the next test steps it
            // to index 1.
            Assert.Equal(2, tracker.Maximum);
            Assert.True(tracker.Enabled);
            Assert.Equal(SystemInformation.SmallIconSize, thumbnail);
        }

        [Fact]
        public void ComboBoxAndTrackBarListTheirGroup()
        {
            List<string> shown = new List<string>();
            Browse(Folder(Mixed), delegate (Form form)
            {
                ComboBox letters = Modal.Find<ComboBox>(form, "ddLetters");
                letters.SelectedIndex = 2;
                shown.Add(Shown(form, 2));
                // Moving the track bar to 1 is expected to show the group of combo entry 1, a
                // different group than entry 2.
                Modal.Find<TrackBar>(form, "tracker").Value = 1;
                shown.Add(Shown(form, 1));
                // Browse clears the combo box; where that raises SelectedIndexChanged, the index is -1.
                letters.SelectedIndex = -1;
                Close(form);
            }, new List<string>());

            Assert.Contains(shown[0], Groups);
            Assert.Contains(shown[1], Groups);
            Assert.NotEqual(shown[0], shown[1]);
        }

        [Fact]
        public void BrowseButtonScansTheChosenFolder()
        {
            string chosen = Folder("zebra.png", "notes.txt");
            string path = null;
            string shown = null;
            Browse(Folder(Mixed), delegate (Form form)
            {
                ((MainWindow)form).DefaultPath = chosen;
                // The ... button opens a folder dialog. Browse confirms that dialog with OK, and
                // the window is then expected to rescan the folder set as DefaultPath.
                Modal.Click(form, "...");
                path = Modal.Find<TextBox>(form, "txPath").Text;
                shown = Shown(form);
                Close(form);
            }, new List<string>());

            Assert.Equal(chosen, path);
            // Only zebra.png passes the filter, so the sole group is Z.
            Assert.Equal("Z: zebra.png", shown);
        }

        [Fact]
        public void LongPathIsShortened()
        {
            string deep = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "one", "two", "three");
            Directory.CreateDirectory(deep);
            // Builds a double-backslash path from the temp path. For /tmp/ID/one/two/three, the
            // first two parts are tmp and ID. The window should show \\tmp\ID\...\two\three,
            // keeping the first two and last two parts.
            string unc = @"\\" + deep.Trim('/').Replace('/', '\\');
            string[] parts = unc.Substring(2).Split('\\');
            string path = null;
            Browse(unc, delegate (Form form)
            {
                path = Modal.Find<TextBox>(form, "txPath").Text;
                Close(form);
            }, new List<string>());

            Assert.Equal(@"\\" + parts[0] + @"\" + parts[1] + @"\...\two\three", path);
        }

        [Fact]
        public void ClickingAFileReturnsItsPathAndCloseReturnsNothing()
        {
            string folder = Folder("only.png");
            Assert.Equal(Path.Combine(folder, "only.png"), Browse(folder, delegate (Form form)
            {
                // Selecting the only item ends the dialog with that file's full path as FileName.
                Modal.Find<ListView>(form, "lvList").Items[0].Selected = true;
            }, new List<string>()));
            Assert.Equal("", Browse(folder, Close, new List<string>()));
        }

        [Fact]
        public void UndecodablePicturesAreListedWithOneFailMessage()
        {
            string folder = Folder("a-good.png", "a-bad.png", "a-bad.jpg");
            string shown = null;
            List<string> boxes = new List<string>();
            Browse(folder, delegate (Form form)
            {
                shown = Shown(form);
                Close(form);
            }, boxes);

            // The expected message text comes from the same decoding failure that Bitmap raises
            // for the text file.
            string message = Assert.Throws<ArgumentException>(delegate { new Bitmap(Path.Combine(folder, "a-bad.png")); }).Message;
            Assert.Equal("A: a-bad.jpg a-bad.png a-good.png", shown);
            // Both undecodable files stay listed, but they produce a single FAIL box that counts 2
            // failures and gives one exception message.
            Assert.Equal(new string[] { "FAIL: Failed to load 2 image(s).\r\n\r\nMessage: " + message }, boxes);
        }
    }
}
