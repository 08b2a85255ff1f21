using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Selvovan.Standoff2.DLCSupport.Utils
{
    public class ContentMapping : ScriptableObject
    {
        public List<ContentMappingEntry> Mappings;
        public List<string> TargetContentIds;

        /// <summary>
        /// Builds a lookup keyed by Address. Duplicate keys make Dictionary.Add throw, and a
        /// null Mappings list fails on Count.
        /// </summary>
        public Dictionary<string, ContentMappingEntry> GetMapping()
        {
            var entryMapping = new Dictionary<string, ContentMappingEntry>(Mappings.Count);
            foreach (var entry in Mappings)
            {
                entryMapping.Add(entry.Address, entry);
            }

            return entryMapping;
        }
    }
}
