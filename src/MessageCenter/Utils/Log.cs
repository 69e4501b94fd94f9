using System;
using System.Diagnostics;

namespace MessageCenter.Utils
{
    /// <summary>
    /// Writes one line per entry through Trace, each tagged with the scope it was opened for.
    /// </summary>
    public class Log : IDisposable
    {
        private readonly string _scope;

        public Log(string scope)
        {
            _scope = scope;
        }

        public void Info(string message, Exception ex = null)
        {
            Write("Info", message, ex);
        }

        public void Warning(string message, Exception ex = null)
        {
            Write("Warning", message, ex);
        }

        private void Write(string level, string message, Exception ex)
        {
            Trace.WriteLine(_scope + " [" + level + "] " + message + (ex == null ? "" : ": " + ex.Message));
        }

        public void Dispose()
        {
        }
    }
}
