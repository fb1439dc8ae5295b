// Part of the stand-in for Outlook/Office/VSTO (not the real product): the VSTO runtime's startup marker.

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    using System;

    /// <summary>Marks the class that VSTO starts (ThisAddIn).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class StartupObjectAttribute : Attribute
    {
        public StartupObjectAttribute(int index)
        {
            this.Index = index;
        }

        public int Index { get; private set; }
    }
}
