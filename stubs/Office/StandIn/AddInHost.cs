// Part of the stand-in for Outlook/Office/VSTO (not the real product): what the VSTO runtime does for an Outlook add-in.

namespace OfficeStandIn
{
    using System;
    using Microsoft.Office.Core;
    using Microsoft.Office.Tools;
    using Microsoft.Office.Tools.Ribbon;

    /// <summary>
    /// The add-in's host: the service provider and factory that VSTO gives to ThisAddIn, and the lifecycle calls.
    /// <code>
    /// var outlook = new OutlookApplication();
    /// var host = new AddInHost(outlook);
    /// var addIn = new ThisAddIn(host.Factory, host);
    /// IRibbonExtensibility ribbon = host.Start(addIn);   // Initialize, InitializeDataBindings, ribbon, FinishInitialization (Startup)
    /// ...
    /// host.Stop(addIn);                                  // OnShutdown (Shutdown)
    /// </code>
    /// </summary>
    public class AddInHost : IServiceProvider, IHostItemProvider
    {
        private readonly OutlookApplication application;
        private readonly ToolsFactory factory = new ToolsFactory();

        public AddInHost(OutlookApplication application)
        {
            if (application == null)
            {
                throw new ArgumentNullException("application");
            }

            this.application = application;
        }

        public OutlookApplication Application
        {
            get { return this.application; }
        }

        /// <summary>The factory to pass to the add-in's constructor.</summary>
        public Microsoft.Office.Tools.Outlook.Factory Factory
        {
            get { return this.factory; }
        }

        /// <summary>
        /// Runs the start of the VSTO lifecycle in Outlook's order: Initialize, InitializeDataBindings, the ribbon request
        /// (CreateRibbonExtensibilityObject) and FinishInitialization (which raises Startup). Returns the ribbon object (or null).
        /// </summary>
        public IRibbonExtensibility Start(AddInBase addIn)
        {
            EntryPoint entryPoint = addIn;
            entryPoint.Initialize(this);
            entryPoint.InitializeDataBindings();
            IRibbonExtensibility ribbon = RequestRibbon(addIn);
            entryPoint.FinishInitialization();
            return ribbon;
        }

        /// <summary>Ends the lifecycle: OnShutdown (which raises Shutdown).</summary>
        public void Stop(AddInBase addIn)
        {
            ((EntryPoint)addIn).OnShutdown();
        }

        /// <summary>The add-in's ribbon object (CreateRibbonExtensibilityObject, asked once), or null.</summary>
        public static IRibbonExtensibility RequestRibbon(AddInBase addIn)
        {
            return ((EntryPoint)addIn).RequestService(typeof(IRibbonExtensibility).GUID) as IRibbonExtensibility;
        }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IHostItemProvider))
            {
                return this;
            }

            return null;
        }

        /// <summary>Outlook's Application for the "Application" host item.</summary>
        public object GetHostObject(Type primaryType, string primaryCookie)
        {
            if (primaryType != null && primaryType.IsInstanceOfType(this.application))
            {
                return this.application;
            }

            throw new ArgumentException("The host has no object of type " + primaryType + " (" + primaryCookie + ").");
        }
    }

    /// <summary>VSTO's factory for an Outlook add-in.</summary>
    public class ToolsFactory : Microsoft.Office.Tools.Outlook.Factory
    {
        private readonly StandInRibbonFactory ribbonFactory = new StandInRibbonFactory();

        public CustomTaskPaneCollection CreateCustomTaskPaneCollection(IServiceProvider serviceProvider, IHostItemProvider hostItemProvider, string primaryCookie, string identifier, object containerComponent)
        {
            return new TaskPaneCollection();
        }

        public RibbonFactory GetRibbonFactory()
        {
            return this.ribbonFactory;
        }
    }

    /// <summary>An empty custom task pane collection (the add-in shows no task panes).</summary>
    public class TaskPaneCollection : CustomTaskPaneCollection
    {
        public bool IsDisposed { get; private set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void Dispose()
        {
            this.IsDisposed = true;
        }
    }

    /// <summary>The ribbon factory (the add-in has no designer ribbons).</summary>
    public class StandInRibbonFactory : RibbonFactory
    {
    }
}
