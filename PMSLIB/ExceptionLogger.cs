using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;

namespace PMSLIB
{
    /// <summary>
    /// Writes exceptions to Trace and appends them to a log file (appSettings "ErrorLogPath",
    /// else PMSLIB_Error.log in the temp folder). Never throws.
    /// </summary>
    public static class ExceptionLogger
    {
        public static void Log(Exception ex)
        {
            Log(ex, null);
        }

        public static void Log(Exception ex, string info)
        {
            try
            {
                string text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")
                    + (string.IsNullOrEmpty(info) ? "" : " [" + info + "]")
                    + Environment.NewLine + (ex == null ? "(no exception)" : ex.ToString())
                    + Environment.NewLine;
                Trace.WriteLine(text);

                string path = ConfigurationManager.AppSettings["ErrorLogPath"];
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Path.GetTempPath(), "PMSLIB_Error.log");
                File.AppendAllText(path, text + Environment.NewLine);
            }
            catch
            {
            }
        }
    }
}
