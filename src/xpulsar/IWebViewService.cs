/*
 * Clears web view caches asynchronously and sets a Salesforce cookie, reporting success.
 */
using System.Threading.Tasks;

namespace xpulsar {
    internal interface IWebViewService {
        Task ClearWebViewCache();
        bool SetSalesforceCookie();
    }
}
