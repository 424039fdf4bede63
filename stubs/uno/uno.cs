// Stand-in for LibreOffice's UNO .NET (CLI) bindings, which no registry serves for Linux: the uno.* and
// unoidl.com.sun.star.* types and members that ConvertToPDF calls. Each bootstrapped context starts Debian's
// python3-uno (uno_bridge.py beside this assembly); every call on a UNO object is handed on to it, so the
// connection, configuration, loading, storing, dispose and terminate happen in Debian's LibreOffice.
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using unoidl.com.sun.star.beans;
using unoidl.com.sun.star.container;
using unoidl.com.sun.star.frame;
using unoidl.com.sun.star.lang;
using unoidl.com.sun.star.uno;
using unoidl.com.sun.star.util;

namespace uno
{
    public struct Any
    {
        internal readonly Type type;
        internal readonly object value;

        public Any(object value) : this(value.GetType(), value)
        {
        }

        public Any(Type type, object value)
        {
            this.type = type;
            this.value = value;
        }
    }

    // one python3-uno process: the UNO runtime of one bootstrapped context; objects are known there by number
    internal class Bridge
    {
        private readonly Process process;

        internal Bridge()
        {
            string script = Path.Combine(Path.GetDirectoryName(typeof(Bridge).Assembly.Location), "uno_bridge.py");
            process = Process.Start(new ProcessStartInfo("/usr/bin/python3", "\"" + script + "\"") { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, StandardOutputEncoding = new UTF8Encoding(false) });
        }

        internal object Call(int id, string method, params object[] args)
        {
            XElement call = new XElement("call", new XAttribute("object", id), new XAttribute("method", method), args.Select(Encode));
            byte[] request = Encoding.UTF8.GetBytes(call.ToString(SaveOptions.DisableFormatting) + "\n");
            string line;
            lock (this)
            {
                process.StandardInput.BaseStream.Write(request, 0, request.Length);
                process.StandardInput.BaseStream.Flush();
                line = process.StandardOutput.ReadLine();
            }
            if (line == null)
            {
                throw new unoidl.com.sun.star.uno.Exception("the python3-uno process has ended");
            }
            XElement result = XElement.Parse(line);
            switch (result.Name.LocalName)
            {
                case "exception":
                    if ((string)result.Attribute("type") == "com.sun.star.connection.NoConnectException")
                    {
                        throw new unoidl.com.sun.star.connection.NoConnectException((string)result.Attribute("message"));
                    }
                    throw new unoidl.com.sun.star.uno.Exception((string)result.Attribute("message"));
                case "object":
                    return new UnoObject(this, (int)result.Attribute("value"));
                case "boolean":
                    return (bool)result.Attribute("value");
                // Only object and boolean replies are decoded here; any other reply returns null,
                // where UNO's CLI bindings would return the call's actual result.
                default:
                    return null;
            }
        }

        private static XElement Encode(object value)
        {
            switch (value)
            {
                case Any any:
                    return new XElement("any", new XAttribute("type", TypeName(any.type)), Encode(any.value));
                case PropertyValue property:
                    return new XElement("PropertyValue", new XAttribute("name", property.Name), Encode(property.Value));
                case Array array:
                    return new XElement("seq", array.Cast<object>().Select(Encode));
                case UnoObject obj:
                    return new XElement("object", new XAttribute("value", obj.id));
                case bool flag:
                    return new XElement("boolean", new XAttribute("value", flag));
                case int number:
                    return new XElement("long", new XAttribute("value", number));
                default:
                    return new XElement("string", new XAttribute("value", value));
            }
        }

        private static string TypeName(Type type)
        {
            if (type.IsArray)
            {
                return "[]" + TypeName(type.GetElementType());
            }
            return type == typeof(string) ? "string" : type == typeof(bool) ? "boolean" : type == typeof(int) ? "long" : type.FullName.Substring("unoidl.".Length);
        }
    }

