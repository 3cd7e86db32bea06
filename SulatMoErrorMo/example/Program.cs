using System;
using SulatMoErrorMo;

namespace SulatMoErrorMoExample
{
    /// <summary>
    /// Logs an event, a caught exception and a divider, then prints the file written.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            Log log = new Log();
            log.LogEvent("Example started", false);
            try
            {
                int.Parse("not a number");
            }
            catch (Exception ex)
            {
                log.LogException(ex, "Parsing the example input");
            }
            log.LogDivider();
            Console.WriteLine(log.LogPathfile);
        }
    }
}
