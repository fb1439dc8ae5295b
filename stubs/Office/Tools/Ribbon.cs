// Part of the stand-in for Outlook/Office/VSTO (not the real product): VSTO's ribbon designer types (Microsoft.Office.Tools.Ribbon).

namespace Microsoft.Office.Tools.Ribbon
{
    using System;
    using System.Reflection;

    /// <summary>Creates designer ribbons; the add-in only passes it on.</summary>
    public interface RibbonFactory
    {
    }

    /// <summary>Base of the generated ThisRibbonCollection (the add-in has no designer ribbons, so it stays empty).</summary>
    public abstract class RibbonCollectionBase
    {
        private readonly RibbonFactory factory;

        protected RibbonCollectionBase(RibbonFactory factory)
        {
            this.factory = factory;
        }

        /// <summary>The collection of the ribbons shown in that window: a new, empty collection of the given type.</summary>
        public TRibbonCollection GetRibbonContextCollection<TRibbonCollection>(object contextWindow)
            where TRibbonCollection : RibbonCollectionBase
        {
            return (TRibbonCollection)Activator.CreateInstance(
                typeof(TRibbonCollection),
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null,
                new object[] { this.factory },
                null);
        }
    }
}
