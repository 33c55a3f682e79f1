// Stand-in of Xamarin.Forms (not served here): Device, DependencyService and the assembly attributes
// by which a platform registers its renderers and dependencies.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Internals
{
    // What the platform hands to Device when it starts (Forms.Init).
    public interface IPlatformServices
    {
        string RuntimePlatform { get; }
        void BeginInvokeOnMainThread(Action action);
        void OpenUriAction(Uri uri);
        double GetNamedSize(NamedSize size, Type targetElementType);
    }
}

namespace Xamarin.Forms
{
    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";

        public static IPlatformServices PlatformServices { get; set; }

        public static string RuntimePlatform => PlatformServices?.RuntimePlatform;

        public static void BeginInvokeOnMainThread(Action action)
        {
            // With no platform services this stub runs the action at once on the calling thread,
            // while Xamarin.Forms throws until Forms.Init has set them.
            if (PlatformServices == null)
            {
                action();
                return;
            }
            PlatformServices.BeginInvokeOnMainThread(action);
        }

        public static void OpenUri(Uri uri)
        {
            PlatformServices?.OpenUriAction(uri);
        }

        public static double GetNamedSize(NamedSize size, Type targetElementType)
        {
            // Without platform services this stub falls back to fixed sizes, while Xamarin.Forms
            // gets every size from the platform.
            if (PlatformServices != null)
            {
                return PlatformServices.GetNamedSize(size, targetElementType);
            }
            return size == NamedSize.Micro ? 10 : size == NamedSize.Small ? 12 : size == NamedSize.Medium ? 16 : size == NamedSize.Large ? 20 : 14;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class DependencyAttribute : Attribute
    {
        public Type Implementor { get; }

        public DependencyAttribute(Type implementorType)
        {
            Implementor = implementorType;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class ExportRendererAttribute : Attribute
    {
        public Type ElementType { get; }
        public Type RendererType { get; }

        public ExportRendererAttribute(Type handler, Type target)
        {
            ElementType = handler;
            RendererType = target;
        }
    }

    public static class DependencyService
    {
        static readonly List<Type> implementors = new List<Type>();
        static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public static void Register<T>() where T : class
        {
            if (!implementors.Contains(typeof(T)))
            {
                implementors.Add(typeof(T));
            }
        }

        // Registers each [assembly: Dependency] of the given assemblies.
        public static void Initialize(IEnumerable<Assembly> assemblies)
        {
            foreach (var attribute in assemblies.SelectMany(a => a.GetCustomAttributes<DependencyAttribute>()))
            {
                if (!implementors.Contains(attribute.Implementor))
                {
                    implementors.Add(attribute.Implementor);
                }
            }
        }

        public static T Get<T>() where T : class
        {
            var implementor = implementors.LastOrDefault(t => typeof(T).IsAssignableFrom(t));
            if (implementor == null)
            {
                return null;
            }
            if (!instances.TryGetValue(implementor, out var instance))
            {
                instance = Activator.CreateInstance(implementor);
                instances[implementor] = instance;
            }
            return (T)instance;
        }
    }
}
