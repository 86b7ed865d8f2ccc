// Stand-in for Xamarin.Mac's Foundation namespace: only what TelteVik calls.
using System;

namespace Foundation
{
    public class NSObject : IDisposable
    {
        /// <summary>
        /// Does nothing here; Xamarin.Mac's Dispose releases the wrapped native object.
        /// </summary>
        public void Dispose()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class OutletAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ActionAttribute : Attribute
    {
        public ActionAttribute(string selector)
        {
            Selector = selector;
        }

        public string Selector { get; }
    }

    public class NSUrl : NSObject
    {
        internal NSUrl(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
