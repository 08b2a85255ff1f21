using Selvovan.Standoff2.DLCSupport.Content;

namespace Selvovan.Standoff2.DLCSupport.Exceptions
{
	/// <summary>
	/// Thrown when a content pack is expected to exist in a DLC but does not
	/// </summary>
    public class ContentPackNotFoundException : DLCException
    {
	    /// <summary>
	    /// Identifies which content pack was expected but absent.
	    /// </summary>
	    public readonly string ContentId;

	    public ContentPackNotFoundException(string contentId) : base($"No content pack serves '{contentId}'")
	    {
		    ContentId = contentId;
	    }
    }
}
