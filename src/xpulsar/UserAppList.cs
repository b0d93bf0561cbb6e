/*
 * Data holders for a user's apps. Each SalesforceApp has a name and a list of TabItem entries.
 * UserAppList groups apps as a list and as a dictionary keyed by string, records the name of the
 * recent app, and is constructed from a JSON response string passed to ParseJsonResponse.
 */
using System.Collections.Generic;
using System.Json;
using xpulsar.Util;

namespace xpulsar
{
    public class SalesforceApp {
        public SalesforceApp() {
        }
        public string name { get; set; }
        public List<TabItem> tabItemList { get; set; }
    }

    //
    // Request/Response items
    // 
    public class UserAppList {

        public List<SalesforceApp> appList { get; set; }
        public Dictionary<string, SalesforceApp> _appDict { get; set; }
        
        public string recentAppName { get; set; }

        public UserAppList(string jsonResponse) {
            ParseJsonResponse(jsonResponse);
        }

        void ParseJsonResponse(string jsonResponse) {}
    }
}
