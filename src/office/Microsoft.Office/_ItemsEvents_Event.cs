/*
 * The handler shape for ItemAdd, which receives the newly added item as IDispatch.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System.Runtime.InteropServices;

    public delegate void ItemsEvents_ItemAddEventHandler([In, MarshalAs(UnmanagedType.IDispatch)] object Item);
}
