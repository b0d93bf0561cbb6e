/*
 * Declares, for the partial JSAPI class, the callback delegate type that receives a RequestObject,
 * and one logger shared by every instance.
 */
using System;
using System.Collections.Concurrent;
using System.Dynamic;
using Garnovia;
using Xamarin.Forms;
using xpulsar.Models;
using xpulsar.Navigation;
using CallbackHandle = System.Int64;

using log4net;

namespace xpulsar
{
    /// <summary>
    /// handler of injected JavaScript, sent via WebView.DisplayAlert
    /// </summary>
    public partial class JSAPI: IDispatchToHomeAppHandler, IMessageObserver
    {

        public delegate void JSAPICallback(RequestObject result);

        static ILog log = LogManager.GetLogger(typeof(JSAPI));
    }
}
