using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Selvovan.Standoff2.DLCSupport.Content;
using Selvovan.Standoff2.DLCSupport.Utils;
using JetBrains.Lifetimes;
using UnityEngine;

namespace Selvovan.Standoff2.DLCSupport.AssetBundles
{
	public class AssetBundlesContentPack<TEntry> : IContentPack<TEntry> where TEntry : IContentEntry
	{
		private readonly IContentEntry _contentEntry;

		private AssetBundlesDLCInstanceBase _dlcInstance;
		private Dictionary<string, ContentMappingEntry> _contentMapping;

		private Dictionary<string, object> _assetsCache;
		private Dictionary<string, Task> _tasksCache;

		public AssetBundlesContentPack(IContentEntry contentEntry, AssetBundlesDLCInstanceBase dlcInstance, Dictionary<string, ContentMappingEntry> contentMapping)
		{
			_contentEntry = contentEntry;
			_dlcInstance = dlcInstance;
			_contentMapping = contentMapping;
			_assetsCache = new Dictionary<string, object>();
			_tasksCache = new Dictionary<string, Task>();
		}

		public IContentEntry ContentEntry => _contentEntry;

		/// <summary>
		/// The cached asset, else the load already running, else a new load; either way the asset's
		/// bundle is referenced for the caller's lifetime.
		/// </summary>
		public async Task<T> Load<T>(string address, Lifetime lifetime) where T : UnityEngine.Object
		{
			var entry = _contentMapping[address];
			if (_tasksCache.TryGetValue(entry.Path, out var running))
			{
				await running;
			}
			if (_assetsCache.TryGetValue(entry.Path, out var cached))
			{
				await _dlcInstance.LoadContentBundle(entry.Group, lifetime);
				return cached as T;
			}
			var task = LoadHelper<T>(entry, lifetime);
			_tasksCache[entry.Path] = task;
			try
			{
				return await task;
			}
			finally
			{
				_tasksCache.Remove(entry.Path);
			}
		}

		/// <summary>
		/// Loads the bundle for the entry's group, then the asset at its path; the result is cached
		/// under the path and referenced for the caller's lifetime, so it stays held until that
		/// lifetime ends.
		/// </summary>
		private async Task<T> LoadHelper<T>(ContentMappingEntry entry, Lifetime lifetime) where T : class
		{
			var bundle = await _dlcInstance.LoadContentBundle(entry.Group, lifetime);
			// A bundle that fails to load yields null, as a failed asset load does.
			if (bundle == null)
			{
				return null;
			}
			AssetBundleRequest assetBundleRequest = bundle.LoadAssetAsync(entry.Path, typeof(T));
			await assetBundleRequest;
			// Once the bundle is unloaded the asset is gone, so the next request loads it again.
			bundle.Lifetime.OnTermination(() => _assetsCache.Remove(entry.Path));
			// A failed load or a type mismatch yields null, and that null is still cached and
			// referenced.
			T asset = assetBundleRequest.asset as T;
			_assetsCache[entry.Path] = asset;
			_dlcInstance.ReferenceContent(lifetime, GetType().Name + "#" + entry.Path);
			return asset;
		}

		public bool Contains(string path)
		{
			return _contentMapping.ContainsKey(path);
		}
	}
}
