namespace Torratia
{
	using Microsoft.Office.Tools.Outlook;
	using Microsoft.Office.Tools.Ribbon;
	
	
	[System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
	internal sealed partial class ThisRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonCollectionBase
	{
		
			internal ThisRibbonCollection(Microsoft.Office.Tools.Ribbon.RibbonFactory factory) : 
					base(factory)
			{
			}
			
			internal ThisRibbonCollection this[Microsoft.Office.Interop.Outlook.Inspector inspector]
			{
					get
					{
							return this.GetRibbonContextCollection<ThisRibbonCollection>(inspector);
					}
			}
			
			internal ThisRibbonCollection this[Microsoft.Office.Interop.Outlook.Explorer explorer]
			{
					get
					{
							return this.GetRibbonContextCollection<ThisRibbonCollection>(explorer);
					}
			}
	}
	
	internal partial class Globals
	{
				private static ThisRibbonCollection _ThisRibbonCollection;
				
				internal static ThisRibbonCollection Ribbons
				{
					get
					{
							if ((Globals._ThisRibbonCollection == null))
							{
									Globals._ThisRibbonCollection = new ThisRibbonCollection(Globals._factory.GetRibbonFactory());
							}
							return Globals._ThisRibbonCollection;
					}
				}
	}
}
