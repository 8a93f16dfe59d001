/*
 * Loads dated reflection readings and works out which one belongs to today. RefreshAsync fetches
 * only with internet access, replaces the list, and then sets IndexOfToday by searching the new
 * list. When the fetch fails, neither the list nor the index changes, so the index still matches
 * the list it was computed from.
 */
using System;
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
    public partial class ReflectionsViewModel : CdrViewModelBase
    {
        private readonly ReflectionsClient _reflectionsClient;

        public ReflectionsViewModel(ReflectionsClient reflectionsClient, StoreService storeService) : base(storeService)
        {
            _reflectionsClient = reflectionsClient;
            Readings = new List<Reading>();
        }
        
        [ObservableProperty] private List<Reading> _readings;
        
        [ObservableProperty] private Reading _selectedReading;
        
        /// <summary>
        /// Position of today's reading in Readings, or -1 when none matches; it is 0 before any
        /// refresh succeeds.
        /// </summary>
        [ObservableProperty] private int _indexOfToday;

        [RelayCommand]
        public async Task RefreshAsync()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    IsRefreshing = true;
                    StatusMessage = AppResources.LabelRefreshing;
                    var reflections = await _reflectionsClient.GetAsync();
                    Readings = reflections.ToList();
                    // Readings without a date are skipped; for example, with readings dated
                    // yesterday, today and tomorrow the result is 1, and with no reading for today
                    // it is -1.
                    IndexOfToday = Readings.FindIndex(i => i.Date != null && i.Date.Value.Equals(DateTimeOffset.Now.Date));
                }
                catch (System.Exception e)
                {
                    Trace.TraceError("Get reflections exception: " + e.Message);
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
