/*
 * Implements a small dependency injector. Bindings from modules are stored by type and name, then
 * looked up first in this injector and then up the parent chain. A binding becomes an object by
 * returning its given object, its kept singleton, or a new instance. Each new instance has its
 * [Inject] fields filled through the same lookup, so building one object can build a whole graph.
 */
using FF.IOC.Binding;
using FF.IOC.Injection;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace FF.IOC.Injection
{
    [AttributeUsage(AttributeTargets.Field)]
    public class InjectAttribute : Attribute
    {
        /// <summary>
        /// Fields are required unless marked [Inject(false)]; an optional field with no binding
        /// keeps its current value.
        /// </summary>
        public InjectAttribute(bool required = true)
        {
            Required = required;
        }

        public bool Required { get; set; }

        public string Name { get; set; }
    }
}

namespace FF.IOC
{
    /// <summary>
    /// Resolves bindings by type and name, in itself first and then in its parents, and fills the
    /// [Inject] fields of the objects it builds.
    /// </summary>
    public class Injector
    {
        private readonly Injector mParent;
        private readonly Dictionary<(Type, string), IOCBinding> mBindings = new Dictionary<(Type, string), IOCBinding>();

        public Injector(Injector parent = null)
        {
            mParent = parent;
        }

        private Injector Root
        {
            get { return mParent.IsNull() ? this : mParent.Root; }
        }

        public void AddModule(IOCModule module, bool replace)
        {
            foreach (var b in module.bindings)
            {
                // Application-scope bindings land in the root no matter which injector receives
                // the module. With replace false, an existing key wins, so the first module to
                // bind a key keeps it.
                var target = b.scope == BindingScope.Application ? Root : this;
                var key = (b.type, b.name);
                if (replace || !target.mBindings.ContainsKey(key))
                {
                    target.mBindings[key] = b;
                }
            }
        }

        public T GetObject<T>(string name = null)
        {
            object o = GetObject(typeof(T), name);
            return o.IsNull() ? default(T) : (T)o;
        }

        public object GetObject(Type type, string name)
        {
            // A child's binding hides the same key in its parents. The name must match exactly, so
            // a named binding is not found by a lookup with a null name.
            for (var owner = this; owner.IsNotNull(); owner = owner.mParent)
            {
                IOCBinding b;
                if (owner.mBindings.TryGetValue((type, name), out b))
                {
                    return Build(b, owner);
                }
            }
            return null;
        }

        private object Build(IOCBinding b, Injector owner)
        {
            if (b.obj.IsNotNull()) return b.obj;
            if (b.singleton && b.instance.IsNotNull()) return b.instance;
            // Passing true lets CreateInstance call a non-public parameterless constructor; a type
            // without one throws.
            object o = Activator.CreateInstance(b.impl, true);
            // A singleton is kept before its fields are filled, so two singletons may inject each other.
            if (b.singleton) b.instance = o;
            (b.singleton ? owner : this).Inject(o);
            return o;
        }

        public void Inject(object o)
        {
            // Base types are walked because DeclaredOnly leaves out inherited fields, so a private
            // [Inject] field in a base class is still filled.
            for (var t = o.GetType(); t.IsNotNull(); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var attr = f.GetCustomAttribute<InjectAttribute>();
                    if (attr.IsNull()) continue;
                    object v = GetObject(f.FieldType, attr.Name);
                    if (v.IsNull() && attr.Required)
                    {
                        throw new InvalidOperationException("No binding for {0} {1} in {2}".Formatx(f.FieldType.Name, attr.Name, t.Name));
                    }
                    if (v.IsNotNull()) f.SetValue(o, v);
                }
            }
        }
    }
}
