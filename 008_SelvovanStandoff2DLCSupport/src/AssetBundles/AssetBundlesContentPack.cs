using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Selvovan.Standoff2.DLCSupport.Content;
using Selvovan.Standoff2.DLCSupport.Utils;
using JetBrains.Lifetimes;
using UnityEngine;

namespace Selvovan.Standoff2.DLCSupport.AssetBundles
{
	public class AssetBundlesContentPack<T> : IContentPack<T> where T : IContentEntry
	{
		private readonly IContentEntry _contentEntry;

		private AssetBundlesDLCInstanceBase _dlcInstance;
		private Dictionary<string, ContentMappingEntry> _contentMapping;

		private Dictionary<string, object> _assetsCache;
		private Dictionary<string, Task> _tasksCache;

		public IContentEntry ContentEntry => null;

		public async Task<T> Load<T>(string address, Lifetime lifetime) where T : UnityEngine.Object
		{
			return null;
		}

		/// <summary>
		/// Loads the bundle for the entry's group, then the asset at its path; the result is cached
		/// under the path and referenced for the caller's lifetime, so it stays held until that
		/// lifetime ends.
		/// </summary>
		private async Task<T> LoadHelper<T>(ContentMappingEntry entry, Lifetime lifetime) where T : class
		{
			var val = await _dlcInstance.LoadContentBundle(entry.Group, lifetime);
			AssetBundleRequest assetBundleRequest = val.LoadAssetAsync<T>(entry.Path);
			await assetBundleRequest;
			// A failed load or a type mismatch yields null, and that null is still cached and
			// referenced.
			T val2 = assetBundleRequest.asset as T;
			_assetsCache[entry.Path] = val2;
			_dlcInstance.ReferenceContent(lifetime, GetType().Name + "#" + entry.Path);
			return val2;
		}

		public bool Contains(string path)
		{
			return false;
		}
	}
}
