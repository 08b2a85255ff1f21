using Selvovan.Standoff2.DLCSupport.Content;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The game's content entry: a collection of skins that a DLC serves.
    /// </summary>
    public class SkinCollection : ScriptableObject, IContentEntry
    {
        public string Id;

        public string ContentId => Id;
    }

    /// <summary>
    /// The game's asset in the DLCs' bundles.
    /// </summary>
    public class DLCAsset : ScriptableObject
    {
        public string Title;
    }
}
