using System;

namespace Selvovan.Standoff2.DLCSupport.Exceptions
{
	/// <summary>
	/// Base of the DLC support's own exceptions.
	/// </summary>
	public class DLCException : Exception
	{
		public DLCException(string message) : base(message)
		{
		}
	}
}
