/*
 * Attribute with an AutoActivate flag that defaults to false.
 */
using System;

namespace xpulsar
{
	public class SingleInstanceIoCRegistrationAttribute : Attribute
	{
		public bool AutoActivate { get; set; } = false;
	}
}
