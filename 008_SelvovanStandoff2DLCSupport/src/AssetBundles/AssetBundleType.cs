/*
 * The kinds of included bundle; content packs are scanned only from Definitions and Content
 * bundles.
 */
namespace Selvovan.Standoff2.DLCSupport.AssetBundles
{
	public enum AssetBundleType
	{
		Definitions,
		Content,
		Scenes,
		SharedContent
	}
}
