/*
 * A header view whose only content is a label showing AppResources.TitleApp.
 */
namespace CatholicDailyReadings.Controls;

public class FlyoutHeader : ContentView
{
    public FlyoutHeader()
    {
        Content = new Label { Text = AppResources.TitleApp };
    }
}
