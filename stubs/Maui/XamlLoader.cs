// Stand-in for the XAML reading of Microsoft.Maui.Controls.Xaml (not served here): InitializeComponent (written by stubs/Maui.SourceGen)
// reads the page's XAML at run time. Elements of MAUI's xmlns are the stand-in's controls, clr-namespace elements the app's
// types; what the stand-in does not model (styles, colours, sizes, grid rows, attached properties, unknown attributes) is skipped.
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;

namespace Microsoft.Maui.Controls.Xaml;

public enum XamlCompilationOptions
{
    /// <summary>
    /// Only Compile is declared here, while MAUI's enum also has Skip.
    /// </summary>
    Compile = 2
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class XamlCompilationAttribute : Attribute
{
    /// <summary>
    /// The option is ignored in this stub: every page's XAML is parsed at run time, while in MAUI
    /// the attribute decides whether XAML is compiled at build time.
    /// </summary>
    public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions)
    {
    }
}

public static class XamlLoader
{
    const string Maui = "http://schemas.microsoft.com/dotnet/2021/maui";
    static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";

    public static void Load(object view, string xaml) => Load(view, xaml, view.GetType().Assembly);

    static void Load(object root, string xaml, Assembly assembly) =>
        new Reader(root, assembly, root as Element).Fill(root, XDocument.Parse(xaml).Root!, []);

