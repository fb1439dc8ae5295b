using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Torratia
{
	[DebuggerNonUserCode]
	[GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
	internal sealed partial class Globals
	{
		private Globals()
		{
		}

		private static ThisAddIn _ThisAddIn;

		internal static ThisAddIn ThisAddIn
		{
			get { return _ThisAddIn; }
			set
			{
				if (_ThisAddIn == null)
					_ThisAddIn = value;
				else
					throw new NotSupportedException();
			}
		}

		private static Microsoft.Office.Tools.Outlook.Factory _factory;

		internal static Microsoft.Office.Tools.Outlook.Factory Factory
		{
			get { return _factory; }
			set
			{
				if (_factory == null)
					_factory = value;
				else
					throw new NotSupportedException();
			}
		}
	}
}
