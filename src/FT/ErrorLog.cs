/*
 * Appends timestamped, pipe-separated error lines to one log file under the web application's
 * App_Data folder.
 */
using System;
using System.IO;
using System.Web.Hosting;

namespace FT
{
    public static class ErrorLog
    {
        private static readonly object objLock = new object();

        // App_Data is not served to browsers
        public static void WriteLog(string strFile, string strMethod, string strMessage)
        {
            // Uses the server's local time; each entry ends with a newline so it fills one line.
            string strLine = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " | " + strFile + " | " + strMethod + " | " + strMessage + Environment.NewLine;
            // Stops concurrent requests from interleaving or colliding on the same file write.
            lock (objLock)
            {
                File.AppendAllText(HostingEnvironment.MapPath("~/App_Data/ErrorLog.log"), strLine);
            }
        }
    }
}
