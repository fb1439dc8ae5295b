// Part of the stand-in for Outlook/Office/VSTO (not the real product): Outlook's folder and item collection interfaces.

namespace Microsoft.Office.Interop.Outlook
{
    using System.Collections;
    using System.Runtime.InteropServices;

    public interface Folder : MAPIFolder
    {
        event MAPIFolderEvents_12_BeforeItemMoveEventHandler BeforeItemMove;
    }

    public interface Folders : IEnumerable
    {
        int Count { get; }

        MAPIFolder GetFirst();
    }

    public interface Items : IEnumerable
    {
        int Count { get; }

        bool IncludeRecurrences { get; set; }

        /// <summary>A new unsaved item of the folder; its static type is dynamic as with embedded interop types.</summary>
        dynamic Add([Optional] object Type);

        object Find(string Filter);

        Items Restrict(string Filter);

        void Sort(string Property, [Optional] object Descending);

        event ItemsEvents_ItemAddEventHandler ItemAdd;
    }

    public interface UserDefinedProperties
    {
        UserDefinedProperty Find(string Name);

        UserDefinedProperty Add(string Name, OlUserPropertyType Type, [Optional] object DisplayFormat, [Optional] object Formula);
    }

    public interface UserDefinedProperty
    {
    }
}
