/*
 * Builds ExceptionBox Window forms directly and checks the title, icon and short message. It also
 * checks the technical text derived from an exception and its inner exception, plus the Copy and
 * Close menu commands. Only CloseClosesTheDialog shows the form, through Modal.Run; the others
 * read controls of a form that was never shown.
 */
using System;
using System.Windows.Forms;
using ExceptionBox;
using Xunit;

namespace Tests
{
    public class WindowTests
    {
        /// <summary>
        /// Throwing and catching gives the exception a non-null StackTrace, which the details text
        /// is checked against.
        /// </summary>
        static Exception Thrown(Exception ex)
        {
            try
            {
                throw ex;
            }
            catch (Exception caught)
            {
                return caught;
            }
        }

        [Fact]
        public void ShowsTitleIconMessageAndTechnicalInformation()
        {
            Exception inner = Thrown(new ArgumentException("inner message"));
            Exception outer = Thrown(new InvalidOperationException("outer message", inner));

            using (Window window = new Window("The Title", ExceptionIcons.Stop, "Short message", outer))
            {
                Assert.Equal("The Title", window.Text);
                Assert.NotNull(Modal.Find<PictureBox>(window, "ctlExceptionIcon").Image);
                Assert.Equal("Short message", Modal.Find<Label>(window, "lblMessage").Text);
                string details = Modal.Find<TextBox>(window, "ctlTechnicalInformation").Text;
                int at = 0;
                foreach (string part in new string[] { "outer message", "Additional Information:", "Short message", outer.StackTrace, "inner message", inner.StackTrace })
                {
                    // Each search starts where the previous part was found, so the parts must
                    // appear in this order.
                    at = details.IndexOf(part, at, StringComparison.Ordinal);
                    Assert.True(at >= 0, part);
                }
            }
        }

        [Fact]
        public void EachIconHasAnImage()
        {
            foreach (ExceptionIcons icon in Enum.GetValues(typeof(ExceptionIcons)))
            {
                using (Window window = new Window("", icon, "", new Exception()))
                    Assert.NotNull(Modal.Find<PictureBox>(window, "ctlExceptionIcon").Image);
            }
        }

        [Fact]
        public void WithoutInnerExceptionSaysNothing()
        {
            using (Window window = new Window("", ExceptionIcons.Check, "", new Exception("alone")))
            {
                string details = Modal.Find<TextBox>(window, "ctlTechnicalInformation").Text;
                // Counts occurrences of Nothing, since splitting on it yields one more piece than
                // there are matches; two are expected with no inner exception.
                Assert.Equal(2, details.Split(new string[] { "Nothing" }, StringSplitOptions.None).Length - 1);
            }
        }

        [Fact]
        public void CopyPutsTechnicalInformationOnClipboard()
        {
            using (Window window = new Window("", ExceptionIcons.Question, "copied", Thrown(new Exception("to copy"))))
            {
                // The first item of the first menu copies the technical text.
                window.Menu.MenuItems[0].MenuItems[0].PerformClick();
                Assert.Equal(Modal.Find<TextBox>(window, "ctlTechnicalInformation").Text, Clipboard.GetText());
            }
        }

        [Fact]
        public void CloseClosesTheDialog()
        {
            Window window = new Window("", ExceptionIcons.Information, "", new Exception());
            // The handler clicks the second top-level menu item once the dialog is open, which
            // should end ShowDialog and hide the form.
            Modal.Run(delegate { window.ShowDialog(); }, delegate { window.Menu.MenuItems[1].PerformClick(); });
            Assert.False(window.Visible);
            window.Dispose();
        }
    }
}
