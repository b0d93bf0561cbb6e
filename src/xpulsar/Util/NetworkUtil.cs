/*
 * Static facade over the platform's INetworkInfo service for connectivity checks, proxy discovery
 * and network listeners. ApplyProxyInfo takes the first reported proxy, keeps it only if it parses
 * as a URI, and hands the result (or an empty string) to the native Salesforce session.
 * ShouldProceedWithNetworkDependentOp turns the connectivity check into a go/no-go decision plus
 * alert text for the caller to show.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using xpulsar.Util;
using Xamarin.Forms;
using Resources;

namespace xpulsar.Util
{
    public static class NetworkUtil
    {
        /// <summary>
        /// Resolved once, when the class is first used; every member below forwards to this one
        /// instance.
        /// </summary>
        private static INetworkInfo networkInfo = DependencyService.Get<INetworkInfo>();
        public enum NetworkDependentOp_t {
            SwitchOrAddUser,
            RefreshSettings,
            ClearCredentials
        }

        public static bool HasConnectivity()
        {
            return networkInfo.HasConnectivity();
        }

        public static bool HasConnectivityViaMobile()
        {
            return networkInfo.HasConnectivityViaMobile();
        }

        public static async Task<List<String>> GetProxyInfo()
        {
            var proxyInfo = await networkInfo.GetProxyInfo();
            return proxyInfo;
        }

        public static async Task<String> ApplyProxyInfo()
        {
            var proxyInfo = await GetProxyInfo();
            var httpProxyUriString = String.Empty;

            // A null or empty list leaves the string empty, and the empty string is still passed
            // to setHTTPProxy below; entries after the first are ignored.
            if (proxyInfo?.Count > 0)
            {
                var httpProxyUriStringLocal = proxyInfo[0];

                try
                {
                    // The Uri is built only to validate the entry; if the constructor throws, the
                    // entry is logged and the empty string is applied instead.
                    Uri httpProxyUri = new Uri(httpProxyUriStringLocal);
                    httpProxyUriString = httpProxyUriStringLocal;
                } 
                catch (Exception e)
                {
                    log.Error("Could not use invalid HTTP proxy URI [ " + httpProxyUriStringLocal + " ] : " + e.Message);
                }
            }

            ErrorUtil.LUAssert(httpProxyUriString != null);
            log.Info("Setting HTTP/S proxy to \"" + httpProxyUriString + "\"");
            Garnovia.NativeSalesforceSession.setHTTPProxy(httpProxyUriString);
            return httpProxyUriString;
        }

        public static void DetectNetwork(out bool isConnected, out bool onWifi, out bool onMobile)
        {
            networkInfo.DetectNetwork(out isConnected, out onWifi, out onMobile);
        }

        public static void AddNetworkListener(INetworkListener listener)
        {
            networkInfo.AddNetworkListener(listener);
        }

        public static void RemoveNetworkListener(INetworkListener listener)
        {
            networkInfo.RemoveNetworkListener(listener);
        }

        public static void RemoveAllNetworkListeners()
        {
            networkInfo.RemoveAllNetworkListeners();
        }

        /// <summary>
        /// When connected, returns true with both alert strings empty. When offline, it fills in
        /// the title and message and returns false only for RefreshSettings; the other ops return
        /// true with the texts set, so a non-empty title means an offline warning should be shown.
        /// </summary>
        public static bool ShouldProceedWithNetworkDependentOp(NetworkDependentOp_t networkDependentOp, out string alertTitle, out string alertMessage)
        {
            alertTitle = "";
            alertMessage = "";

            if (NetworkUtil.HasConnectivity()) {
                return true;
            }

            bool result = true;

            // No network connectivity - stop the user and show a message
            alertTitle = Resources.AppResources.NoNetworkDetected;
            var message = Resources.AppResources.YouAreNotCurrentlyConnected;
            switch (networkDependentOp)
            {
                case NetworkDependentOp_t.RefreshSettings:
                    // Do *not* proceed with this particular op, even if user proceeds after alert
                    result = false;
                    break;
                default:
                    // Proceed with this op
                    break;
            }
            alertMessage = message;
            return result;
        }
    }
}
