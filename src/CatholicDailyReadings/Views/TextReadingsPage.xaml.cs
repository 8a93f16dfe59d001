/*
 * Code-behind for the daily text readings page. The injected view model is the binding context and
 * supplies the speak, stop-speaking and share commands for the toolbar. The page clears the list
 * selection at startup, after each date refresh and on every appearance, and scrolls back to the
 * top when the list's items source changes. Selecting a reading opens a detail page, and leaving
 * the page stops speech.
 */
using CatholicDailyReadings.Helpers;
using CatholicDailyReadings.ViewModels;

using CatholicDailyReadings.Library.Resources;

using System;
using System.ComponentModel;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace CatholicDailyReadings.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TextReadingsPage : ContentPage
	{
		private readonly TextReadingsViewModel _viewModel;

		public TextReadingsPage(TextReadingsViewModel viewModel)
		{
			InitializeComponent();

			_viewModel = viewModel;

			BindingContext = _viewModel;

			Title = AppResources.TitleDailyReadings;

			SetupToolbar();

			readingsCollection.SelectionChanged += TextReadingCollection_SelectionChanged;
			readingsCollection.PropertyChanged += ReadingsCollection_PropertyChanged;
			datePicker.DateSelected += DatePicker_DateSelected;
			// Setting this to null raises SelectionChanged with an empty selection, which the
			// handler ignores, so no navigation happens.
			readingsCollection.SelectedItem = null;

			shareAppButton.Text = AppResources.ButtonShareAppText;
			onlineMassButton.Text = AppResources.TitleOnlineMasses;
		}


		private async void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
		{
			await _viewModel.RefreshAsync();
			// Clearing after the refresh lets the same reading be tapped again to reopen it.
			readingsCollection.SelectedItem = null;
		}

		private void ReadingsCollection_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// New readings were bound, so the view jumps to the top; the scroll task is not
			// awaited.
			if (e.PropertyName.Equals("ItemsSource"))
			{
				readingScrollView.ScrollToAsync(0, 0, false);
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			readingsCollection.SelectedItem = null;
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Stops text-to-speech so reading aloud does not continue after the page is left.
			_viewModel.StopSpeakingCommand.Execute(null);
		}

		private async void TextReadingCollection_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// In single-reading mode a selection does not navigate, and the detail page shares
			// this view model.
			if (e.CurrentSelection?.Count > 0 && !_viewModel.IsSingleReading)
			{
				await Navigation.PushAsync(new TextReadingDetailPage(_viewModel));
			}
		}

		void SetupToolbar()
		{
			foreach (var item in ToolbarHelper.GetSpeakAndShareToolbar(_viewModel.SpeakCommand, _viewModel.StopSpeakingCommand, _viewModel.ShareReadingsCommand))
			{
				ToolbarItems.Add(item);
			}
		}

		async void Mass_Button_Clicked(System.Object sender, System.EventArgs e)
		{
			await Shell.Current.GoToAsync("onlinemasses");
		}
	}
}