    internal static object? ConvertTo(object? value, Type type)
    {
        type = Nullable.GetUnderlyingType(type) ?? type;
        if (value == null || type.IsInstanceOfType(value)) return value;
        if (value is string text && type.IsEnum) return Enum.Parse(type, text);
        if (value is string url && type == typeof(WebViewSource)) return new UrlWebViewSource { Url = url };
        if (type == typeof(string)) return value.ToString();
        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    sealed class Reader(object root, Assembly assembly, Element? nameScope)
    {
        internal void Fill(object target, XElement element, List<object> ancestors)
        {
            List<object> path = [.. ancestors, target];
            foreach (var attribute in element.Attributes())
            {
                if (attribute.Name == X + "Name")
                {
                    nameScope?.RegisterName(attribute.Value, target);
                    if (target is Element named) named.StyleId = attribute.Value;
                }
                else if (!attribute.IsNamespaceDeclaration && attribute.Name.Namespace == XNamespace.None && !attribute.Name.LocalName.Contains('.'))
                {
                    if (target is ResourceDictionary dictionary && attribute.Name.LocalName == "Source") LoadSource(dictionary, attribute.Value);
                    else SetMember(target, attribute.Name.LocalName, attribute.Value, element, path);
                }
            }
            foreach (var child in element.Elements())
            {
                var dot = child.Name.LocalName.IndexOf('.');
                if (dot > 0) SetPropertyElement(target, child.Name.LocalName[(dot + 1)..], child, path);
                else if (Create(child, path, null) is { } value) AddContent(target, value, child);
            }
        }

        object? Create(XElement element, List<object> path, Type? type)
        {
            var maui = element.Name.NamespaceName == Maui;
            // Android is the fixed platform here, not the running one, and an OnPlatform with no
            // Android entry gives null, where MAUI falls back to its Default value.
            if (maui && element.Name.LocalName == "OnPlatform")
            {
                var on = element.Elements().FirstOrDefault(o => ((string?)o.Attribute("Platform"))?.Split(',').Any(p => p.Trim() == "Android") == true);
                if (on?.Attribute("Value") is { } value) return type == null ? value.Value : ConvertTo(value.Value, type);
                return on?.Elements().FirstOrDefault() is { } inner ? Create(inner, path, type) : null;
            }
            if (maui && element.Name.LocalName == "DataTemplate")
            {
                var content = element.Elements().First();
                return new DataTemplate(() => new Reader(root, assembly, null).Create(content, path, null)!);
            }
            if (Resolve(element.Name) is not { } resolved) return null;
            var created = Activator.CreateInstance(resolved)!;
            Fill(created, element, path);
            return created;
        }

        Type? Resolve(XName name)
        {
            var ns = name.NamespaceName;
            if (ns == Maui) return typeof(XamlLoader).Assembly.GetType("Microsoft.Maui.Controls." + name.LocalName);
            if (!ns.StartsWith("clr-namespace:")) return null;
            var parts = ns["clr-namespace:".Length..].Split(";assembly=");
            return (parts.Length > 1 ? Assembly.Load(parts[1]) : assembly).GetType(parts[0] + "." + name.LocalName, true);
        }

        void SetMember(object target, string name, string value, XElement element, List<object> path)
        {
            var type = target.GetType();
            if (type.GetEvent(name) is { } ev)
            {
                var handler = root.GetType().GetMethod(value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)!;
                ev.AddEventHandler(target, Delegate.CreateDelegate(ev.EventHandlerType!, root, handler));
            }
            else if (type.GetProperty(name) is { } property)
            {
                Set(target, property, value.StartsWith('{') ? Markup(value, element, path) : value);
            }
        }

        void SetPropertyElement(object target, string name, XElement element, List<object> path)
        {
            var property = target.GetType().GetProperty(name);
            if (property == null) return;
            if (property.GetValue(target) is IList list)
            {
                foreach (var child in element.Elements())
                    if (Create(child, path, null) is { } item) list.Add(item);
            }
            else if (element.Elements().FirstOrDefault() is { } child && Create(child, path, property.PropertyType) is { } value)
            {
                Set(target, property, value);
            }
        }

        static void Set(object target, PropertyInfo property, object? value)
        {
            if (value is Binding binding)
            {
                var field = target.GetType().GetField(property.Name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)!;
                ((BindableObject)target).SetBinding((BindableProperty)field.GetValue(null)!, binding);
            }
            else
            {
                property.SetValue(target, ConvertTo(value, property.PropertyType));
            }
        }

        static void AddContent(object target, object value, XElement element)
        {
            if (target is ResourceDictionary dictionary)
            {
                if (element.Attribute(X + "Key") is { } key) dictionary.Add(key.Value, value);
                return;
            }
            var property = target.GetType().GetProperty(target.GetType().GetCustomAttribute<ContentPropertyAttribute>()!.Name)!;
            if (property.GetValue(target) is IList list) list.Add(value);
            else property.SetValue(target, value);
        }

        // {Binding Path, Mode=…, Converter={StaticResource key}}, {StaticResource key}, {DataTemplate prefix:Type}
        object? Markup(string text, XElement element, List<object> path)
        {
            var body = text.Trim()[1..^1].Trim();
            var space = body.IndexOf(' ');
            string? positional = null;
            var named = new Dictionary<string, string>();
            if (space > 0)
            {
                foreach (var argument in SplitArguments(body[(space + 1)..]))
                {
                    var equals = argument.IndexOf('=');
                    if (equals < 0 || argument.StartsWith('{')) positional = argument;
                    else named[argument[..equals].Trim()] = argument[(equals + 1)..].Trim();
                }
            }
            // Only Binding, StaticResource and DataTemplate are read; any other markup extension
            // that MAUI supports, such as DynamicResource or x:Static, throws
            // NotSupportedException here.
            return (space < 0 ? body : body[..space]) switch
            {
                "Binding" => new Binding(named.GetValueOrDefault("Path") ?? positional ?? "",
                    named.TryGetValue("Mode", out var mode) ? Enum.Parse<BindingMode>(mode) : BindingMode.Default,
                    named.TryGetValue("Converter", out var converter) ? (IValueConverter?)Markup(converter, element, path) : null),
                "StaticResource" => FindResource(positional!, path),
                "DataTemplate" => new DataTemplate(Resolve(Qualify(positional!, element))!),
                _ => throw new NotSupportedException(text)
            };
        }

        static IEnumerable<string> SplitArguments(string text)
        {
            int depth = 0, start = 0;
            for (var i = 0; i < text.Length; i++)
            {
                if (text[i] == '{') depth++;
                else if (text[i] == '}') depth--;
                else if (text[i] == ',' && depth == 0)
                {
                    yield return text[start..i].Trim();
                    start = i + 1;
                }
            }
            yield return text[start..].Trim();
        }

        static XName Qualify(string name, XElement element)
        {
            var colon = name.IndexOf(':');
            return (colon < 0 ? element.GetDefaultNamespace() : element.GetNamespaceOfPrefix(name[..colon])!) + name[(colon + 1)..];
        }

        static object FindResource(string key, List<object> path)
        {
            for (var i = path.Count - 1; i >= 0; i--)
                if ((path[i] as ResourceDictionary ?? (path[i] as Element)?.Resources)?.TryGetValue(key, out var value) == true) return value!;
            if (Application.Current?.Resources.TryGetValue(key, out var applicationValue) == true) return applicationValue!;
            throw new KeyNotFoundException("StaticResource not found for key " + key);
        }

        // A merged dictionary's Source names an embedded resource of the app's assembly, found by its path's ending.
        void LoadSource(ResourceDictionary dictionary, string source)
        {
            static string Normal(string name) => name.Replace('\\', '.').Replace('/', '.');
            var wanted = Normal(source.TrimStart('/'));
            var name = assembly.GetManifestResourceNames().First(n => Normal(n) == wanted || Normal(n).EndsWith("." + wanted));
            using var reader = new StreamReader(assembly.GetManifestResourceStream(name)!);
            Load(dictionary, reader.ReadToEnd(), assembly);
        }
    }
}
