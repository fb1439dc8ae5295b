/*
 * An embedded COM interface for an Outlook address entry, declaring only the members this code
 * binds to. Each member keeps Outlook's dispatch ID, strings travel as BSTR, and returned objects
 * come back as interface pointers.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("0006304B-0000-0000-C000-000000000046"), TypeIdentifier, ComImport]
    public interface AddressEntry
    {
        [DispId(0x3003)]
        string Address { [DispId(0x3003), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x3003), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(0x3900)]
        OlDisplayType DisplayType { [DispId(0x3900), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0xf01e)]
        string ID { [DispId(0xf01e), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x3001)]
        string Name { [DispId(0x3001), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x3001), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(0x3002)]
        string Type { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x3002)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x3002)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// Returns the Outlook contact behind this entry as a ContactItem.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xfaf0)]
        ContactItem GetContact();
        /// <summary>
        /// Returns the Exchange user object for this entry.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0xfaf1), MethodImpl(MethodImplOptions.InternalCall)]
        ExchangeUser GetExchangeUser();
        /// <summary>
        /// Tells where the entry comes from, using OlAddressEntryUserType values; for example, 30
        /// means a plain SMTP address.
        /// </summary>
        [DispId(0xfaf2)]
        OlAddressEntryUserType AddressEntryUserType { [MethodImpl(MethodImplOptions.InternalCall), DispId(0xfaf2)] get; }
        /// <summary>
        /// Returns the entry viewed as an Exchange distribution list.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0xfaef), MethodImpl(MethodImplOptions.InternalCall)]
        ExchangeDistributionList GetExchangeDistributionList();
        /// <summary>
        /// Gives access to MAPI properties of the entry that have no member of their own here.
        /// </summary>
        [DispId(0xfafd)]
        PropertyAccessor PropertyAccessor { [MethodImpl(MethodImplOptions.InternalCall), DispId(0xfafd)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
