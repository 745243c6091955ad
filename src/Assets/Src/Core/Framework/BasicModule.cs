/*
 * Sets up a game module's injector in a fixed order. DoPreConfig runs with LocalInject already
 * set. Events, item models and services are then bound into one fresh IOCModule, which is added to
 * the injector. Views are configured only after that, directly on the injector, each with a child
 * injector of its own. Events and services are application-scoped singletons, while item models
 * are named bindings, one per model class. ServiceBindHelper also records each service type so
 * that the boot can start the services in binding order.
 */
using Assets.Src.SG.System.Domain;
using FF.IOC;
using FF.IOC.Binding;
using System;
using System.Collections.Generic;

namespace Assets.Src.Core.Framework
{
    /// <summary>
    /// Configures the injector in steps: its own bindings, then events, item models, services and views.
    /// </summary>
    public abstract class BasicModule
    {
        protected Injector LocalInject { get; private set; }

        /// <summary>
        /// The bound service types are appended to services in the order they are bound.
        /// </summary>
        public void Config(Injector injector, IList<Type> services)
        {
            // LocalInject is set before DoPreConfig so that the subclass can use it there and in
            // every later step.
            LocalInject = injector;
            DoPreConfig();
            var module = IOCModule.Create();
            DoConfigEvent(new EventGroupBindHelper(module));
            DoConfigItemModel(new ItemModelBindHelper(module));
            DoConfigService(new ServiceBindHelper(module, services));
            // The event, item model and service bindings reach the injector only here, after all
            // three steps and before any view is configured against it.
            injector.AddModule(module, true);
            DoConfigView(new ViewBindHelper(injector));
        }

        protected abstract void DoPreConfig();

        protected abstract void DoConfigEvent(EventGroupBindHelper helper);

        protected abstract void DoConfigItemModel(ItemModelBindHelper helper);

        protected abstract void DoConfigService(ServiceBindHelper helper);

        protected abstract void DoConfigView(ViewBindHelper helper);
    }

    public class EventGroupBindHelper
    {
        private readonly IOCModule mModule;

        internal EventGroupBindHelper(IOCModule module)
        {
            mModule = module;
        }

        public void Bind<T>()
        {
            mModule.Bind<T>().AsSingleton().In(BindingScope.Application);
        }
    }

    /// <summary>
    /// Binds an item model class under its class name, the ModelName of the catalogue.
    /// </summary>
    public class ItemModelBindHelper
    {
        private readonly IOCModule mModule;

        internal ItemModelBindHelper(IOCModule module)
        {
            mModule = module;
        }

        public void Bind<T>() where T : class, ItemModel
        {
            // The binding is named but not made a singleton; for example, SGItemModel is bound
            // under the name "SGItemModel", which must match the ModelName in the catalogue.
            mModule.Bind<ItemModel>().NameTo(typeof(T).Name).To<T>().In(BindingScope.Application);
        }
    }

    public class ServiceBindHelper
    {
        private readonly IOCModule mModule;
        private readonly IList<Type> mServices;

        internal ServiceBindHelper(IOCModule module, IList<Type> services)
        {
            mModule = module;
            mServices = services;
        }

        public void Bind<T>() where T : Service
        {
            Bind(typeof(T));
        }

        public void Bind(Type type)
        {
            mModule.Bind(type).AsSingleton().In(BindingScope.Application);
            // The list keeps the binding order, and a type that is bound twice is added twice.
            mServices.Add(type);
        }
    }

    /// <summary>
    /// Each view code gets an injector of its own, a child of the root one, bound under the code.
    /// </summary>
    public class ViewBindHelper
    {
        private readonly Injector mInjector;

        internal ViewBindHelper(Injector injector)
        {
            mInjector = injector;
        }

        public ViewBinding BindViewCode(string code)
        {
            // The child injector takes the root as its parent, so each view code gets its own
            // VIEW_CODE, View, ViewType and ViewData bindings without touching the root's.
            var viewInjector = new Injector(mInjector);
            var module = IOCModule.Create();
            // The root maps the code name to the child injector, so the child can be resolved from
            // the root by its code.
            module.Bind<Injector>().NameTo(code).ToObject(viewInjector);
            mInjector.AddModule(module, true);
            return new ViewBinding(viewInjector, code);
        }

        public class ViewBinding
        {
            private readonly Injector mInjector;
            private readonly IOCModule mModule = IOCModule.Create();

            internal ViewBinding(Injector injector, string code)
            {
                mInjector = injector;
                // Every view binding starts with its code under VIEW_CODE, which View injects into
                // mCode.
                mModule.Bind<string>().NameTo("VIEW_CODE").ToObject(code);
                mInjector.AddModule(mModule, true);
            }

            public ViewBinding To<V, P>() where V : View
            {
                mModule.Bind<View>().To<V>();
                // P is bound to itself, with no scope or name given.
                mModule.Bind<P>();
                return Add();
            }

            public ViewBinding ViewTypeTo(ViewType type)
            {
                mModule.Bind<ViewType>().ToObject(type);
                return Add();
            }

            public ViewBinding ViewDataWith<D>() where D : ViewData
            {
                mModule.Bind<ViewData>().To<D>();
                return Add();
            }

            private ViewBinding Add()
            {
                // Every fluent step adds the same module to the view injector again, after the new
                // binding has been made in that module.
                mInjector.AddModule(mModule, true);
                return this;
            }
        }
    }
}
