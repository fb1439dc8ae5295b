// Part of the stand-in for Outlook/Office/VSTO (not the real product): the COM errors that the in-memory Outlook throws.

namespace OfficeStandIn
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;

    /// <summary>Errors as Outlook reports them: COMException with Outlook's HRESULTs.</summary>
    internal static class OutlookErrors
    {
        internal const int NotFound = unchecked((int)0x8004010F);
        internal const int Failed = unchecked((int)0x80004005);
        internal const int BadCondition = unchecked((int)0x80020009);

        internal static COMException ItemNotFound()
        {
            return new COMException("The operation failed. An object could not be found.", NotFound);
        }

        internal static COMException Error(string message)
        {
            return new COMException(message, Failed);
        }

        internal static COMException Condition(string message)
        {
            return new COMException(message, BadCondition);
        }

        /// <summary>True when an optional argument was not given (Missing.Value, Type.Missing or null).</summary>
        internal static bool IsMissing(object value)
        {
            return value == null || value is Missing;
        }
    }
}
