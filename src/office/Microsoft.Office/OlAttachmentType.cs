/*
 * The attachment kinds reported by Attachment.Type, using Outlook's own numbers, which skip 2 and
 * 3.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System;
    using System.Runtime.InteropServices;

    [TypeLibType(4160), Guid("00062FFF-0000-0000-C000-000000000046")]
    public enum OlAttachmentType
    {
        olByValue = 1,
        olByReference = 4,
        olEmbeddeditem = 5,
        olOLE = 6,
    }
}
