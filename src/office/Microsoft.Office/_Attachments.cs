/*
 * An embedded COM view of an item's attachment collection. It can be enumerated, Count gives its
 * size, and Item is declared as its default member.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Collections;

    [ComImport, DefaultMember("Item"), Guid("0006303C-0000-0000-C000-000000000046"), TypeIdentifier]
    public interface Attachments : IEnumerable
    {
        [DispId(80)]
        int Count { [DispId(80), MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// Source is required. Type, Position and DisplayName are optional COM arguments, and all
        /// four are marshalled as VARIANTs.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x65), MethodImpl(MethodImplOptions.InternalCall)]
        Attachment Add([In, MarshalAs(UnmanagedType.Struct)] object Source, [MarshalAs(UnmanagedType.Struct), Optional, In] object Type, [MarshalAs(UnmanagedType.Struct), Optional, In] object Position, [MarshalAs(UnmanagedType.Struct), Optional, In] object DisplayName);
    }
}
