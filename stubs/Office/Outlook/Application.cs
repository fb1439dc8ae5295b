// Part of the stand-in for Outlook/Office/VSTO (not the real product): Outlook's application, session and window interfaces.

namespace Microsoft.Office.Interop.Outlook
{
    using System.Collections;
    using System.Runtime.InteropServices;

    public interface Application
    {
        NameSpace Session { get; }

        string Version { get; }

        Inspectors Inspectors { get; }

        Explorer ActiveExplorer();

        Inspector ActiveInspector();

        object ActiveWindow();

        /// <summary>A new unsaved item; its static type is dynamic as with embedded interop types.</summary>
        dynamic CreateItem(OlItemType ItemType);

        event ApplicationEvents_11_ItemSendEventHandler ItemSend;
    }

    public interface NameSpace
    {
        Categories Categories { get; }

        Recipient CurrentUser { get; }

        OlExchangeConnectionMode ExchangeConnectionMode { get; }

        Folders Folders { get; }

        AddressEntry GetAddressEntryFromID(string ID);

        MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType);

        MAPIFolder GetFolderFromID(string EntryIDFolder, [Optional] object EntryIDStore);

        object GetItemFromID(string EntryIDItem, [Optional] object EntryIDStore);

        MAPIFolder PickFolder();
    }

    public interface Explorer
    {
        MAPIFolder CurrentFolder { get; set; }

        Selection Selection { get; }

        NameSpace Session { get; }
    }

    public interface Inspector
    {
        object CurrentItem { get; }

        void Activate();
    }

    public interface Inspectors
    {
        int Count { get; }

        Inspector this[object Index] { get; }
    }

    public interface Selection : IEnumerable
    {
        int Count { get; }

        object this[object Index] { get; }
    }

    public interface Categories
    {
        Category this[object Index] { get; }

        Category Add(string Name, [Optional] object Color, [Optional] object ShortcutKey);
    }

    public interface Category
    {
    }
}
