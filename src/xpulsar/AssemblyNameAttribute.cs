/*
 * Attribute carrying one assembly name string, set once through its constructor.
 */
using System;

namespace xpulsar
{
	public class AssemblyNameAttribute : Attribute
	{
		public AssemblyNameAttribute(string assemblyName) 
		{
			this.AssemblyName = assemblyName;
		}

		public string AssemblyName { get; }
	}
}
