// Part of the stand-in for Outlook/Office/VSTO (not the real product): VSTO runtime interfaces (Microsoft.Office.Tools).

namespace Microsoft.Office.Tools
{
    using System;
    using Microsoft.Office.Tools.Ribbon;

    /// <summary>Creates the VSTO objects of an add-in (VSTO hands one to the add-in's constructor).</summary>
    public interface Factory
    {
        CustomTaskPaneCollection CreateCustomTaskPaneCollection(IServiceProvider serviceProvider, IHostItemProvider hostItemProvider, string primaryCookie, string identifier, object containerComponent);

        RibbonFactory GetRibbonFactory();
    }

    /// <summary>The add-in's custom task panes (the add-in only initialises and disposes the collection).</summary>
    public interface CustomTaskPaneCollection : IDisposable
    {
        void BeginInit();

        void EndInit();
    }

    /// <summary>Cached data of a document customisation; add-ins have none, so AddInBase.DataHost is null.</summary>
    public interface ICachedDataProvider
    {
        bool IsCacheInitialized { get; }

        void FillCachedData(object component);

        void StartCaching(object component, string memberName);

        void StopCaching(object component, string memberName);

        bool IsCached(object component, string memberName);

        bool NeedsFill(object component, string memberName);
    }

    /// <summary>Gives the host's objects (Outlook's Application) to the add-in; found through the add-in's service provider.</summary>
    public interface IHostItemProvider
    {
        object GetHostObject(Type primaryType, string primaryCookie);
    }

    /// <summary>
    /// How the host drives an add-in: AddInBase implements it explicitly, so the add-in's own code does not see it.
    /// The host calls Initialize, InitializeDataBindings, RequestService (the ribbon), FinishInitialization and,
    /// at the end, OnShutdown.
    /// </summary>
    public interface EntryPoint
    {
        void Initialize(IServiceProvider hostContext);

        void InitializeDataBindings();

        void FinishInitialization();

        void OnShutdown();

        /// <summary>The Office extensibility object for the interface with that IID, e.g. IRibbonExtensibility's; null if none.</summary>
        object RequestService(Guid serviceGuid);
    }
}
