// Part of the stand-in for Outlook/Office/VSTO (not the real product): VSTO's Outlook add-in types (Microsoft.Office.Tools.Outlook).

namespace Microsoft.Office.Tools.Outlook
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>The factory that VSTO hands to an Outlook add-in.</summary>
    public interface Factory : global::Microsoft.Office.Tools.Factory
    {
    }

    /// <summary>An Outlook form region; the add-in has none.</summary>
    public interface IFormRegion
    {
    }

    public abstract class OutlookAddInBase : global::Microsoft.Office.Tools.AddInBase
    {
        protected OutlookAddInBase(Factory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
            : base(factory, serviceProvider, primaryCookie, identifier)
        {
        }

        /// <summary>The form regions of all windows: none.</summary>
        public IList<IFormRegion> GetFormRegions()
        {
            return new List<IFormRegion>();
        }

        /// <summary>The form regions of an explorer: an empty collection of the given type.</summary>
        public IList<IFormRegion> GetFormRegions(global::Microsoft.Office.Interop.Outlook.Explorer explorer, Type customCollectionType)
        {
            return CreateCollection(customCollectionType);
        }

        /// <summary>The form regions of an inspector: an empty collection of the given type.</summary>
        public IList<IFormRegion> GetFormRegions(global::Microsoft.Office.Interop.Outlook.Inspector inspector, Type customCollectionType)
        {
            return CreateCollection(customCollectionType);
        }

        private static IList<IFormRegion> CreateCollection(Type customCollectionType)
        {
            if (customCollectionType == null)
            {
                return new List<IFormRegion>();
            }

            return (IList<IFormRegion>)Activator.CreateInstance(customCollectionType, new object[] { new List<IFormRegion>() });
        }
    }

    /// <summary>Base of the generated form region collections: a read-only list over the regions it is given.</summary>
    public abstract class FormRegionCollectionBase : IList<IFormRegion>
    {
        private readonly IList<IFormRegion> list;

        protected FormRegionCollectionBase(IList<IFormRegion> list)
        {
            this.list = list ?? new List<IFormRegion>();
        }

        public int Count
        {
            get { return this.list.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public IFormRegion this[int index]
        {
            get { return this.list[index]; }
            set { throw new NotSupportedException(); }
        }

        public int IndexOf(IFormRegion item)
        {
            return this.list.IndexOf(item);
        }

        public bool Contains(IFormRegion item)
        {
            return this.list.Contains(item);
        }

        public void CopyTo(IFormRegion[] array, int arrayIndex)
        {
            this.list.CopyTo(array, arrayIndex);
        }

        public IEnumerator<IFormRegion> GetEnumerator()
        {
            return this.list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        void IList<IFormRegion>.Insert(int index, IFormRegion item)
        {
            throw new NotSupportedException();
        }

        void IList<IFormRegion>.RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        void ICollection<IFormRegion>.Add(IFormRegion item)
        {
            throw new NotSupportedException();
        }

        void ICollection<IFormRegion>.Clear()
        {
            throw new NotSupportedException();
        }

        bool ICollection<IFormRegion>.Remove(IFormRegion item)
        {
            throw new NotSupportedException();
        }
    }
}
