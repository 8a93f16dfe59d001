/*
 * Loads the list of online Masses for display and tracks which one is selected. RefreshAsync
 * fetches only when the device reports internet access, replaces the whole list on success, and
 * clears the refreshing state and status text in its finally block whether the fetch succeeds or
 * fails.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using CatholicDailyReadings.Library.Resources;
using CatholicDailyWebApi.Client;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ValroTra.Essentials.MAUI.Store;
using Microsoft.Maui.Networking;

namespace CatholicDailyReadings.ViewModels
{
    public partial class OnlineMassesViewModel : CdrViewModelBase
    {
        private readonly OnlineMassesClient _onlineMassesClient;

        public OnlineMassesViewModel(OnlineMassesClient onlineMassesClient, StoreService storeService) : base(storeService)
        {
            _onlineMassesClient = onlineMassesClient;
            // Starting with an empty list keeps bindings from seeing null before the first
            // refresh.
            Masses = new List<CalendarEvent>();
        }
        
        [ObservableProperty] private List<CalendarEvent> _masses;
        
        [ObservableProperty] private CalendarEvent _selectedMass;

        [RelayCommand]
        public async Task RefreshAsync()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    IsRefreshing = true;
                    StatusMessage = AppResources.LabelRefreshing;
                    var masses = await _onlineMassesClient.GetAsync();
                    // Assigning a new list, rather than filling the old one, is what raises the
                    // change notification for Masses.
                    Masses = masses.ToList();
                }
                catch (System.Exception e)
                {
                    // On failure the previous list is kept and only a trace entry records the
                    // error.
                    Trace.TraceError("Get online masses exception: " + e.Message);
                }
                finally
                {
                    IsRefreshing = false;
                    StatusMessage = string.Empty;
                }
            }
            else
            {
                StatusMessage =  AppResources.LabelNoInternet;
            }
        }
    }

}