    // a UNO object living in the bridge process; the interface casts of the callers always succeed
    internal class UnoObject : XComponentContext, unoidl.com.sun.star.bridge.XUnoUrlResolver, XMultiComponentFactory, XMultiServiceFactory,
        XHierarchicalNameReplace, XChangesBatch, XDesktop, XComponentLoader, XComponent, XServiceInfo, XStorable
    {
        private readonly Bridge bridge;
        internal readonly int id;

        internal UnoObject(Bridge bridge, int id)
        {
            this.bridge = bridge;
            this.id = id;
        }

        public XMultiComponentFactory getServiceManager() => (XMultiComponentFactory)bridge.Call(id, "getServiceManager");
        public object resolve(string sUnoUrl) => bridge.Call(id, "resolve", sUnoUrl);
        public object createInstanceWithContext(string aServiceSpecifier, XComponentContext Context) => bridge.Call(id, "createInstanceWithContext", aServiceSpecifier, Context);
        public object createInstanceWithArguments(string ServiceSpecifier, Any[] Arguments) => bridge.Call(id, "createInstanceWithArguments", ServiceSpecifier, Arguments);
        public void replaceByHierarchicalName(string aName, Any aElement) => bridge.Call(id, "replaceByHierarchicalName", aName, aElement);
        public void commitChanges() => bridge.Call(id, "commitChanges");
        public bool terminate() => (bool)bridge.Call(id, "terminate");
        public XComponent loadComponentFromURL(string URL, string TargetFrameName, int SearchFlags, PropertyValue[] Arguments) => (XComponent)bridge.Call(id, "loadComponentFromURL", URL, TargetFrameName, SearchFlags, Arguments);
        public void dispose() => bridge.Call(id, "dispose");
        public bool supportsService(string ServiceName) => (bool)bridge.Call(id, "supportsService", ServiceName);
        public void storeToURL(string sURL, PropertyValue[] lArguments) => bridge.Call(id, "storeToURL", sURL, lArguments);
    }
}

namespace uno.util
{
    public class Bootstrap
    {
        // the context of a new UNO runtime: a python3-uno process, which bootstraps from Debian's LibreOffice itself,
        // so the ini file and the variables (URE_BOOTSTRAP) that name the Windows install are not used
        public static XComponentContext defaultBootstrap_InitialComponentContext(string ini_file, IDictionaryEnumerator bootstrap_parameters)
        {
            return new UnoObject(new Bridge(), 0);
        }
    }
}

namespace unoidl.com.sun.star.uno
{
    public class Exception : System.Exception
    {
        public Exception(string Message) : base(Message)
        {
        }
    }

    public interface XComponentContext
    {
        unoidl.com.sun.star.lang.XMultiComponentFactory getServiceManager();
    }
}

namespace unoidl.com.sun.star.bridge
{
    public class UnoUrlResolver
    {
        public static XUnoUrlResolver create(unoidl.com.sun.star.uno.XComponentContext the_context)
        {
            return the_context.getServiceManager().createInstanceWithContext("com.sun.star.bridge.UnoUrlResolver", the_context) as XUnoUrlResolver;
        }
    }

    public interface XUnoUrlResolver
    {
        object resolve(string sUnoUrl);
    }
}

namespace unoidl.com.sun.star.connection
{
    public class NoConnectException : unoidl.com.sun.star.uno.Exception
    {
        public NoConnectException(string Message) : base(Message)
        {
        }
    }
}

namespace unoidl.com.sun.star.lang
{
    public interface XMultiComponentFactory
    {
        object createInstanceWithContext(string aServiceSpecifier, unoidl.com.sun.star.uno.XComponentContext Context);
    }

    public interface XMultiServiceFactory
    {
        object createInstanceWithArguments(string ServiceSpecifier, global::uno.Any[] Arguments);
    }

    public interface XComponent
    {
        void dispose();
    }

    public interface XServiceInfo
    {
        bool supportsService(string ServiceName);
    }
}

namespace unoidl.com.sun.star.container
{
    public interface XHierarchicalNameReplace
    {
        void replaceByHierarchicalName(string aName, global::uno.Any aElement);
    }
}

namespace unoidl.com.sun.star.util
{
    public interface XChangesBatch
    {
        void commitChanges();
    }
}

namespace unoidl.com.sun.star.frame
{
    public interface XDesktop
    {
        bool terminate();
    }

    public interface XComponentLoader
    {
        unoidl.com.sun.star.lang.XComponent loadComponentFromURL(string URL, string TargetFrameName, int SearchFlags, unoidl.com.sun.star.beans.PropertyValue[] Arguments);
    }

    public interface XStorable
    {
        void storeToURL(string sURL, unoidl.com.sun.star.beans.PropertyValue[] lArguments);
    }
}

namespace unoidl.com.sun.star.beans
{
    /// <summary>
    /// Only Name and Value are kept, unlike UNO's PropertyValue, which also carries Handle and
    /// State.
    /// </summary>
    public class PropertyValue
    {
        public string Name;
        public global::uno.Any Value;
    }
}
