/*
 * Serializable record that ties an address to a path and group.
 */
using System;

namespace Selvovan.Standoff2.DLCSupport.Utils
{
	[Serializable] 
	public class ContentMappingEntry
	{
		public string Address;
		public string Path;
		public string Group;
	}
}
