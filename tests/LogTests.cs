/*
 * Checks the text that Log writes to its files: the default dated path, dated event lines, the
 * exception block, and when dividers are written. Each test writes a unique marker or file name so
 * that leftovers from earlier runs cannot match.
 */
using System;
using System.IO;
using SulatMoErrorMo;
using Xunit;

namespace Tests
{
    public class LogTests
    {
        const string Divider = "---------------------------------------------------";

        static string[] Lines(Log log)
        {
            // Line endings are normalized before splitting. The final newline leaves an empty last
            // element, so the last entry sits at Length - 2, or at Length - 3 when a divider
            // follows.
            return File.ReadAllText(log.LogPathfile).Replace("\r\n", "\n").Split('\n');
        }

        static string Unique()
        {
            return "test-" + Guid.NewGuid().ToString("N");
        }

        [Fact]
        public void LogEventAppendsDatedLineAndDivider()
        {
            Log log = new Log();
            DateTime now = DateTime.Now;
            // The default path nests year, month, day and hour folders taken from the current
            // time.
            Assert.Equal(string.Format(@"\Windows\GALROVIAAppData\Log\{0:yyyy}\{0:MM}\{0:dd}\{0:HH}\eventLog.txt", now), log.LogPathfile);
            string text = Unique();

            log.LogEvent(text, true);

            string[] lines = Lines(log);
            // The event line opens with the short date and a space.
            Assert.Equal(now.ToShortDateString() + " ", lines[lines.Length - 3].Substring(0, now.ToShortDateString().Length + 1));
            Assert.EndsWith(": " + text, lines[lines.Length - 3]);
            Assert.Equal(Divider, lines[lines.Length - 2]);
        }

        [Fact]
        public void NamedLogKeepsFileNameWithTxtAndNoDividerUnlessAsked()
        {
            string name = Unique();
            Log log = new Log("folder/" + name + ".log");
            // Only the file name survives, and its extension becomes .txt.
            Assert.EndsWith(@"\" + name + ".txt", log.LogPathfile);

            log.LogEvent("first", false);
            log.LogEvent("second", false);

            string[] lines = Lines(log);
            // Two entries plus the empty element after the final newline; passing false writes no
            // divider.
            Assert.Equal(3, lines.Length);
            Assert.EndsWith(": first", lines[0]);
            Assert.EndsWith(": second", lines[1]);
        }

        [Fact]
        public void LogExceptionWritesMessageInfoStackTraceAndDivider()
        {
            Log log = new Log(Unique());
            Exception caught;
            try
            {
                throw new InvalidOperationException("it broke");
            }
            catch (Exception ex)
            {
                caught = ex;
            }

            log.LogException(caught, "while testing");

            string text = File.ReadAllText(log.LogPathfile);
            Assert.Contains("\r\n\r\nException Message: it broke\r\n\r\nAdditional Info:\r\nwhile testing\r\n\r\nStack Trace: " + caught.StackTrace, text);
            Assert.EndsWith(Divider + Environment.NewLine, text);
        }

        [Fact]
        public void LogDividerWritesOnlyAfterThisInstanceHasWritten()
        {
            Log log = new Log(Unique());

            log.LogDivider();
            // A divider before this instance has written anything creates no file.
            Assert.False(File.Exists(log.LogPathfile));

            log.LogEvent("entry", false);
            log.LogDivider();
            string[] lines = Lines(log);
            Assert.Equal(new string[] { Divider, "" }, new string[] { lines[1], lines[2] });
        }
    }
}
