/*
 * Gives typed access to Outlook form regions. ThisFormRegionCollection wraps the add-in's full
 * region list, and its indexers return the regions of a single Explorer or Inspector window as a
 * WindowFormRegionCollection, obtained through Globals.ThisAddIn.GetFormRegions.
 * Globals.FormRegions creates the collection on first access.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Office.Tools.Outlook;

namespace Torratia
{
	[DebuggerNonUserCode]
	sealed class ThisFormRegionCollection : FormRegionCollectionBase
	{
		public ThisFormRegionCollection(IList<IFormRegion> list) : base(list)
		{
		}

		internal WindowFormRegionCollection this[Microsoft.Office.Interop.Outlook.Explorer explorer]
		{
			get
			{
				return
					(WindowFormRegionCollection)
					Globals.ThisAddIn.GetFormRegions(explorer, typeof (WindowFormRegionCollection));
			}
		}

		internal WindowFormRegionCollection this[Microsoft.Office.Interop.Outlook.Inspector inspector]
		{
			get
			{
				return
					(WindowFormRegionCollection)
					Globals.ThisAddIn.GetFormRegions(inspector, typeof (WindowFormRegionCollection));
			}
		}
	}

	[DebuggerNonUserCode]
	sealed class WindowFormRegionCollection : FormRegionCollectionBase
	{
		public WindowFormRegionCollection(IList<IFormRegion> list) : base(list)
		{
		}
	}

	internal partial class Globals
	{
		private static ThisFormRegionCollection _ThisFormRegionCollection;

		internal static ThisFormRegionCollection FormRegions
		{
			get
			{
				// The collection is created lazily without locking. Globals.ThisAddIn must already
				// be assigned, otherwise this access dereferences null.
				if (_ThisFormRegionCollection == null)
				{
					_ThisFormRegionCollection =
						new ThisFormRegionCollection(Globals.ThisAddIn.GetFormRegions());
				}
				return _ThisFormRegionCollection;
			}
		}
	}
}
