/*
 * A static locator that fills the default MvvmLight SimpleIoc container once, from the static
 * constructor, and exposes each view model as a property that XAML bindings can use. Outside
 * design mode, four web API clients are built on one shared HttpClient and registered as factories
 * that return those exact instances. The view models are registered by type, and the property
 * getters resolve them from the container on demand.
 */
using CatholicDailyWebApiClient;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using System.Net;
using System.Net.Http;

namespace CatholicDailyReadings.ViewModels
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// </summary>
    public class ViewModelLocator
    {
        static ViewModelLocator()
        {
            // In the designer this block is skipped, so no HTTP handler or API client is created
            // there.
            if (!ViewModelBase.IsInDesignModeStatic)
            {
                // PreAuthenticate lets the handler send the credentials on later requests without
                // first waiting for an authentication challenge.
                var handler = new HttpClientHandler
                {
                    Credentials = new NetworkCredential("YOUR_BASIC_AUTH_SECRET", "YOUR_BASIC_AUTH_SECRET"),
                    PreAuthenticate = true
                };
                // Decompression is only turned on where the platform handler reports that it
                // supports it.
                if (handler.SupportsAutomaticDecompression)
                {
                    handler.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                }
                // The four clients share this single HttpClient, so they also share its handler,
                // its credentials and its connections.
                var cdrHttpClient = new HttpClient(handler);
                var omc = new OnlineMassesClient(cdrHttpClient);
                // The lambda returns the captured instance, so the container hands out this exact
                // client instead of constructing a new one.
                SimpleIoc.Default.Register(() => omc);
                var rc = new ReflectionsClient(cdrHttpClient);
                SimpleIoc.Default.Register(() => rc);
                var arc = new AudioReadingsClient(cdrHttpClient);
                SimpleIoc.Default.Register(() => arc);
                var trc = new TextReadingsClient(cdrHttpClient);
                SimpleIoc.Default.Register(() => trc);
            }

            // When registered by type, each view model is only constructed on its first
            // GetInstance call.
            SimpleIoc.Default.Register<TextReadingsViewModel>();
            SimpleIoc.Default.Register<PrayersViewModel>();
            SimpleIoc.Default.Register<AudioReadingsViewModel>();
            SimpleIoc.Default.Register<OnlineMassesViewModel>();
            SimpleIoc.Default.Register<ReflectionsViewModel>();
        }

        /// <summary>
        /// Initializes a new instance of the ViewModelLocator class.
        /// </summary>
        public ViewModelLocator()
        {
        }

        /// <summary>
        /// Gets the TextReadingsViewModel property;
        /// </summary>
        public TextReadingsViewModel TextReadings
        {
            get
            {
                // GetInstance without a key returns the container's cached instance, so every read
                // of this property yields the same view model.
                return SimpleIoc.Default.GetInstance<TextReadingsViewModel>();
            }
        }

        public PrayersViewModel Prayers
        {
            get
            {
                return SimpleIoc.Default.GetInstance<PrayersViewModel>();
            }
        }

        public AudioReadingsViewModel AudioReadings
        {
            get
            {
                return SimpleIoc.Default.GetInstance<AudioReadingsViewModel>();
            }
        }

        public OnlineMassesViewModel OnlineMasses
        {
            get
            {
                return SimpleIoc.Default.GetInstance<OnlineMassesViewModel>();
            }
        }

        public ReflectionsViewModel Reflections
        {
            get
            {
                return SimpleIoc.Default.GetInstance<ReflectionsViewModel>();
            }
        }

        public static void Cleanup()
        {
        }
    }
}
