// Stand-in for WebActivator (no registry serves it here): the two attributes CalraNor uses, and the start-up
// hook that runs every PreApplicationStartMethod they name before the application starts and every
// ApplicationShutdownMethod when the application domain unloads.
using System;
using System.Linq;
using System.Reflection;
using System.Web.Compilation;

[assembly: System.Web.PreApplicationStartMethod(typeof(WebActivator.ActivationManager), "Run")]

namespace WebActivator
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class PreApplicationStartMethodAttribute : Attribute
    {
        public PreApplicationStartMethodAttribute(Type type, string methodName)
        {
            Type = type;
            MethodName = methodName;
        }

        public Type Type { get; private set; }
        public string MethodName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class ApplicationShutdownMethodAttribute : PreApplicationStartMethodAttribute
    {
        public ApplicationShutdownMethodAttribute(Type type, string methodName) : base(type, methodName)
        {
        }
    }

    public static class ActivationManager
    {
        /// <summary>
        /// Runs only pre-start methods and, on domain unload, shutdown methods; WebActivator also
        /// has a PostApplicationStartMethod attribute, run after Application_Start, which this stub
        /// lacks.
        /// </summary>
        public static void Run()
        {
            var assemblies = BuildManager.GetReferencedAssemblies().Cast<Assembly>().ToList();
            RunMethods(assemblies, typeof(PreApplicationStartMethodAttribute));
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => RunMethods(assemblies, typeof(ApplicationShutdownMethodAttribute));
        }

        private static void RunMethods(System.Collections.Generic.List<Assembly> assemblies, Type attributeType)
        {
            foreach (var attribute in assemblies.SelectMany(a => a.GetCustomAttributes(attributeType, false)).Cast<PreApplicationStartMethodAttribute>())
            {
                if (attribute.GetType() == attributeType)
                {
                    attribute.Type.GetMethod(attribute.MethodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
                }
            }
        }
    }
}
