/*
 * Immutable pair of a Type and its AutoActivate flag, set by the constructor.
 */
using System;

namespace xpulsar
{
	public class SingleInstanceType
	{
		public SingleInstanceType(Type type, bool autoActivate)
		{
			Type = type;
			AutoActivate = autoActivate;
		}

		public Type Type { get; }

		public bool AutoActivate { get; }
	}
}
