/*
 * Receives a title and URL through navigation query parameters and hands both back URL-decoded:
 * the URL each time it is read, the title when the page appears.
 */
using System.Web;

namespace CatholicDailyReadings.Views;

[QueryProperty(nameof(Title), "title")]
[QueryProperty(nameof(Url), "url")]
public class PlayerPage : ContentPage
{
    string _url;
    public PlayerPage()
    {
        _url = string.Empty;
    }

    //#region properties
    public string Url
    {
        get
        {
            // Only the getter decodes, so the stored value stays as received; for example "a%20b"
            // is read back as "a b".
            return HttpUtility.UrlDecode(_url);
        }
        set
        {
            _url = value;
        }
    }
    //#endregion properties

    protected override void OnAppearing()
    {
        base.OnAppearing();
        Title = HttpUtility.UrlDecode(Title);
    }
}
