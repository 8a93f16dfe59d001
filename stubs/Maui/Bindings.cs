// Stand-in for Microsoft.Maui.Controls (not served here): bindable objects and properties, and bindings with dotted paths, modes and converters.
using System.ComponentModel;
using System.Globalization;
using Microsoft.Maui.Controls.Xaml;

namespace Microsoft.Maui.Controls;

public enum BindingMode
{
    Default,
    TwoWay,
    OneWay,
    OneWayToSource
}

public interface IValueConverter
{
    object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture);

    object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture);
}

public sealed class BindableProperty
{
    internal readonly string Name;
    internal readonly Type Type;
    internal readonly object? Default;
    internal readonly BindingMode Mode;
    internal readonly Action<BindableObject, object?, object?>? Changed;
    internal readonly Func<BindableObject, object?, object?>? Coerce;

    BindableProperty(string name, Type type, object? defaultValue, BindingMode mode, Action<BindableObject, object?, object?>? changed,
        Func<BindableObject, object?, object?>? coerce)
    {
        Name = name;
        Type = type;
        Default = defaultValue ?? (type.IsValueType ? Activator.CreateInstance(type) : null);
        Mode = mode;
        Changed = changed;
        Coerce = coerce;
    }

    public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object? defaultValue = null,
        BindingMode defaultBindingMode = BindingMode.OneWay, Action<BindableObject, object?, object?>? propertyChanged = null,
        Func<BindableObject, object?, object?>? coerceValue = null) =>
        new(propertyName, returnType, defaultValue, defaultBindingMode, propertyChanged, coerceValue);
}

public class BindableObject : INotifyPropertyChanged
{
    readonly Dictionary<BindableProperty, object?> _values = new();
    readonly Dictionary<BindableProperty, BindingExpression> _bindings = new();
    object? _context;
    bool _contextSet;

    public event PropertyChangedEventHandler? PropertyChanged;

    public object? BindingContext
    {
        get => _context;
        set
        {
            _contextSet = true;
            SetContext(value);
        }
    }

    public object GetValue(BindableProperty property)
    {
        lock (_values) return (_values.TryGetValue(property, out var value) ? value : property.Default)!;
    }

    public void SetValue(BindableProperty property, object? value) => SetValue(property, value, true);

    // The control's bindings update their source before the control raises its own changed event.
    internal void SetValue(BindableProperty property, object? value, bool toSource)
    {
        object? old;
        if (property.Coerce != null) value = property.Coerce(this, value);
        lock (_values)
        {
            old = GetValue(property);
            if (Equals(old, value)) return;
            _values[property] = value;
        }
        if (toSource && _bindings.TryGetValue(property, out var binding)) binding.UpdateSource(value);
        property.Changed?.Invoke(this, old, value);
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property.Name));
    }

    /// <summary>
    /// This is internal here, so only the stub's own code can bind. MAUI's SetBinding is public and
    /// takes any BindingBase.
    /// </summary>
    internal void SetBinding(BindableProperty property, Binding binding)
    {
        var expression = new BindingExpression(this, property, binding);
        _bindings[property] = expression;
        expression.Apply();
    }

    internal void InheritContext(object? context)
    {
        if (!_contextSet) SetContext(context);
    }

    void SetContext(object? context)
    {
        if (ReferenceEquals(_context, context)) return;
        _context = context;
        foreach (var binding in _bindings.Values.ToList()) binding.Apply();
        OnBindingContextChanged();
    }

    internal virtual void OnBindingContextChanged()
    {
    }
}

/// <summary>
/// Only path, mode and converter are kept. A MAUI Binding also has a source, converter parameter,
/// string format, fallback and target-null values, and none of these take effect here.
/// </summary>
sealed record Binding(string Path, BindingMode Mode, IValueConverter? Converter);

sealed class BindingExpression
{
    readonly BindableObject _target;
    readonly BindableProperty _property;
    readonly Binding _binding;
    readonly BindingMode _mode;
    readonly string[] _path;
    List<Action> _unsubscribe = [];

    internal BindingExpression(BindableObject target, BindableProperty property, Binding binding)
    {
        _target = target;
        _property = property;
        _binding = binding;
        _mode = binding.Mode == BindingMode.Default ? property.Mode : binding.Mode;
        _path = binding.Path is "" or "." ? [] : binding.Path.Split('.');
    }

    internal void Apply()
    {
        var subscriptions = _unsubscribe;
        _unsubscribe = [];
        foreach (var unsubscribe in subscriptions) unsubscribe();
        if (_mode == BindingMode.OneWayToSource)
        {
            UpdateSource(_target.GetValue(_property));
            return;
        }
        var value = _target.BindingContext;
        var resolved = value != null;
        for (var i = 0; i < _path.Length && resolved; i++)
        {
            if (value is INotifyPropertyChanged source) Listen(source, _path[i]);
            var property = value!.GetType().GetProperty(_path[i]);
            value = property?.GetValue(value);
            resolved = property != null && (value != null || i == _path.Length - 1);
        }
        if (!resolved) value = _property.Default;
        else if (_binding.Converter != null) value = _binding.Converter.Convert(value, _property.Type, null, CultureInfo.CurrentCulture);
        _target.SetValue(_property, XamlLoader.ConvertTo(value ?? _property.Default, _property.Type), false);
    }

    void Listen(INotifyPropertyChanged source, string name)
    {
        PropertyChangedEventHandler handler = (_, e) =>
        {
            if (!string.IsNullOrEmpty(e.PropertyName) && e.PropertyName != name) return;
            // A change raised on another thread is applied on the UI thread, one at a time, as MAUI's dispatcher does.
            if (UiThread.IsCurrent) Apply();
            else UiThread.Main.Post(_ => Apply(), null);
        };
        source.PropertyChanged += handler;
        _unsubscribe.Add(() => source.PropertyChanged -= handler);
    }

    internal void UpdateSource(object? value)
    {
        if (_mode is not (BindingMode.TwoWay or BindingMode.OneWayToSource) || _path.Length == 0) return;
        var owner = _target.BindingContext;
        for (var i = 0; i < _path.Length - 1 && owner != null; i++) owner = owner.GetType().GetProperty(_path[i])?.GetValue(owner);
        var property = owner?.GetType().GetProperty(_path[^1]);
        if (property == null) return;
        if (_binding.Converter != null) value = _binding.Converter.ConvertBack(value, property.PropertyType, null, CultureInfo.CurrentCulture);
        property.SetValue(owner, XamlLoader.ConvertTo(value, property.PropertyType));
    }
}
