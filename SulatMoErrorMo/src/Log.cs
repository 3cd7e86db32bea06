/*
 * Writes timestamped text entries to a log file placed in a folder tree built from the current
 * year, month, day and hour. Each constructor fixes the file path once and creates any missing
 * folders. Every write then opens that file in append mode, writes, and closes it again. The _sw
 * field is shared by the write methods: it stays null until LogEvent or LogException has run, and
 * LogDivider checks it for that.
 */
using System;
using System.IO;



namespace SulatMoErrorMo
{
    public class Log
    {
        
        /// <summary>
        /// Holds the last writer used; it is disposed after each write, but being non-null tells
        /// LogDivider that a write has already happened.
        /// </summary>
        StreamWriter _sw = null;
        public Log()
        {

            
            _path = CreateDirectories() + "eventLog.txt";
        }

        string _path = "";
        public Log(string filename)
        {
            // Keeps only the bare name with a .txt extension, so "logs\\run.log" becomes "run.txt"
            // inside the dated folder.
            filename = Path.GetFileNameWithoutExtension(filename) + ".txt";
            _path =  CreateDirectories() + filename;
        }

        public string LogPathfile
        {
            get
            {
                return _path; 
            }
        }

        /// <summary>
        /// The root has no drive letter, so it resolves on the current drive. Returns a path ending
        /// in a backslash, like ...\\Log\\&lt;year&gt;\\&lt;MM&gt;\\&lt;dd&gt;\\&lt;HH&gt;\\. The
        /// time is read once so all levels agree, and the hour is fixed when the object is built,
        /// not per write.
        /// </summary>
        private String CreateDirectories()
        {

            string dirLoc = string.Empty;

            DateTime dtNow = DateTime.Now;

            //CreateDir
            dirLoc = "\\Windows\\GALROVIAAppData\\Log";
            DirectoryInfo di = new DirectoryInfo(dirLoc);
            if (!di.Exists)
            {

                //Create if does not exist
                di.Create();
            }

            dirLoc = dirLoc + "\\" + dtNow.Year.ToString() + "\\";
            di = new DirectoryInfo(dirLoc);
            if (!di.Exists)
            {

                //Create if does not exist
                di.Create();
            }

            // Two-digit formats keep folders sorted, e.g. month 3 gives "03".
            dirLoc = dirLoc + dtNow.ToString("MM") + "\\";
            di = new DirectoryInfo(dirLoc);
            if (!di.Exists)
            {

                //Create if does not exist
                di.Create();
            }

            dirLoc = dirLoc + dtNow.ToString("dd") + "\\";
            di = new DirectoryInfo(dirLoc);
            if (!di.Exists)
            {

                //Create if does not exist
                di.Create();
            }

            dirLoc = dirLoc + dtNow.ToString("HH") + "\\";
            di = new DirectoryInfo(dirLoc);
            if (!di.Exists)
            {

                //Create if does not exist
                di.Create();
            }

            return dirLoc;
        }

        public void LogDivider()
        {
            // Before any LogEvent or LogException call, _sw is null and no divider is written.
            if (_sw != null)
            {
                using (_sw = new StreamWriter(_path, true))
                {
                    _sw.WriteLine("---------------------------------------------------");
                }
            }
        }


        public void LogEvent(string evt, bool autoLogDivider)
        {
           try
           {
               // Append mode keeps existing content; the using block closes the file after each
               // entry.
               using (_sw = new StreamWriter(_path, true))
               {
                   DateTime dt = DateTime.Now;

                   _sw.WriteLine(dt.ToShortDateString() + " " + dt.ToLongTimeString() + ": " + evt);

                   if (autoLogDivider)
                   {
                       _sw.WriteLine("---------------------------------------------------");
                   }
               }	
           }
            catch (Exception ex)
           {
               // Any I/O failure goes back to the caller.
               throw ex;
           }
         

        }

        public void LogException(Exception ex, String add_info)
        {
            try
            {
                using (_sw = new StreamWriter(_path, true))
                {
                    DateTime dt = DateTime.Now;
                    // add_info sits between the message and the stack trace, separated by blank
                    // lines.
                    string exceptionMessage = string.Format("Exception Message: {0}\r\n\r\nAdditional Info:\r\n{1}\r\n\r\nStack Trace: {2}",ex.Message, add_info, ex.StackTrace);

                    _sw.WriteLine(dt.ToShortDateString() + " " + dt.ToLongTimeString() + "\r\n\r\n" + exceptionMessage);
                    _sw.WriteLine("---------------------------------------------------");
                }
            }
            catch (Exception iex)
            {
                throw iex;
            }
        }
    }
}
