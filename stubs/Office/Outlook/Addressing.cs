// Part of the stand-in for Outlook/Office/VSTO (not the real product): Outlook's recipient, address and user property interfaces.

namespace Microsoft.Office.Interop.Outlook
{
    using System.Collections;
    using System.Runtime.InteropServices;

    public interface Recipients : IEnumerable
    {
        int Count { get; }

        Recipient this[object Index] { get; }

        Recipient Add(string Name);
    }

    public interface Recipient
    {
        string Address { get; }

        AddressEntry AddressEntry { get; }

        string EntryID { get; }

        string Name { get; }

        PropertyAccessor PropertyAccessor { get; }

        int Type { get; set; }

        void Delete();

        bool Resolve();
    }

    public interface ExchangeUser
    {
    }

    public interface ExchangeDistributionList
    {
    }

    public interface PropertyAccessor
    {
        object GetProperty(string SchemaName);
    }

    public interface UserProperties
    {
        UserProperty this[object Index] { get; }

        UserProperty Add(string Name, OlUserPropertyType Type, [Optional] object AddToFolderFields, [Optional] object DisplayFormat);

        UserProperty Find(string Name, [Optional] object Custom);
    }

    public interface UserProperty
    {
        /// <summary>The value; dynamic as with embedded interop types.</summary>
        dynamic Value { get; set; }

        void Delete();
    }
}
