/*
 * Placeholder ISalesforceUser with no account behind it. Identity and URL strings are empty, the
 * server type is Unknown and not production, and the login and authentication times are
 * Int64.MinValue. Every setter discards its value, so reads never change. Properties and Cookies
 * hand out a new empty object on each read, so anything a caller adds to them is lost.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Xamarin.Auth;

namespace xpulsar
{
    public class DummySalesforceUser : ISalesforceUser
    {
        public string Username
        {
            get
            {
                return  string.Empty;
            }
            set { }
        }

        public ServerType_t ServerType
        {
            get
            {
                return ServerType_t.Unknown;
            }
            set { }
        }

        public bool IsProductionServer
        {
            get
            {
                return false;
            }
            set{}
        }

        public string BaseServerUrlString
        {
            get
            {
                return  string.Empty;
            }
            set { }
        }

        /// <summary>
        /// Int64.MinValue lies below any real epoch-second count, so it compares as older than any
        /// actual login or authentication time.
        /// </summary>
        public Int64 LastLoginEpochSeconds
        {
            get
            {
                return Int64.MinValue;
            }
            set { }
        }

        public Int64 LastAuthEpochSeconds
        {
            get
            {
                return Int64.MinValue;
            }
            set { }
        }

        public string UserId
        {
            get
            {
                return  string.Empty;
            }
        }

        public string DisplayName
        {
            get
            {
                return  string.Empty;
            }
        }

        public string OrganizationId
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// A new dictionary is built on each read, so entries added through one read are gone on
        /// the next.
        /// </summary>
        public Dictionary<string, string> Properties
        {
            get
            {
                return new Dictionary<string, string>();
            }
        }

        public CookieContainer Cookies
        {
            get
            {
                return new CookieContainer();
            }
        }

        /// <summary>
        /// Reports true regardless of what is assigned.
        /// </summary>
        public bool RequiresReauthentication
        {
            get
            {
                return true;
            }
            set { }
        }

        public string Serialize()
        {
            return string.Empty;
        }
    }
}
