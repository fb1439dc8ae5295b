/*
 * An embedded COM interface for one Outlook attachment: a settable display name, a read-only file
 * name and OlAttachmentType kind, and a way to save it to disk.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("00063007-0000-0000-C000-000000000046"), TypeIdentifier, ComImport]
    public interface Attachment
    {
        [DispId(0x3001)]
        string DisplayName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x3001)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x3001), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(0x3704)]
        string FileName { [DispId(0x3704), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x3705)]
        OlAttachmentType Type { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x3705)] get; }
        /// <summary>
        /// Writes the attachment to the full file path given, which is marshalled as a BSTR.
        /// </summary>
        [DispId(0x68), MethodImpl(MethodImplOptions.InternalCall)]
        void SaveAsFile([MarshalAs(UnmanagedType.BStr), In] string Path);
    }
}
