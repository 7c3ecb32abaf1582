// Stand-in for Prism (Prism.Modularity), written from the project's callers.
using System;
using System.Collections.Generic;
using Prism.Ioc;

namespace Prism.Modularity
{
    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);

        void OnInitialized(IContainerProvider containerProvider);
    }

    /// <summary>
    /// A module by name and assembly-qualified type name.
    /// </summary>
    public class ModuleInfo
    {
        public ModuleInfo(string name, string type)
        {
            ModuleName = name;
            ModuleType = type;
        }

        public string ModuleName { get; set; }

        public string ModuleType { get; set; }
    }

    public interface IModuleCatalog
    {
        IModuleCatalog AddModule(ModuleInfo moduleInfo);
    }

    /// <summary>
    /// The modules in the order they were added; at start each is created through the container
    /// (so its constructor gets its dependencies), then its RegisterTypes and OnInitialized run,
    /// before the next module.
    /// </summary>
    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<ModuleInfo> _modules = new List<ModuleInfo>();

        public IModuleCatalog AddModule(ModuleInfo moduleInfo)
        {
            _modules.Add(moduleInfo);
            return this;
        }

        internal void InitializeModules(IContainerExtension containerExtension)
        {
            foreach (var moduleInfo in _modules)
            {
                var moduleType = Type.GetType(moduleInfo.ModuleType, true);
                var module = (IModule)containerExtension.Resolve(moduleType);
                module.RegisterTypes(containerExtension);
                module.OnInitialized(containerExtension);
            }
        }
    }
}
