/*
 * Marker attribute with no data; its constructor takes no arguments.
 */
using System;

namespace xpulsar
{
	public class ManualIoCRegistrationAttribute : Attribute
	{
		public ManualIoCRegistrationAttribute()
		{
		}
	}
}
