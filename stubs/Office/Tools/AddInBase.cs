// Part of the stand-in for Outlook/Office/VSTO (not the real product): the VSTO add-in base class and its lifecycle.

namespace Microsoft.Office.Tools
{
    using System;
    using Microsoft.Office.Core;

    /// <summary>
    /// Base of a VSTO add-in. Lifecycle (driven by the host through <see cref="EntryPoint"/>): Initialize, InitializeDataBindings,
    /// the ribbon request (CreateRibbonExtensibilityObject), FinishInitialization (which raises Startup through OnStartup) and OnShutdown
    /// (which raises Shutdown).
    /// </summary>
    public abstract class AddInBase : EntryPoint
    {
        private readonly Factory factory;
        private readonly string primaryCookie;
        private readonly string identifier;
        private IServiceProvider serviceProvider;
        private bool ribbonRequested;
        private IRibbonExtensibility ribbonObject;

        protected AddInBase(Factory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
        {
            this.factory = factory;
            this.serviceProvider = serviceProvider;
            this.primaryCookie = primaryCookie;
            this.identifier = identifier;
        }

        public event EventHandler Startup;

        public event EventHandler Shutdown;

        /// <summary>Add-ins have no cached data: always null.</summary>
        protected ICachedDataProvider DataHost
        {
            get { return null; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void InitializeDataBindings()
        {
        }

        protected virtual void FinishInitialization()
        {
            this.OnStartup();
        }

        protected virtual void OnStartup()
        {
            EventHandler handler = this.Startup;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected virtual void OnShutdown()
        {
            EventHandler handler = this.Shutdown;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected virtual IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return null;
        }

        protected virtual object RequestService(Guid serviceGuid)
        {
            if (serviceGuid == typeof(IRibbonExtensibility).GUID)
            {
                if (!this.ribbonRequested)
                {
                    this.ribbonObject = this.CreateRibbonExtensibilityObject();
                    this.ribbonRequested = true;
                }

                return this.ribbonObject;
            }

            // In this stub, every service GUID other than that of IRibbonExtensibility gives null.
            // The VSTO runtime also answers some other requests through this method.
            return null;
        }

        /// <summary>The host's object for that type and cookie, from the IHostItemProvider of the service provider.</summary>
        protected T GetHostItem<T>(Type primaryType, string primaryCookie) where T : class
        {
            IHostItemProvider provider = this.serviceProvider == null
                ? null
                : this.serviceProvider.GetService(typeof(IHostItemProvider)) as IHostItemProvider;
            if (provider == null)
            {
                throw new InvalidOperationException("The add-in's service provider gives no IHostItemProvider.");
            }

            return (T)provider.GetHostObject(primaryType, primaryCookie);
        }

        void EntryPoint.Initialize(IServiceProvider hostContext)
        {
            if (hostContext != null)
            {
                this.serviceProvider = hostContext;
            }

            this.Initialize();
        }

        void EntryPoint.InitializeDataBindings()
        {
            this.InitializeDataBindings();
        }

        void EntryPoint.FinishInitialization()
        {
            this.FinishInitialization();
        }

        void EntryPoint.OnShutdown()
        {
            this.OnShutdown();
        }

        object EntryPoint.RequestService(Guid serviceGuid)
        {
            return this.RequestService(serviceGuid);
        }
    }
}
