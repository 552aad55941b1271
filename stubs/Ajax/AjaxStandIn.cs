// Stand-in for the Ajax.NET library, which no package registry reached here serves. It holds only
// what the Academics pages use: Utility.RegisterTypeForAjax, AjaxMethodAttribute,
// HttpSessionStateRequirement and the handler (AjaxHandler, registered in Web.config) behind them.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Compilation;
using System.Web.Script.Serialization;
using System.Web.SessionState;
using System.Web.UI;

namespace Ajax
{
    public enum HttpSessionStateRequirement { None, Read, ReadWrite }

    /// <summary>Marks a public method of a page that the browser may call.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class AjaxMethodAttribute : Attribute
    {
        /// <summary>
        /// The handler here never reads this value and gives every call read-write session, whereas
        /// Ajax.NET grants each method only the session access its requirement names.
        /// </summary>
        public HttpSessionStateRequirement SessionState { get; private set; }

        public AjaxMethodAttribute() : this(HttpSessionStateRequirement.ReadWrite) { }

        public AjaxMethodAttribute(HttpSessionStateRequirement sessionState)
        {
            SessionState = sessionState;
        }
    }

    public static class Utility
    {
        const string HandlerPath = "/ajax/call";

        /// <summary>
        /// Adds to the page being built a client object named after the type, with one function per
        /// [AjaxMethod] method: Obj.Method(a, b) returns {value, error}; Obj.Method(a, b, callback)
        /// calls asynchronously and hands callback the same object.
        /// </summary>
        public static void RegisterTypeForAjax(Type type)
        {
            Page page = (Page)HttpContext.Current.Handler;
            ClientScriptManager cs = page.ClientScript;
            if (!cs.IsClientScriptBlockRegistered(typeof(Utility), "core"))
            {
                cs.RegisterClientScriptBlock(typeof(Utility), "core",
                    "function AjaxCall(type, method, args) {\n" +
                    "  args = Array.prototype.slice.call(args);\n" +
                    "  var callback = args.length > 0 && typeof args[args.length - 1] == 'function' ? args.pop() : null;\n" +
                    "  var xhr = new XMLHttpRequest();\n" +
                    "  xhr.open('POST', '" + HandlerPath + "', callback != null);\n" +
                    "  xhr.setRequestHeader('Content-Type', 'application/json; charset=utf-8');\n" +
                    "  var read = function() { try { return JSON.parse(xhr.responseText); } catch (e) { return { value: null, error: xhr.statusText || 'no answer' }; } };\n" +
                    "  if (callback != null) xhr.onreadystatechange = function() { if (xhr.readyState == 4) callback(read()); };\n" +
                    "  xhr.send(JSON.stringify({ type: type, method: method, args: args }));\n" +
                    "  return callback != null ? null : read();\n" +
                    "}\n", true);
            }
            string[] functions = AjaxMethods(type).Select(m =>
                "\n  " + m.Name + ": function() { return AjaxCall('" + type.FullName + "', '" + m.Name + "', arguments); }").ToArray();
            cs.RegisterClientScriptBlock(typeof(Utility), type.FullName, "var " + type.Name + " = {" + string.Join(",", functions) + "\n};\n", true);
        }

        internal static MethodInfo[] AjaxMethods(Type type)
        {
            return type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .Where(m => m.GetCustomAttributes(typeof(AjaxMethodAttribute), true).Length > 0).ToArray();
        }
    }

    /// <summary>
    /// Answers POST {type, method, args}: a new instance of the type runs the [AjaxMethod] method with
    /// the request's session; the answer is JSON {value, error}.
    /// </summary>
    public class AjaxHandler : IHttpHandler, IRequiresSessionState
    {
        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            JavaScriptSerializer json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
            object value = null;
            string error = null;
            try
            {
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                IDictionary call = (IDictionary)json.DeserializeObject(body);
                Type type = BuildManager.GetType((string)call["type"], true);
                MethodInfo method = Utility.AjaxMethods(type).FirstOrDefault(m => m.Name == (string)call["method"]);
                if (method == null)
                    throw new MissingMethodException(type.FullName, (string)call["method"]);
                object[] given = call["args"] as object[] ?? new object[0];
                ParameterInfo[] parameters = method.GetParameters();
                object[] args = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                    args[i] = Convert(i < given.Length ? given[i] : null, parameters[i].ParameterType);
                object target = method.IsStatic ? null : Activator.CreateInstance(type);
                value = method.Invoke(target, args);
            }
            catch (Exception ex)
            {
                while (ex is TargetInvocationException && ex.InnerException != null)
                    ex = ex.InnerException;
                error = ex.Message;
            }
            context.Response.ContentType = "application/json";
            context.Response.Write(json.Serialize(new { value = value, error = error }));
        }

        static object Convert(object given, Type type)
        {
            if (type.IsArray)
            {
                if (given == null)
                    return null;
                object[] items = given as object[] ?? (given is string || !(given is IEnumerable) ? new[] { given } : ((IEnumerable)given).Cast<object>().ToArray());
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++)
                    array.SetValue(Convert(items[i], type.GetElementType()), i);
                return array;
            }
            if (given == null || (given is string && (string)given == "" && type != typeof(string)))
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(char))
                return System.Convert.ToString(given)[0];
            return System.Convert.ChangeType(given, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
