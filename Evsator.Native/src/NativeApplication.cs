/*
 * Holds the process-wide application object, which wraps the Autofac container and exposes
 * resolution to the native layer. Start must run once with the built container. It writes the SSO
 * redirect settings and then publishes the instance through Current, which ContainerExtensions
 * binds to IApplication. CommandRunner looks up commands through the named overload that takes
 * parameters.
 */
using System;
using System.Collections.Generic;
using Autofac;
using Autofac.Core;
using Evsator.Native.Barcode;
using Evsator.Native.Settings;

namespace Evsator.Native
{
    public class NativeApplication : IApplication
    {
        private readonly IContainer _container;

        private const string AuthRedirectUri = "evsator://sso-callback";
        private const string AuthSilentRefreshUri = "evsator://sso-callback/silent-refresh";

        public static NativeApplication Current { get; private set; }

        public static void Start(IContainer container)
        {
            var application = new NativeApplication(container);
            // The settings are stored before Current is assigned, so anything that obtains the
            // application through Current finds the redirect URIs already written.
            SetSsoSettings(container);
            Current = application;
        }

        private NativeApplication(IContainer container)
        {
            _container = container;
        }

        public void InitializeBarcodeScanners()
        {
            // Resolving IEnumerable yields every registered IBarcodeScanner, or an empty sequence
            // if none is registered. Each scanner is connected in turn.
            var barcodeScanners = _container.Resolve<IEnumerable<IBarcodeScanner>>();
            foreach (var barcodeScanner in barcodeScanners)
            {
                barcodeScanner.Connect();
            }
        }

        public T Resolve<T>()
        {
            return _container.Resolve<T>();
        }

        public T ResolveNamed<T>(string name)
        {
            return _container.ResolveNamed<T>(name);
        }

        /// <summary>
        /// Unlike the overload above, this one swallows any resolution failure, including an
        /// unknown name or a constructor that throws, and returns default(T). For reference types
        /// that is null, which CommandRunner treats as command not found.
        /// </summary>
        public T ResolveNamed<T>(string name, params Parameter[] parameters)
        {
            try
            {
                return _container.ResolveNamed<T>(name, parameters);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>
        /// NativeBridgeFileInjector later reads these fixed URIs back and writes them into the web
        /// app's configuration.
        /// </summary>
        private static void SetSsoSettings(IComponentContext container)
        {
            var internalSettings = container.Resolve<IInternalSettings>();
            internalSettings.SetValue(SettingsKey.AuthRedirectUri, AuthRedirectUri);
            internalSettings.SetValue(SettingsKey.AuthSilentRefreshUri, AuthSilentRefreshUri);
        }
    }
}
