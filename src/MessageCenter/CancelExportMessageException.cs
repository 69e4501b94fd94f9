using System;

namespace MessageCenter
{
    /// <summary>
    /// Thrown when the user cancels the export of the current message.
    /// </summary>
    public class CancelExportMessageException : Exception
    {
    }
}
