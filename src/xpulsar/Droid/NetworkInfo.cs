/*
 * Answers connectivity queries for shared code by reading static flags that
 * ConnectivityChangeReceiver sets each time it receives a broadcast, so every answer is false
 * until the first broadcast arrives. Listeners added through NetworkInfo_Droid go into the
 * receiver's single static set. After each update they are called with the new connected state.
 */
#pragma warning disable 0219

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using xpulsar.Util;

// Accessibility is merely ConnectivityChangeReceiver.
using Android.App;
using Android.Content;
using Android.Net;

// Must disambiguate "Network" keyword.
using AndroidNetwork = Android.Net.Network;

[assembly: Xamarin.Forms.Dependency(typeof(xpulsar.Droid.NetworkInfo_Droid))]
namespace xpulsar.Droid
{
	public class NetworkInfo_Droid : INetworkInfo
	{
		public bool HasConnectivity()
		{
			bool isConnected, onWifi, onMobile;
			DetectNetwork(out isConnected, out onWifi, out onMobile);

			return isConnected;
		}

		public bool HasConnectivityViaMobile()
		{
			bool isConnected, onWifi, onMobile;
			DetectNetwork(out isConnected, out onWifi, out onMobile);

			// Both type flags come from one network type, so a Wifi connection gives false here
			// and a Mobile connection gives true.
			return isConnected && onMobile && !onWifi;
		}


		public Task<List<string>> GetProxyInfo()
		{
			// Completes at once with a null list, not an empty one.
			return Task.FromResult<List<string>>(null);
		}


		/// <summary>
		/// Provide the current state of network connectivity and preference.
		/// Convenience API available for clients.
		/// </summary>
		public void DetectNetwork(out bool isConnected, out bool onWifi, out bool onMobile)
		{
			isConnected	= ConnectivityChangeReceiver.IsConnected;
			onWifi		= ConnectivityChangeReceiver.OnWifi;
			onMobile	= ConnectivityChangeReceiver.OnMobile;
		}

		public void AddNetworkListener(INetworkListener listener)
		{
			ConnectivityChangeReceiver.AddNetworkListener(listener);
		}

		public void RemoveNetworkListener(INetworkListener listener)
		{
			ConnectivityChangeReceiver.RemoveNetworkListener(listener);
		}

		public void RemoveAllNetworkListeners()
		{
			ConnectivityChangeReceiver.RemoveAllNetworkListeners();
		}
	}


	public class ConnectivityChangeReceiver : BroadcastReceiver
	{
		/// <summary>
		/// A HashSet keeps one entry for a listener added twice, so that listener is called once
		/// per broadcast.
		/// </summary>
		static HashSet<INetworkListener> listenerObjectSet = new HashSet<INetworkListener>();


		public static bool IsConnected { get; private set; } = false;
		public static bool OnWifi { get; private set; } = false;
		public static bool OnMobile { get; private set; } = false;


		public override void OnReceive(Context context, Intent intent)
		{
			ErrorUtil.MethodTraceBegin();

			var appContext = Application.Context;
			ConnectivityManager connectivityManager = (ConnectivityManager)appContext.GetSystemService(Context.ConnectivityService);
				ErrorUtil.LUAssert(connectivityManager != null);

			NetworkInfo netInfo = connectivityManager.ActiveNetworkInfo;
			// With no active network, netInfo is null and this yields false.
			IsConnected = netInfo?.IsConnected == true ? true : false;

			// Dummy matches neither Mobile nor Wifi, so both flags clear when there is no active
			// network. Other types, such as Ethernet, also clear both flags even while IsConnected
			// is true.
			var netType = netInfo?.Type ?? ConnectivityType.Dummy;
			OnMobile = netType == ConnectivityType.Mobile;
			OnWifi = netType == ConnectivityType.Wifi;

			log.Info($"ConnectivityChangeReceiver IsConnected:{IsConnected} OnMobile:{OnMobile} OnWifi:{OnWifi}");

			// Listeners run after all three flags are set, so they read the new state. A listener
			// that adds or removes listeners during this call changes the HashSet mid-enumeration,
			// and the enumeration throws InvalidOperationException.
			foreach (var iListener in listenerObjectSet)
				iListener.NetworkChangeDidOccur(IsConnected);

			ErrorUtil.TraceEnd();
		}

		public static void AddNetworkListener(INetworkListener listener)
		{
			listenerObjectSet.Add(listener);
		}

		public static void RemoveNetworkListener(INetworkListener listener)
		{
			listenerObjectSet.Remove(listener);
		}

		public static void RemoveAllNetworkListeners()
		{
			listenerObjectSet.Clear();
		}
	}
}
