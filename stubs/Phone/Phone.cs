// Stand-in for the Android phone that hosts the app (no Android build runs here). It does the host's part and no more:
// starts the web API stand-in in this process (unless CATHOLIC_DAILY_API_URL is set) and points the app at it, creates
// MainApplication and launches MainActivity as Android does, runs typed commands on the screen and prints the screen as text.
// The app starts, and each command runs, on the device's UI thread; a command that doesn't fit the screen is answered with one line.
using System.Globalization;
using System.Text;
using Android.Runtime;
using CatholicDailyWebApi;
using Microsoft.AspNetCore.Builder;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;

namespace CatholicDailyReadings.StandIns;

public sealed class Phone
{
    const string ApiUrlVariable = "CATHOLIC_DAILY_API_URL";

    WebApplication? _webApi;

    public const string Commands = "tap NAME|TEXT, select LIST INDEX, date PICKER yyyy-MM-dd, refresh, navigate WEBVIEW URL, back, flyout, offline, online, quit";

    public static async Task<Phone> StartAsync()
    {
        var phone = new Phone();
        if (Environment.GetEnvironmentVariable(ApiUrlVariable) is null)
        {
            phone._webApi = await WebApiServer.StartAsync("http://127.0.0.1:0");
            Environment.SetEnvironmentVariable(ApiUrlVariable, phone._webApi.Urls.First() + "/");
        }

        return await StandInDevice.OnUiThreadAsync(() =>
        {
            // Android's runtime passes a real Java handle here; this host passes IntPtr.Zero,
            // which the MauiApplication stub's constructor ignores.
            new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
            new MainActivity().OnCreate();
            return phone;
        });
    }

    public Task StopAsync() => _webApi?.StopAsync() ?? Task.CompletedTask;

    public static Page Page => Shell.Current.CurrentPage!;

    public async Task<string> RunAsync(string command)
    {
        try
        {
            var flyout = await StandInDevice.OnUiThreadAsync(() => Run(command));
            return flyout ?? await SettleAsync();
        }
        catch (ArgumentException e)
        {
            return e.Message;
        }
    }

