// Stand-in for Microsoft.Maui.Controls (not served here): pages, Shell navigation (routes, queries, [QueryProperty], back), the application and its window.
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Hosting;

namespace Microsoft.Maui.Controls;

public interface INavigation
{
    Task PushAsync(Page page);
}

public class Page : VisualElement
{
    public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(Page));

    public Page() => ToolbarItems = new ElementCollection<ToolbarItem>(this);

    public string? Title { get; set; }

    public bool IsBusy
    {
        get => (bool)GetValue(IsBusyProperty);
        set => SetValue(IsBusyProperty, value);
    }

    public IList<ToolbarItem> ToolbarItems { get; }

    /// <summary>
    /// Every page shares the current Shell's stack here, while in MAUI each page has its own
    /// navigation proxy.
    /// </summary>
    public INavigation Navigation => Shell.Current;

    protected virtual void OnAppearing()
    {
    }

    protected virtual void OnDisappearing()
    {
    }

    internal virtual void Show() => Appear();

    // The handlers registered for the views shown are made and mapped before the page appears.
    internal void Appear()
    {
        if (Application.Services?.GetService<MauiHandlersCollection>() is { } handlers) Connect(this, handlers);
        OnAppearing();
    }

    internal void Disappear() => OnDisappearing();

    static void Connect(Element element, MauiHandlersCollection handlers)
    {
        if (element is View { Handler: null } view && handlers.Find(view.GetType()) is { } type)
            (view.Handler = (ViewHandler)Activator.CreateInstance(type)!).Connect(view);
        foreach (var child in element.LogicalChildren) Connect(child, handlers);
    }
}

[ContentProperty(nameof(Content))]
public class ContentPage : Page
{
    View? _content;

    public View? Content
    {
        get => _content;
        set
        {
            _content = value;
            if (value != null) AddLogicalChild(value);
        }
    }
}

public static class Device
{
    public const string Android = "Android";
    public const string iOS = "iOS";
    public const string UWP = "UWP";

    public static string RuntimePlatform => Microsoft.Maui.Devices.DeviceInfo.Platform.ToString();
}

public static class NavigationPage
{
    public static void SetBackButtonTitle(BindableObject page, string? value)
    {
    }
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class QueryPropertyAttribute(string name, string queryId) : Attribute
{
    internal string Name { get; } = name;

    internal string QueryId { get; } = queryId;
}

public static class Routing
{
    static readonly Dictionary<string, Type> Routes = new();

    public static void RegisterRoute(string route, Type type) => Routes[route] = type;

    internal static Page Create(string route) => (Page)new DataTemplate(Routes[route]).CreateContent();
}

[ContentProperty(nameof(Items))]
public class FlyoutItem : Element
{
    public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(FlyoutItem), true);

    public FlyoutItem() => Items = new ElementCollection<ShellContent>(this);

    public string? Title { get; set; }

    public bool IsVisible
    {
        get => (bool)GetValue(IsVisibleProperty);
        set => SetValue(IsVisibleProperty, value);
    }

    public IList<ShellContent> Items { get; }
}

public class ShellContent : Element
{
    public DataTemplate? ContentTemplate { get; set; }
}

// Items holds the flyout items and menu items in the order of the XAML; CurrentPage is the top of the navigation stack.
[ContentProperty(nameof(Items))]
public class Shell : Page, INavigation
{
    readonly List<Page> _stack = [];
    FlyoutItem? _currentItem;
    object? _flyoutHeader;

    public Shell() => Items = new ElementCollection<Element>(this);

    public static Shell Current { get; private set; } = null!;

    public IList<Element> Items { get; }

    public object? FlyoutHeader
    {
        get => _flyoutHeader;
        set
        {
            _flyoutHeader = value;
            if (value is Element element) AddLogicalChild(element);
        }
    }

    public Page? CurrentPage => _stack.LastOrDefault();

    public FlyoutItem? CurrentItem
    {
        get => _currentItem;
        set
        {
            var old = CurrentPage;
            _currentItem = value;
            _stack.Clear();
            // A new page is made each time an item is chosen, and the stack is cleared. MAUI's
            // ShellContent keeps the page it made and reuses it.
            _stack.Add((Page)value!.Items[0].ContentTemplate!.CreateContent());
            Switch(old);
        }
    }

    // "route?key=value&…" pushes the route's page, made through the app's services, with its query properties set; ".." goes back.
    public Task GoToAsync(string state)
    {
        var old = CurrentPage;
        if (state == "..")
        {
            if (_stack.Count > 1) _stack.RemoveAt(_stack.Count - 1);
        }
        else
        {
            // Only a single registered route name is understood. MAUI's absolute "//" routes and
            // multi-segment routes are not parsed here.
            var parts = state.Split('?', 2);
            var page = Routing.Create(parts[0]);
            if (parts.Length > 1) ApplyQuery(page, parts[1]);
            _stack.Add(page);
        }
        Switch(old);
        return Task.CompletedTask;
    }

    Task INavigation.PushAsync(Page page)
    {
        var old = CurrentPage;
        _stack.Add(page);
        Switch(old);
        return Task.CompletedTask;
    }

    internal override void Show()
    {
        Current = this;
        CurrentItem = Items.OfType<FlyoutItem>().First(item => item.IsVisible);
    }

    void Switch(Page? old)
    {
        if (old == CurrentPage) return;
        old?.Disappear();
        CurrentPage?.Appear();
    }

    // MAUI unescapes each query value once.
    static void ApplyQuery(Page page, string query)
    {
        var values = query.Split('&').Select(pair => pair.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair.Length > 1 ? Uri.UnescapeDataString(pair[1]) : "");
        // Only [QueryProperty] is applied. MAUI also passes the query to a page or binding context
        // that implements IQueryAttributable.
        foreach (var attribute in page.GetType().GetCustomAttributes<QueryPropertyAttribute>(true))
            if (values.TryGetValue(attribute.QueryId, out var value)) page.GetType().GetProperty(attribute.Name)!.SetValue(page, value);
    }
}

public class Application : Element
{
    internal static IServiceProvider? Services;

    public Application() => Current = this;

    public static Application? Current { get; private set; }

    /// <summary>
    /// The base throws here, while MAUI's default wraps MainPage in a window, and this stub has no
    /// MainPage.
    /// </summary>
    protected internal virtual Window CreateWindow(IActivationState? activationState) => throw new NotSupportedException();

    protected internal virtual void OnStart()
    {
    }

    protected virtual void OnSleep()
    {
    }

    protected virtual void OnResume()
    {
    }
}

public class Window(Page page)
{
    public Page Page { get; } = page;
}
