// Stand-in for Microsoft.Maui.Controls (not served here): the element tree (children, names, inherited BindingContext), resources and data templates.
using System.Collections.ObjectModel;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Handlers;

namespace Microsoft.Maui.Controls;

[AttributeUsage(AttributeTargets.Class)]
sealed class ContentPropertyAttribute(string name) : Attribute
{
    internal string Name { get; } = name;
}

public class Element : BindableObject
{
    List<Element> _children = [];
    Dictionary<string, object>? _names;
    ResourceDictionary? _resources;

    public string? StyleId { get; set; }

    public IReadOnlyList<Element> LogicalChildren => _children;

    public ResourceDictionary Resources
    {
        get => _resources ??= new ResourceDictionary();
        set => _resources = value;
    }

    public object? FindByName(string name) => _names?.GetValueOrDefault(name);

    internal void RegisterName(string name, object element) => (_names ??= [])[name] = element;

    // Children are copied on write, so a reader walking the tree never sees a list change under it.
    internal void AddLogicalChild(Element child)
    {
        _children = [.. _children, child];
        child.InheritContext(BindingContext);
    }

    internal void ClearLogicalChildren() => _children = [];

    internal override void OnBindingContextChanged()
    {
        foreach (var child in _children) child.InheritContext(BindingContext);
    }
}

sealed class ElementCollection<T>(Element owner) : Collection<T> where T : Element
{
    /// <summary>
    /// Only inserts are followed. Removing or replacing an item leaves the old one among the
    /// owner's logical children, where MAUI detaches it.
    /// </summary>
    protected override void InsertItem(int index, T item)
    {
        base.InsertItem(index, item);
        owner.AddLogicalChild(item);
    }
}

public class VisualElement : Element
{
    public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);

    public bool IsVisible
    {
        get => (bool)GetValue(IsVisibleProperty);
        set => SetValue(IsVisibleProperty, value);
    }
}

public class View : VisualElement, IView
{
    internal ViewHandler? Handler { get; set; }
}

public class ResourceDictionary
{
    readonly Dictionary<string, object> _values = new();

    public IList<ResourceDictionary> MergedDictionaries { get; } = new List<ResourceDictionary>();

    internal void Add(string key, object value) => _values[key] = value;

    internal bool TryGetValue(string key, out object? value)
    {
        if (_values.TryGetValue(key, out value)) return true;
        // Merged dictionaries are searched first to last, so the first to hold a key wins. MAUI
        // searches from the last.
        foreach (var dictionary in MergedDictionaries)
            if (dictionary.TryGetValue(key, out value)) return true;
        return false;
    }
}

// A template of a type makes it through the app's services (constructor injection), as MAUI does.
public class DataTemplate
{
    readonly Func<object> _create;

    internal DataTemplate(Type type) =>
        _create = () => Application.Services is { } services
            ? ActivatorUtilities.GetServiceOrCreateInstance(services, type)
            : Activator.CreateInstance(type)!;

    internal DataTemplate(Func<object> create) => _create = create;

    internal object CreateContent() => _create();
}
