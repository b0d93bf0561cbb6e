/*
 * Exception with message "<pageName> has not been found", optionally wrapping an inner exception.
 */
using System;

namespace xpulsar
{
	public class PageNotFoundException : Exception
	{
		public PageNotFoundException(string pageName, Exception exception) : base(pageName + " has not been found", exception)
		{

		}

		public PageNotFoundException(string pageName) : base(pageName + " has not been found")
		{
		}
	}
}
