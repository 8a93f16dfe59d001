// Stand-in for Microsoft.Maui.Controls (not served here): the controls the app's pages use. It is no renderer:
// layout and look (sizes, colours, fonts, margins, options, grid rows) are not modelled, and the XAML reader skips them.
using System.Collections;
using System.Windows.Input;

namespace Microsoft.Maui.Controls;

[ContentProperty(nameof(Children))]
public class Layout : View
{
    public Layout() => Children = new ElementCollection<View>(this);

    public IList<View> Children { get; }
}

public class StackLayout : Layout
{
}

public class Grid : Layout
{
}

public class FlexLayout : Layout
{
}

[ContentProperty(nameof(Content))]
public class ContentView : View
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

public class ScrollView : ContentView
{
    /// <summary>
    /// Nothing scrolls here: the task is already complete, while MAUI's ScrollToAsync finishes once
    /// the view has scrolled.
    /// </summary>
    public Task ScrollToAsync(double x, double y, bool animated) => Task.CompletedTask;
}

// Runs its command when IsRefreshing turns true.
public class RefreshView : ContentView
{
    public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(RefreshView), false, BindingMode.TwoWay,
        (view, _, refreshing) =>
        {
            if ((bool)refreshing! && ((RefreshView)view).Command is { } command && command.CanExecute(null)) command.Execute(null);
        });

    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(RefreshView));

    public bool IsRefreshing
    {
        get => (bool)GetValue(IsRefreshingProperty);
        set => SetValue(IsRefreshingProperty, value);
    }

    public ICommand? Command
    {
        get => (ICommand?)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }
}

public class ActivityIndicator : View
{
    /// <summary>
    /// IsRunning is a plain property here, while MAUI backs it with a bindable property; the same
    /// holds for Text on Button, Span and MenuItem, and for TextType and SelectionMode.
    /// </summary>
    public bool IsRunning { get; set; }
}

public enum TextType
{
    Text,
    Html
}

public class Label : View
{
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Label));

    FormattedString? _formattedText;

    public string? Text
    {
        get => (string?)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public TextType TextType { get; set; }

    public FormattedString? FormattedText
    {
        get => _formattedText;
        set
        {
            _formattedText = value;
            if (value != null) AddLogicalChild(value);
        }
    }
}

[ContentProperty(nameof(Spans))]
public class FormattedString : Element
{
    public FormattedString() => Spans = new ElementCollection<Span>(this);

    public IList<Span> Spans { get; }
}

public class Span : Element
{
    public Span() => GestureRecognizers = new ElementCollection<GestureRecognizer>(this);

    public string? Text { get; set; }

    public IList<GestureRecognizer> GestureRecognizers { get; }
}

public class GestureRecognizer : Element
{
}

public class TapGestureRecognizer : GestureRecognizer
{
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TapGestureRecognizer));

    public ICommand? Command
    {
        get => (ICommand?)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public void SendTapped()
    {
        if (Command?.CanExecute(null) == true) Command.Execute(null);
    }
}

public class Button : View
{
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(Button));

    public string? Text { get; set; }

    public ICommand? Command
    {
        get => (ICommand?)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public event EventHandler? Clicked;

    /// <summary>
    /// There is no IsEnabled or CommandParameter here, so the command always runs with null. MAUI
    /// passes CommandParameter.
    /// </summary>
    public void SendClicked()
    {
        if (Command?.CanExecute(null) == true) Command.Execute(null);
        Clicked?.Invoke(this, EventArgs.Empty);
    }
}

public class ImageSource
{
}

public class FileImageSource : ImageSource
{
    public string? File { get; set; }
}

public class MenuItem : Element
{
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(MenuItem));

    public string? Text { get; set; }

    public ImageSource? IconImageSource { get; set; }

    public ICommand? Command
    {
        get => (ICommand?)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public event EventHandler? Clicked;

    public void SendClicked()
    {
        if (Command?.CanExecute(null) == true) Command.Execute(null);
        Clicked?.Invoke(this, EventArgs.Empty);
    }
}

public class ToolbarItem : MenuItem
{
}

public enum SelectionMode
{
    None,
    Single
}

public enum ScrollToPosition
{
    MakeVisible
}

public class SelectionChangedEventArgs : EventArgs
{
    internal SelectionChangedEventArgs(IReadOnlyList<object> currentSelection) => CurrentSelection = currentSelection;

    public IReadOnlyList<object> CurrentSelection { get; }
}

