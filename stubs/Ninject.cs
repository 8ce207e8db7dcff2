// Stand-in for Ninject (no registry serves it here): a small kernel with only the members CalraNor uses.
// Bind<T>().To<TImpl>() or .ToMethod(...) registers a binding; the kernel builds a bound type, or a concrete
// class through its constructor with the most parameters, resolving each parameter from the bindings.
using System;
using System.Collections.Generic;
using System.Linq;
using Ninject.Syntax;

namespace Ninject
{
    public interface IKernel
    {
        IBindingToSyntax<T> Bind<T>();
        object TryGet(Type service);
        IEnumerable<object> GetAll(Type service);
    }

    public class StandardKernel : IKernel
    {
        private readonly Dictionary<Type, List<Func<IKernel, object>>> bindings = new Dictionary<Type, List<Func<IKernel, object>>>();

        public IBindingToSyntax<T> Bind<T>()
        {
            List<Func<IKernel, object>> list;
            if (!bindings.TryGetValue(typeof(T), out list))
            {
                bindings[typeof(T)] = list = new List<Func<IKernel, object>>();
            }
            return new BindingSyntax<T>(this, list);
        }

        public IEnumerable<object> GetAll(Type service)
        {
            List<Func<IKernel, object>> list;
            return bindings.TryGetValue(service, out list) ? list.Select(f => f(this)).ToList() : new List<object>();
        }

        public object TryGet(Type service)
        {
            List<Func<IKernel, object>> list;
            if (bindings.TryGetValue(service, out list) && list.Count > 0)
            {
                return list[0](this);
            }
            return service.IsClass && !service.IsAbstract && !service.ContainsGenericParameters ? Create(service) : null;
        }

        internal object Create(Type type)
        {
            foreach (var ctor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                var args = ctor.GetParameters().Select(p => TryGet(p.ParameterType)).ToArray();
                if (args.All(a => a != null))
                {
                    return ctor.Invoke(args);
                }
            }
            return null;
        }
    }
}

namespace Ninject.Syntax
{
    public interface IBindingToSyntax<T>
    {
        /// <summary>
        /// Returns nothing in this stub, unlike Ninject, whose To&lt;&gt; returns syntax for
        /// further settings such as scope or name.
        /// </summary>
        void To<TImplementation>() where TImplementation : T;
        /// <summary>
        /// Takes a Func&lt;IKernel, T&gt; in this stub; Ninject's ToMethod takes a
        /// Func&lt;IContext, T&gt;.
        /// </summary>
        void ToMethod(Func<IKernel, T> method);
    }

    internal class BindingSyntax<T> : IBindingToSyntax<T>
    {
        private readonly StandardKernel kernel;
        private readonly List<Func<IKernel, object>> list;

        internal BindingSyntax(StandardKernel kernel, List<Func<IKernel, object>> list)
        {
            this.kernel = kernel;
            this.list = list;
        }

        public void To<TImplementation>() where TImplementation : T
        {
            list.Add(k => kernel.Create(typeof(TImplementation)));
        }

        public void ToMethod(Func<IKernel, T> method)
        {
            list.Add(k => method(k));
        }
    }
}
