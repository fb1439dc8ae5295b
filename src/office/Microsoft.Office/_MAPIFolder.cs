/*
 * An embedded COM interface for an Outlook folder. It exposes the folder's name, path, default
 * item kind, subfolders, contents and user-defined properties. EntryID and StoreID together
 * identify the folder within its store.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("00063006-0000-0000-C000-000000000046"), TypeIdentifier, ComImport]
    public interface MAPIFolder
    {
        [DispId(0x3106)]
        OlItemType DefaultItemType { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x3106)] get; }
        [DispId(0xf01e)]
        string EntryID { [MethodImpl(MethodImplOptions.InternalCall), DispId(0xf01e)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// The child folders of this folder; walk these to go down the folder tree.
        /// </summary>
        [DispId(0x2103)]
        Folders Folders { [DispId(0x2103), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// The items held directly in this folder, not counting its subfolders.
        /// </summary>
        [DispId(0x3100)]
        Items Items { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x3100)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x3001)]
        string Name { [DispId(0x3001), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x3001)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x3108)]
        string StoreID { [DispId(0x3108), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0xfa78)]
        string FolderPath { [MethodImpl(MethodImplOptions.InternalCall), DispId(0xfa78)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// The custom property definitions attached to the folder.
        /// </summary>
        [DispId(0xf816)]
        UserDefinedProperties UserDefinedProperties { [MethodImpl(MethodImplOptions.InternalCall), DispId(0xf816)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