// Makes a view per item from ItemTemplate (its logical children); ScrollTo is recorded in ScrolledToIndex.
public class CollectionView : View
{
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CollectionView),
        propertyChanged: (view, _, _) => ((CollectionView)view).MakeItems());

    /// <summary>
    /// The event args carry no previous selection, which MAUI's args do.
    /// </summary>
    public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(CollectionView), null, BindingMode.TwoWay,
        (view, _, item) => ((CollectionView)view).SelectionChanged?.Invoke(view, new SelectionChangedEventArgs(item == null ? [] : [item])));

    public static readonly BindableProperty EmptyViewProperty = BindableProperty.Create(nameof(EmptyView), typeof(object), typeof(CollectionView));

    DataTemplate? _itemTemplate;

    public IEnumerable? ItemsSource
    {
        get => (IEnumerable?)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public object? SelectedItem
    {
        get => GetValue(SelectedItemProperty);
        set => SetValue(SelectedItemProperty, value);
    }

    public object? EmptyView
    {
        get => GetValue(EmptyViewProperty);
        set => SetValue(EmptyViewProperty, value);
    }

    public SelectionMode SelectionMode { get; set; }

    public DataTemplate? ItemTemplate
    {
        get => _itemTemplate;
        set
        {
            _itemTemplate = value;
            MakeItems();
        }
    }

    public int ScrolledToIndex { get; private set; } = -1;

    public event EventHandler<SelectionChangedEventArgs>? SelectionChanged;

    public void ScrollTo(int index, int groupIndex = -1, ScrollToPosition position = ScrollToPosition.MakeVisible, bool animate = true) => ScrolledToIndex = index;

    void MakeItems()
    {
        ClearLogicalChildren();
        // Views are made only when ItemsSource or ItemTemplate is set. Later adds or removes in an
        // observable collection make no views here, unlike MAUI, which follows collection-changed
        // events.
        if (_itemTemplate == null || ItemsSource == null) return;
        foreach (var item in ItemsSource)
        {
            var view = (Element)_itemTemplate.CreateContent();
            view.BindingContext = item;
            AddLogicalChild(view);
        }
    }
}

/// <summary>
/// Carries no old or new date here, unlike MAUI's DateChangedEventArgs.
/// </summary>
public class DateChangedEventArgs : EventArgs
{
}

public class DatePicker : View
{
    /// <summary>
    /// Today's date is read once, when this class is first used, while MAUI reads it for each new
    /// picker.
    /// </summary>
    public static readonly BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(DateTime), typeof(DatePicker), DateTime.Today, BindingMode.TwoWay,
        (picker, _, _) => ((DatePicker)picker).DateSelected?.Invoke(picker, new DateChangedEventArgs()), KeepInRange);

    public static readonly BindableProperty MinimumDateProperty = BindableProperty.Create(nameof(MinimumDate), typeof(DateTime), typeof(DatePicker), new DateTime(1900, 1, 1),
        propertyChanged: MoveDateIntoRange);

    public static readonly BindableProperty MaximumDateProperty = BindableProperty.Create(nameof(MaximumDate), typeof(DateTime), typeof(DatePicker), new DateTime(2100, 12, 31),
        propertyChanged: MoveDateIntoRange);

    public DateTime Date
    {
        get => (DateTime)GetValue(DateProperty);
        set => SetValue(DateProperty, value);
    }

    public DateTime MinimumDate
    {
        get => (DateTime)GetValue(MinimumDateProperty);
        set => SetValue(MinimumDateProperty, value);
    }

    public DateTime MaximumDate
    {
        get => (DateTime)GetValue(MaximumDateProperty);
        set => SetValue(MaximumDateProperty, value);
    }

    public event EventHandler<DateChangedEventArgs>? DateSelected;

    // The date stays between the minimum and the maximum date; a new minimum or maximum moves it into range.
    static object? KeepInRange(BindableObject bindable, object? value)
    {
        var (picker, date) = ((DatePicker)bindable, (DateTime)value!);
        return date < picker.MinimumDate ? picker.MinimumDate : date > picker.MaximumDate ? picker.MaximumDate : date;
    }

    static void MoveDateIntoRange(BindableObject picker, object? oldValue, object? newValue) => picker.SetValue(DateProperty, ((DatePicker)picker).Date);
}

public abstract class WebViewSource
{
}

public class UrlWebViewSource : WebViewSource
{
    public string? Url { get; set; }
}

public class HtmlWebViewSource : WebViewSource
{
    public string? Html { get; set; }
}

public class WebNavigatingEventArgs(string url) : EventArgs
{
    public string Url { get; } = url;

    public bool Cancel { get; set; }
}

// Eval prints one line; SendNavigating plays a link followed inside the web view.
public class WebView : View
{
    public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(WebViewSource), typeof(WebView));

    public WebViewSource? Source
    {
        get => (WebViewSource?)GetValue(SourceProperty);
        set => SetValue(SourceProperty, value);
    }

    public event EventHandler<WebNavigatingEventArgs>? Navigating;

    public void Eval(string script) => StandInDevice.Record("[webview] " + script);

    public void SendNavigating(WebNavigatingEventArgs args)
    {
        Navigating?.Invoke(this, args);
        if (!args.Cancel) Source = new UrlWebViewSource { Url = args.Url };
    }
}
