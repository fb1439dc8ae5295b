/*
 * The handler shape for BeforeItemMove: it receives the item and the target folder, and setting
 * Cancel to true stops the move.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System.Runtime.InteropServices;

    public delegate void MAPIFolderEvents_12_BeforeItemMoveEventHandler([In, MarshalAs(UnmanagedType.IDispatch)] object Item, [MarshalAs(UnmanagedType.Interface), In] MAPIFolder MoveTo, [In, Out] ref bool Cancel);
}
