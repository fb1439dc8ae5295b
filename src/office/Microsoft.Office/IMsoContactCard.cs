/*
 * An embedded COM interface for an Office contact card. It exposes only Address, a read-only BSTR
 * string at dispatch ID 1.
 */
namespace Microsoft.Office.Core
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("000C03F0-0000-0000-C000-000000000046"), TypeIdentifier, ComImport]            
    public interface IMsoContactCard : _IMsoDispObj
    {
        [DispId(1)]
        string Address { [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }
}