    // Returns the flyout or the commands when asked for; null when the screen is to be printed once settled.
    async Task<string?> Run(string command)
    {
        var words = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        var argument = string.Join(' ', words.Skip(1));
        string Word(int index) => index < words.Length ? words[index] : throw new ArgumentException($"{words[0]}: a word is missing. Commands: {Commands}");
        switch (words[0])
        {
            case "tap":
                Tap(argument.Length > 0 ? argument : Word(1));
                break;
            case "select":
                var list = Find<CollectionView>(Word(1));
                var items = list.ItemsSource?.Cast<object>().ToList() ?? [];
                list.SelectedItem = int.TryParse(Word(2), out var index) && index >= 0 && index < items.Count
                    ? items[index]
                    : throw new ArgumentException($"{words[1]} has no item {words[2]}; it has {items.Count} items.");
                break;
            case "date":
                var picker = Find<DatePicker>(Word(1));
                picker.Date = DateTime.TryParseExact(Word(2), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
                    ? date
                    : throw new ArgumentException($"{words[2]} is not a date of the form yyyy-MM-dd.");
                break;
            case "refresh":
                (Descendants(Page).OfType<RefreshView>().FirstOrDefault() ?? throw new ArgumentException("Nothing to refresh on this page.")).IsRefreshing = true;
                break;
            case "navigate":
                Find<WebView>(Word(1)).SendNavigating(new WebNavigatingEventArgs(Word(2)));
                break;
            case "back":
                await Shell.Current.GoToAsync("..");
                break;
            case "flyout":
                // The flyout's contents are printed instead of being opened; unlike on a device,
                // Shell's FlyoutIsPresented is left as it was.
                return Flyout();
            case "offline":
            case "online":
                // Only the flag changes. Phone ignores ConnectivityChanged handlers, so unlike
                // MAUI Connectivity on a device, no change event is raised, and the app sees the
                // new state only when it next reads NetworkAccess.
                StandInDevice.NetworkAccess = words[0] == "online" ? NetworkAccess.Internet : NetworkAccess.None;
                break;
            default:
                return "Commands: " + Commands;
        }
        return null;
    }

    // Waits until the page's view model is not refreshing and the screen has stayed the same for 1.5 s (the daily
    // readings load on their view model's timer, a second after it is made), 15 s at most.
    public async Task<string> SettleAsync()
    {
        var screen = await StandInDevice.OnUiThreadAsync(Screen);
        for (int i = 0, same = 0; i < 150 && same < 15; i++)
        {
            await Task.Delay(100);
            var next = await StandInDevice.OnUiThreadAsync(Screen);
            same = next == screen && !IsRefreshing() ? same + 1 : 0;
            screen = next;
        }
        return screen;
    }

    static bool IsRefreshing() => Page.BindingContext?.GetType().GetProperty("IsRefreshing")?.GetValue(Page.BindingContext) is true;

    static T Find<T>(string name) where T : class =>
        Page.FindByName(name) as T ?? throw new ArgumentException($"No {typeof(T).Name} named {name} on this page.");

    void Tap(string target)
    {
        // The search also finds hidden elements, which a finger on a device could not reach.
        var element = Page.FindByName(target) as Element
            ?? Descendants(Page).Concat(Page.ToolbarItems).FirstOrDefault(e => Text(e) == target)
            ?? Shell.Current.Items.FirstOrDefault(e => e.StyleId == target || Text(e) == target)
            ?? throw new ArgumentException($"Nothing to tap named or titled {target}.");
        switch (element)
        {
            case Button button:
                button.SendClicked();
                break;
            case MenuItem item:
                item.SendClicked();
                break;
            case FlyoutItem item:
                Shell.Current.CurrentItem = item;
                break;
            case Span span:
                foreach (var tap in span.GestureRecognizers.OfType<TapGestureRecognizer>()) tap.SendTapped();
                break;
        }
    }

    public static string Screen()
    {
        var screen = new StringBuilder($"== {Page.Title} ==\n");
        if (Page.ToolbarItems.Count > 0)
            screen.AppendLine("toolbar: " + string.Join(" ", Page.ToolbarItems.Select(item => $"[{item.Text}]")));
        Print(Page, screen);
        return screen.ToString();
    }

    static void Print(Element element, StringBuilder screen)
    {
        if (element is VisualElement { IsVisible: false } or ToolbarItem) return;
        var name = element.StyleId is null ? "" : element.StyleId + ": ";
        switch (element)
        {
            case CollectionView list:
                var items = list.LogicalChildren.Select((item, i) => $"  {i}. " + string.Join(" ", Descendants(item).Prepend(item).Select(Text).OfType<string>())).ToList();
                if (list.ScrolledToIndex >= 0) name = $"{list.StyleId} (scrolled to {list.ScrolledToIndex}): ";
                screen.AppendLine(name + (items.Count > 0 ? "\n" + string.Join("\n", items) : $"(empty) {list.EmptyView}"));
                return;
            case WebView web:
                screen.AppendLine(name + web.Source switch
                {
                    UrlWebViewSource url => url.Url,
                    HtmlWebViewSource html => Shorten(html.Html),
                    _ => "",
                });
                return;
            case DatePicker picker:
                screen.AppendLine(name + picker.Date.ToString("yyyy-MM-dd"));
                return;
        }
        if (Text(element) is { } text) screen.AppendLine(name + text);
        foreach (var child in element.LogicalChildren) Print(child, screen);
    }

    string Flyout()
    {
        var shell = Shell.Current;
        var flyout = new StringBuilder("== flyout ==\n");
        if (shell.FlyoutHeader is Element header) Print(header, flyout);
        foreach (var item in shell.Items.Where(item => item is not FlyoutItem { IsVisible: false }))
            flyout.AppendLine((item is MenuItem ? "menu: " : "item: ") + Text(item));
        return flyout.ToString();
    }

    static string? Text(Element element) => element switch
    {
        Label label => label.Text,
        Button button => button.Text,
        Span span => string.IsNullOrEmpty(span.Text) ? null : span.Text,
        MenuItem item => item.Text,
        FlyoutItem item => item.Title,
        _ => null,
    };

    static string Shorten(string? text) => text is null || text.Length <= 100 ? text ?? "" : text[..100] + "…";

    static IEnumerable<Element> Descendants(Element element) =>
        element.LogicalChildren.SelectMany(child => Descendants(child).Prepend(child));
}
