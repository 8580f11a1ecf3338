// Stand-in for the VSTO 3.0 runtime that loads the add-in into Outlook, which NuGet does not serve: the members that
// the add-in's files call, and the host's side, Load and Unload. This add-in caches no data and has no form regions,
// ribbons or task panes, so those parts hold nothing.
namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    using System;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StartupObjectAttribute : Attribute
    {
        public StartupObjectAttribute(int index)
        {
        }
    }

    public interface IHostItemProvider
    {
    }

    // The cache of an add-in's data fields; OutlookAddIn.DataHost is null, as no data is cached here.
    public interface IDataHost
    {
        bool IsCacheInitialized { get; }
        void FillCachedData(object hostItem);
        void StartCaching(object hostItem, string memberName);
        void StopCaching(object hostItem, string memberName);
        bool IsCached(object hostItem, string memberName);
        bool NeedsFill(object hostItem, string memberName);
    }
}

namespace Microsoft.Office.Tools
{
    using System;
    using Microsoft.VisualStudio.Tools.Applications.Runtime;

    public sealed class CustomTaskPaneCollection : IDisposable
    {
        public CustomTaskPaneCollection(IHostItemProvider hostItemProvider, IServiceProvider hostContext,
                                        string primaryCookie, object container, string identifier)
        {
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void Dispose()
        {
        }
    }
}

namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonReadOnlyCollection
    {
        public T GetRibbonContextCollection<T>(object context) where T : RibbonReadOnlyCollection, new()
        {
            return new T();
        }
    }
}

namespace Microsoft.Office.Tools.Outlook
{
    using System;
    using System.Collections.Generic;
    using Microsoft.VisualStudio.Tools.Applications.Runtime;

    public interface IFormRegion
    {
    }

    public class FormRegionReadOnlyCollection
    {
        public FormRegionReadOnlyCollection()
        {
        }

        public FormRegionReadOnlyCollection(IList<IFormRegion> list)
        {
        }
    }

    public class OutlookAddIn
    {
        private Microsoft.Office.Interop.Outlook.Application _application;

        public event EventHandler Startup;
        public event EventHandler Shutdown;

        public OutlookAddIn(string primaryCookie, string identifier)
        {
        }

        protected IDataHost DataHost
        {
            get { return null; }
        }

        protected IHostItemProvider ItemProvider
        {
            get { return null; }
        }

        protected IServiceProvider HostContext
        {
            get { return null; }
        }

        // The host's side: hands in Outlook's Application and loads the add-in as the runtime does.
        public void Load(Microsoft.Office.Interop.Outlook.Application application)
        {
            _application = application;
            Initialize();
            InitializeDataBindings();
            FinishInitialization();
        }

        // The host's side: Outlook shuts the add-in down.
        public void Unload()
        {
            OnShutdown();
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void InitializeDataBindings()
        {
        }

        protected virtual void FinishInitialization()
        {
        }

        protected virtual void OnStartup()
        {
            if (Startup != null)
                Startup(this, EventArgs.Empty);
        }

        protected virtual void OnShutdown()
        {
            if (Shutdown != null)
                Shutdown(this, EventArgs.Empty);
        }

        protected void BeginInit()
        {
        }

        protected void EndInit()
        {
        }

        protected T GetHostItem<T>(Type primaryType, string primaryCookie)
        {
            return (T)(object)((primaryCookie == "Application") ? _application : null);
        }

        public IList<IFormRegion> GetFormRegions()
        {
            return new List<IFormRegion>();
        }

        public T GetFormRegions<T>(object window) where T : FormRegionReadOnlyCollection, new()
        {
            return new T();
        }
    }
}
