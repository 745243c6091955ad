using System;
using System.Collections.Generic;

namespace FF.IOC.Binding
{
    public enum BindingScope { Application, Unit }

    /// <summary>
    /// A set of bindings that an Injector takes in with AddModule.
    /// </summary>
    public class IOCModule
    {
        internal readonly List<IOCBinding> bindings = new List<IOCBinding>();

        public static IOCModule Create()
        {
            return new IOCModule();
        }

        public IOCBinding Bind<T>()
        {
            return Bind(typeof(T));
        }

        public IOCBinding Bind(Type type)
        {
            var binding = new IOCBinding(type);
            bindings.Add(binding);
            return binding;
        }
    }

    /// <summary>
    /// Binds a type, under an optional name, to a class built on demand or to a given object.
    /// </summary>
    public class IOCBinding
    {
        internal readonly Type type;
        internal Type impl;
        internal string name;
        internal object obj;
        internal bool singleton;
        internal object instance;
        internal BindingScope scope = BindingScope.Unit;

        internal IOCBinding(Type type)
        {
            this.type = type;
            impl = type;
        }

        public IOCBinding To<T>()
        {
            return To(typeof(T));
        }

        public IOCBinding To(Type type)
        {
            impl = type;
            return this;
        }

        public IOCBinding ToObject(object o)
        {
            obj = o;
            return this;
        }

        public IOCBinding NameTo(string name)
        {
            this.name = name;
            return this;
        }

        public IOCBinding AsSingleton()
        {
            singleton = true;
            return this;
        }

        /// <summary>
        /// Application bindings go to the root injector; Unit bindings stay in the injector given them.
        /// </summary>
        public IOCBinding In(BindingScope scope)
        {
            this.scope = scope;
            return this;
        }
    }
}
