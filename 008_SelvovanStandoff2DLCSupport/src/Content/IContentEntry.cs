/*
 * Exposes the content id string that identifies one content entry.
 */
namespace Selvovan.Standoff2.DLCSupport.Content
{
	public interface IContentEntry
	{
		string ContentId { get; }
	}
}
