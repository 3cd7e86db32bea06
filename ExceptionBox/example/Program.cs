/*
 * Provokes a missing-file error and wraps it as the inner exception of a new
 * InvalidOperationException, then shows the outer exception in a modal Window with the Stop icon,
 * a title and a short message.
 */
using System;
using System.IO;
using ExceptionBox;

namespace ExceptionBoxExample
{
    /// <summary>
    /// Catches an exception that has an inner exception and shows it in Window.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            try
            {
                try
                {
                    File.ReadAllText("settings-that-do-not-exist.txt");
                }
                catch (Exception inner)
                {
                    throw new InvalidOperationException("The settings could not be loaded.", inner);
                }
            }
            catch (Exception ex)
            {
                // ShowDialog does not dispose the form when it closes, so the using block does.
                using (Window window = new Window("Example Error", ExceptionIcons.Stop, "Loading the settings failed.", ex))
                {
                    window.ShowDialog();
                }
            }
        }
    }
}
