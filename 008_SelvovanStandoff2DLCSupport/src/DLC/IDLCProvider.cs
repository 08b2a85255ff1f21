/*
 * Exposes a read-only collection of DLC instances and an asynchronous task that updates them.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Annotations;

namespace Selvovan.Standoff2.DLCSupport.DLC
{
    public interface IDLCProvider
    {
	    IReadOnlyCollection<IDLCInstance> AvailableDLC { get; }

	    Task UpdateAvailableInstances();
    }
}
