/*
 * Caches whether the platform dialer service can dial, and defines an immutable record of a
 * telephone number with optional call start and end times.
 */
using System;

using Xamarin.Forms;

namespace xpulsar
{
	public static class DeviceDialer
	{
		static bool? _canDialPhone;
		public static bool CanDialPhone
		{
			get
			{
				// Resolved only once; a missing service counts as false and that result is cached
				// too.
				if (_canDialPhone == null)
				{
					var dialer = DependencyService.Get<IDialer>();
					_canDialPhone = dialer?.CanDialPhone ?? false;
				}
				return _canDialPhone == true;
			}
		}
	}

	public class DialerResult
	{
		public string Telephone { get; }
		public DateTime? CallStartTime { get; }
		public DateTime? CallEndTime { get; }

		public DialerResult(string telephone, DateTime? callStartTime, DateTime? callEndTime)
		{
			Telephone = telephone;
			CallStartTime = callStartTime;
			CallEndTime = callEndTime;
		}
	}
}
