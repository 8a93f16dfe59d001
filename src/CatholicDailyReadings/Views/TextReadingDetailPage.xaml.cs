/*
 * Shows one reading page bound to the view model it is given, with toolbar items for speaking,
 * stopping speech and sharing. Stopping speech when the page leaves the screen uses that same view
 * model instance.
 */
using System.Xml.Serialization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using CatholicDailyReadings.ViewModels;
using CatholicDailyReadings.Library.Resources;
using CatholicDailyReadings.Helpers;

namespace CatholicDailyReadings.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextReadingDetailPage : ContentPage
    {
        private readonly TextReadingsViewModel _viewModel;

        public TextReadingDetailPage(TextReadingsViewModel viewModel)
        {
            InitializeComponent();
            Title = AppResources.TitleReading;
            _viewModel = viewModel;
            BindingContext = _viewModel;

            SetupToolbar();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Stops any speech still running after the user navigates away, passing no command
            // parameter.
            _viewModel.StopSpeakingCommand.Execute(null);
        }

        private void SetupToolbar()
        {
            // Items are added in the order the helper returns them.
            foreach (var tb in ToolbarHelper.GetSpeakAndShareToolbar(_viewModel.SpeakCommand, _viewModel.StopSpeakingCommand, _viewModel.ShareReadingsCommand))
            {
                ToolbarItems.Add(tb);
            }
        }
    }
}
