/*
 * Android activity that sets up the media, Essentials, Forms and Material libraries, picks the tab
 * and toolbar layouts, registers the purchase provider and review-prompt thresholds, then loads
 * the shared App. Permission results are passed to Essentials before the base handler.
 */
using System;
using Android.App;
using Android.OS;
using Android.Content.PM;
using Android.Runtime;
using Xamarin.Forms.Platform.Android;
using Xamarin.Essentials;
using GalaSoft.MvvmLight.Ioc;
using CatholicDailyReadings.Library.Interfaces;
using MediaManager;
using Xamarin.Forms;


namespace CatholicDailyReadings.Droid
{
    /// <summary>
    /// Orientation and screen-size changes are declared as handled, so rotating does not recreate
    /// the activity and rerun OnCreate.
    /// </summary>
    [Activity(Label = "Catholic Daily Readings", Icon = "@drawable/icon", MainLauncher = false, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            CrossMediaManager.Current.Init(this);
            Xamarin.Essentials.Platform.Init(this, bundle);
            Forms.Init(this, bundle);
            Xamarin.Forms.FormsMaterial.Init(this, bundle);

            Xamarin.Forms.Platform.Android.FormsAppCompatActivity.TabLayoutResource = Resource.Layout.HoloTabLayout;
            Xamarin.Forms.Platform.Android.FormsAppCompatActivity.ToolbarResource = Resource.Layout.HoloToolbarLayout;

            // Registered before LoadApplication, so the binding is already in the container when
            // App is constructed.
            SimpleIoc.Default.Register<IPurchaseProvider, Implementations.PurchaseProvider>();

            //Audit app for prompting for review
            AuditApp.Android.AndroidPlaystoreAudit.Instance.UsesUntilPrompt = 5;
            AuditApp.Android.AndroidPlaystoreAudit.Instance.TimeUntilPrompt = new TimeSpan(5, 0, 0, 0); //5 days
            // Both thresholds are set before Run is called with this activity.
            AuditApp.Android.AndroidPlaystoreAudit.Instance.Run(this);
            LoadApplication(new App());
        }


        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            // Essentials sees the results first, so its pending permission requests can complete.
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
