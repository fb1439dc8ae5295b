/*
 * Office calls GetCustomUI with a ribbon ID, and the add-in returns the ribbon XML for that ribbon
 * as a BSTR string.
 */
namespace Microsoft.Office.Core
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("000C0396-0000-0000-C000-000000000046"), TypeIdentifier, ComImport]
    public interface IRibbonExtensibility
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCustomUI([In, MarshalAs(UnmanagedType.BStr)] string RibbonID);
    }
}
