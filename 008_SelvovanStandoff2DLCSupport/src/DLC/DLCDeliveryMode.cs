namespace Selvovan.Standoff2.DLCSupport.DLC
{
    /// <summary>
    /// Describes the way how DLC should be delivered to the client
    /// </summary>
    public enum DLCDeliveryMode
    {
	    /// <summary>
	    /// DLC already contains the data in its initial form, i.e. the data is
	    /// bundled along with the client installation
	    /// </summary>
        BuiltIn,
        
        /// <summary>
        /// A new DLC in this mode must be downloaded before using it for the first time
        /// </summary>
        Required,
        
        /// <summary>
        /// After the initial download, rest of the DLC data is downloaded when it is
        /// required by some content
        /// </summary>
        OnDemand,
        
        /// <summary>
        /// The first request for the content will initiate its download.
        /// Until then a temporary placeholder must be shown instead 
        /// </summary>
        OnRequest
    }
}
