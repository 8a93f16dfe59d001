/*
 * Holds the flags that show or hide the shell's text readings, reflections, readings link, audio
 * readings, prayers and online masses entries. The bindable properties come from the
 * ObservableProperty source generator.
 */
using CatholicDailyReadings.Library.Resources;
using CommunityToolkit.Mvvm.ComponentModel;
using ValroTra.Essentials.Ads.MAUI;
using ValroTra.Essentials.MAUI.Store;

namespace CatholicDailyReadings.ViewModels;

public partial class ShellViewModel : CdrViewModelBase
{
    [ObservableProperty]
    bool textReadingsIsVisible;
    [ObservableProperty]
    bool reflectionsIsVisible;
    [ObservableProperty]
    bool textReadingsLinkIsVisible;
    [ObservableProperty]
    bool audioReadingsIsVisible;
    [ObservableProperty]
    bool prayersIsVisible;
    [ObservableProperty]
    bool onlineMassesIsVisible;

    public ShellViewModel(StoreService storeService)
        : base(storeService)
    {
        // All six flags start false; onlineMassesIsVisible gets false from its field default.
        TextReadingsIsVisible = false;
        AudioReadingsIsVisible = false;
        PrayersIsVisible = false;
        ReflectionsIsVisible = false;
        TextReadingsLinkIsVisible = false;
    }
}
