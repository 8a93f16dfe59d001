/*
 * Lists audio readings from the view model and opens the chosen reading's URL in the browser,
 * tracking an analytics event. When the view model reports a new IndexOfToday, the list scrolls to
 * that item. Each time the page appears, it starts a refresh if no reading is selected and clears
 * the selection.
 */
using System.ComponentModel;
using CatholicDailyReadings.Library.Resources;
using CatholicDailyReadings.ViewModels;
using Microsoft.AppCenter.Analytics;
using Microsoft.Extensions.Logging;

namespace CatholicDailyReadings.Views;

public partial class AudioReadingsPage : ContentPage
{
	private readonly ILogger _logger;
	private readonly AudioReadingsViewModel _viewModel;

	public AudioReadingsPage( ILogger logger, AudioReadingsViewModel viewModel )
	{
		InitializeComponent();

		_logger = logger;

		_viewModel = viewModel;

		Title = AppResources.TitleAudioReadings;

		BindingContext = _viewModel;

		readingsCollection.SelectionChanged += ReadingsCollection_SelectionChanged_Async;

		_viewModel.PropertyChanged += ViewModel_PropertyChanged;
	}

	private async void ReadingsCollection_SelectionChanged_Async( object sender, SelectionChangedEventArgs e )
	{
		// Clearing the selection in OnAppearing raises this event with an empty selection; this
		// check skips it, so nothing is tracked or opened.
		if ( e.CurrentSelection?.Count > 0 )
		{
			Analytics.TrackEvent( "PlayAudioReading" );

			if ( _viewModel.SelectedReading != null )
			{
				await Browser.OpenAsync( _viewModel.SelectedReading.Url );
			}
		}
	}

	private void ViewModel_PropertyChanged( object? sender, PropertyChangedEventArgs e )
	{
		// A negative IndexOfToday is skipped and causes no scroll.
		if ( !string.IsNullOrEmpty( e.PropertyName )
			&& e.PropertyName.Equals( nameof( AudioReadingsViewModel.IndexOfToday ) )
			&& _viewModel.IndexOfToday >= 0 )
		{
			readingsCollection.ScrollTo( _viewModel.IndexOfToday, position: ScrollToPosition.MakeVisible, animate: true );
		}
	}

	protected override void OnAppearing()
	{
		base.OnAppearing();

		_logger.LogInformation( nameof( AudioReadingsPage ) );

		if ( _viewModel.SelectedReading == null )
		{
			// A RefreshView runs its bound command when IsRefreshing becomes true.
			refreshView.IsRefreshing = true;
		}

		readingsCollection.SelectedItem = null;
	}
}
