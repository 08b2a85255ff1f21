using System;

namespace Selvovan.Standoff2.DLCSupport.DLC
{
	/// <summary>
	/// Serialized by Unity: identifies a DLC and how it is delivered.
	/// </summary>
	[Serializable]
	public class DLCDefinition
	{
		public string Id;
		public DLCDeliveryMode DeliveryMode;
	}
}
