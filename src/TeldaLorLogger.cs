/*
 * Appends one line per error to a log file under the user's roaming application data, creating the
 * folder first; every instance shares the static path and locks on it, so concurrent writers don't
 * interleave.
 */
using System;
using System.IO;

namespace TeldaLor
{
    /// <summary>
    /// Appends errors to TeldaLor\TeldaLor.log in the user's application data folder.
    /// </summary>
    public class TeldaLorLogger
    {
        private static readonly string LogFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TeldaLor", "TeldaLor.log");

        public void LogError(string source, string message, object[] details)
        {
            lock (LogFile)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(LogFile));
                // LogError("Dial", "failed", new object[] { 42 }) appends "<sortable time> Dial:
                // failed 42"; string.Join throws when details is null.
                File.AppendAllText(LogFile, DateTime.Now.ToString("s") + " " + source + ": " + message + " " +
                    string.Join(" ", details) + Environment.NewLine);
            }
        }
    }
}
