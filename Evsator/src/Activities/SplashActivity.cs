using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using I18N.West;

using Autofac;
using Evsator.Native;
using Xamarin.Essentials;
using TechnologySolutions.Rfid.AsciiProtocol.Extensions;
using Android.Webkit;

namespace Evsator.Activities
{
    /// <summary>
    /// NoHistory drops the splash from the back stack once it is left.
    /// </summary>
    [Activity(Theme = "@style/Theme.Splash", MainLauncher = true, NoHistory = true, ScreenOrientation = ScreenOrientation.FullUser)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            
            SetContentView(Resource.Layout.activity_splash);

            // The container and barcode scanners are set up before MainActivity starts, so they
            // exist when services are resolved.
            Start();

#if DEBUG
            WebView.SetWebContentsDebuggingEnabled(true);
#endif

            Finish();
           
            StartActivity(typeof(MainActivity));
        }


        private static void Start()
        {
            // Instantiating CP437 forces I18N.West to load, so it appears in the assembly list
            // scanned below.
            var codePage = new CP437();
            // A setup failure is rethrown, so the app stops here instead of in MainActivity.
            try
            {
                var containerBuilder = new ContainerBuilder();
                containerBuilder.Register(AppDomain.CurrentDomain.GetAssemblies());

                RegisterResources(containerBuilder);
                RegisterThirdPartyComponents(containerBuilder);

                var container = containerBuilder.Build();

                NativeApplication.Start(container);
                NativeApplication.Current.InitializeBarcodeScanners();
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void RegisterResources(ContainerBuilder containerBuilder)
        {
            // One ResourceContainer type serves all three resource interfaces; each resolution
            // creates a new instance.
            containerBuilder.RegisterType<ResourceContainer>().As<Evsator.AndroidResource.IResourceId>();
            containerBuilder.RegisterType<ResourceContainer>().As<Evsator.AndroidResource.IResourceLayout>();
            containerBuilder.RegisterType<ResourceContainer>().As<Evsator.AndroidResource.IResourceString>();
        }

        private static void RegisterThirdPartyComponents(ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<ReaderConnectionManager>().As<IReaderConnectionManager>();
        }
    }
}
