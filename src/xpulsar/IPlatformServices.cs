/*
 * Declares platform service contracts for the shared code: JSON serialization configured by
 * Newtonsoft settings, setting the root page at login, login-server configuration, memory
 * information, and network state with listener registration.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace xpulsar {
    public interface IJsonSerializer {
        JsonSerializerSettings Settings { get; set; }

        string Serialize<T>(T obj);
        T Deserialize<T>(string data);
        /// <summary>
        /// The non-generic overload takes a Type object, for cases where the target type is only
        /// known at run time.
        /// </summary>
        object Deserialize(string data, Type type);
    }

    public interface ILoginManager {
        Task SetRootPage(Page page);
    }

    public interface ILoginPageData {
        Xamarin.Auth.ISalesforceUser CurrentUser { get; set; }

        string GetAppVersion();
        string[] GetLoginServerTypes();
        string GetLoginBaseUrlString();
        /// <summary>
        /// The server type is exposed both as a ServerType_t value and as a string, and each form
        /// has its own getter and setter.
        /// </summary>
        Xamarin.Auth.ServerType_t GetLoginServerType();
        string GetLoginServerTypeString();
        void SetLoginServerType(Xamarin.Auth.ServerType_t serverType);
        void SetLoginServerTypeString(string loginServerTypeString);
        string GetLoginServer();
        void SetLoginServer(string loginServer);
        bool ShouldPromptForLoginServer();

        bool IsProduction { get; set; }
    }

    public interface IMemoryService {
        MemoryInfo GetInfo();
    }

    public interface INetworkInfo {
        bool HasConnectivity();
        bool HasConnectivityViaMobile();
        Task<List<string>> GetProxyInfo();
        /// <summary>
        /// Returns three connectivity flags through out parameters in a single call.
        /// </summary>
        void DetectNetwork(out bool isConnected, out bool onWifi, out bool onMobile);
        /// <summary>
        /// Listeners implement INetworkListener and receive a connectivity bool. Each one can be
        /// removed individually or all at once.
        /// </summary>
        void AddNetworkListener(INetworkListener listener);
        void RemoveNetworkListener(INetworkListener listener);
        void RemoveAllNetworkListeners();
    }

    public interface INetworkListener {
        void NetworkChangeDidOccur(bool hasConnectivity);
    }
}
