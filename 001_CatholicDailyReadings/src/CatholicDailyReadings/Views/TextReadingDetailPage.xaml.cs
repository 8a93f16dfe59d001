using System.Xml.Serialization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CatholicDailyReadings.ViewModels;
using CatholicDailyReadingsLibrary.Resources;
using CatholicDailyReadings.Helpers;

namespace CatholicDailyReadings.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextReadingDetailPage : ContentPage
    {
        private readonly TextReadingsViewModel _viewModel;

        public TextReadingDetailPage()
        {
            InitializeComponent();
            Title = AppResources.TitleReading;
            _viewModel = App.Locator.TextReadings;
            BindingContext = _viewModel;

            SetupToolbar();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            _viewModel.StopSpeakingCommand.Execute(null);
        }

        private void SetupToolbar()
        {
            foreach (var tb in ToolbarHelper.GetTextReadingsToolbarItems())
            {
                ToolbarItems.Add(tb);
            }
        }
    }
}
