// Stand-in for Ninject.Web.Common (no registry serves it here): the bootstrapper that keeps the application's
// kernel and hands it to MVC as its dependency resolver, and the HTTP modules that NinjectWebCommon registers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Ninject.Web.Common
{
    public class Bootstrapper
    {
        private static IKernel kernel;

        public IKernel Kernel
        {
            get { return kernel; }
        }

        public void Initialize(Func<IKernel> createKernelCallback)
        {
            kernel = createKernelCallback();
            DependencyResolver.SetResolver(kernel.TryGet, kernel.GetAll);
        }

        /// <summary>
        /// Only forgets the kernel. Ninject's Bootstrapper also disposes it.
        /// </summary>
        public void ShutDown()
        {
            kernel = null;
        }
    }

    // Initialises, for each application instance, the IHttpModules bound in the kernel.
    public class NinjectHttpModule : IHttpModule
    {
        private List<IHttpModule> modules = new List<IHttpModule>();

        public void Init(HttpApplication context)
        {
            modules = new Bootstrapper().Kernel.GetAll(typeof(IHttpModule)).Cast<IHttpModule>().ToList();
            modules.ForEach(m => m.Init(context));
        }

        public void Dispose()
        {
            modules.ForEach(m => m.Dispose());
        }
    }

    // Nothing is bound in request scope here, so there is nothing for it to end with the request.
    public class OnePerRequestHttpModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
        }

        public void Dispose()
        {
        }
    }

    // Bound in the kernel as an IHttpModule; built with the kernel's Func<IKernel> binding.
    public class HttpApplicationInitializationHttpModule : IHttpModule
    {
        private readonly Func<IKernel> lazyKernel;

        public HttpApplicationInitializationHttpModule(Func<IKernel> lazyKernel)
        {
            this.lazyKernel = lazyKernel;
        }

        public void Init(HttpApplication context)
        {
        }

        public void Dispose()
        {
        }
    }
}
