/*
 * Tracks one DLC's included asset bundles, loads each one with its dependencies, and counts
 * references against lifetimes so that a bundle unloads when its last holder ends.
 * ScanAvailableContent loads the Definitions and Content bundles under the instance's own lifetime
 * and turns their ContentMapping assets into content packs. Those packs call back into
 * LoadContentBundle to load their group's bundle. Concurrent requests for one id share a single
 * in-flight task through _loadTasks. Subclasses supply the bundle list, the download state and the
 * raw LoadBundle. Dispose ends the instance lifetime, which releases what the scan referenced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selvovan.Standoff2.DLCSupport.Content;
using Selvovan.Standoff2.DLCSupport.DLC;
using Selvovan.Standoff2.DLCSupport.Utils;
using JetBrains.Lifetimes;
using UnityEngine;

namespace Selvovan.Standoff2.DLCSupport.AssetBundles
{
	public abstract class AssetBundlesDLCInstanceBase : IDLCInstance, IDisposable
	{
		/// <summary>
		/// Holds the in-flight load for each bundle id; an entry exists only while that load runs.
		/// </summary>
		private Dictionary<string, Task> _loadTasks;
		protected readonly Dictionary<string, IContentPack<IContentEntry>> IdToContentPackMapping;
		/// <summary>
		/// Holds one instance per bundle id, created lazily by GetInstance and never removed; it
		/// keeps the state, the reference count and the manifest.
		/// </summary>
		protected readonly Dictionary<string, AssetBundleInstance> AssetBundleInstances;
		protected readonly Dictionary<string, string> SceneToBundleIdMapping;
		/// <summary>
		/// The root lifetime for bundles the scan keeps loaded; only Dispose terminates it.
		/// </summary>
		protected readonly LifetimeDefinition _lifetimeDefinition;
		private readonly DLCDefinition _definition;

		protected AssetBundlesDLCInstanceBase(DLCDefinition definition)
		{
			_definition = definition;
			_loadTasks = new Dictionary<string, Task>();
			IdToContentPackMapping = new Dictionary<string, IContentPack<IContentEntry>>();
			AssetBundleInstances = new Dictionary<string, AssetBundleInstance>();
			SceneToBundleIdMapping = new Dictionary<string, string>();
			_lifetimeDefinition = new LifetimeDefinition();
		}

		public DLCDefinition Definition => _definition;

		/// <summary>
		/// Every id passed to GetInstance or GetContentBundleId must appear here, or First throws
		/// InvalidOperationException.
		/// </summary>
		public abstract AssetBundleInfo[] IncludedBundles { get; }

		public abstract DownloadState DownloadState { get; }

		public IReadOnlyCollection<IContentPack<IContentEntry>> ContentPacks => IdToContentPackMapping.Values;

		public abstract Task RefreshDownloadState();

		public abstract Task UpdateDownloadState(DownloadState targetState, System.Threading.CancellationToken cancellationToken, IProgress<ulong> progress);

		public abstract Task<ulong> FetchDownloadSize(DownloadState downloadState);

		/// <summary>
		/// Returns null when the bundle can't be loaded, which leaves its instance Unloaded.
		/// </summary>
		public abstract Task<UnityEngine.AssetBundle> LoadBundle(string id);

		public virtual async Task ScanAvailableContent()
		{
			UpdateSceneToBundleMappings();
			IEnumerable<AssetBundleInfo> bundles = from info in IncludedBundles
			where info.type == AssetBundleType.Definitions || info.type == AssetBundleType.Content
			select info;
			foreach (AssetBundleInfo bundleInfo in bundles)
			{
				// The bundle is referenced on the instance lifetime, so scanned bundles stay
				// loaded until Dispose.
				IAssetBundle ab = await LoadBundleWithDependenciesAsync(bundleInfo.id, _lifetimeDefinition.Lifetime);
				// A bundle that does not load (not downloaded yet) has no content to scan.
				if (ab == null)
				{
					continue;
				}
				AssetBundleRequest assetsRequest = ab.LoadAllAssetsAsync<UnityEngine.Object>();
				await assetsRequest;
				CreateContentPacks(assetsRequest.allAssets);
			}
		}

		private void UpdateSceneToBundleMappings()
		{
		}

		/// <summary>
		/// Makes a content pack for each content entry whose id a ContentMapping among the same
		/// assets targets.
		/// </summary>
		private void CreateContentPacks(UnityEngine.Object[] assets)
		{
			Dictionary<string, Dictionary<string, ContentMappingEntry>> mappings = CollectContentMappings(assets);
			foreach (IContentEntry entry in assets.OfType<IContentEntry>())
			{
				// An entry that no mapping targets gets no pack; a later entry with the same
				// ContentId replaces the earlier pack.
				if (mappings.TryGetValue(entry.ContentId, out Dictionary<string, ContentMappingEntry> mapping))
				{
					IdToContentPackMapping[entry.ContentId] = new AssetBundlesContentPack<IContentEntry>(entry, this, mapping);
				}
			}
		}

		/// <summary>
		/// When two ContentMappings target the same id, the one enumerated later wins.
		/// </summary>
		private Dictionary<string, Dictionary<string, ContentMappingEntry>> CollectContentMappings(UnityEngine.Object[] assets)
		{
			Dictionary<string, Dictionary<string, ContentMappingEntry>> result = new Dictionary<string, Dictionary<string, ContentMappingEntry>>();
			foreach (ContentMapping contentMapping in assets.OfType<ContentMapping>())
			{
				foreach (string contentId in contentMapping.TargetContentIds)
				{
					result[contentId] = contentMapping.GetMapping();
				}
			}
			return result;
		}

		/// <summary>
		/// Gives the group's bundle, referenced for the lifetime, or null if it failed to load.
		/// </summary>
		public Task<IAssetBundle> LoadContentBundle(string group, Lifetime lifetime)
		{
			string contentBundleId = GetContentBundleId(group);
			return LoadBundleWithDependenciesAsync(contentBundleId, lifetime);
		}

		/// <summary>
		/// The first caller for an id starts and registers the load, and later callers only await
		/// it; every caller that then finds the bundle Loaded takes its own reference on its
		/// lifetime.
		/// </summary>
		public async Task<IAssetBundle> LoadBundleWithDependenciesAsync(string id, Lifetime lifetime)
		{
			AssetBundleInstance ab;
			LifetimeDefinition ltDef = null;
			if (_loadTasks.TryGetValue(id, out Task runningLoad))
			{
				await runningLoad;
			}
			else
			{
				ab = GetInstance(id);
				// A child of the caller's lifetime holds the bundle only while this load finishes;
				// it is terminated once the caller's own reference below is taken.
				ltDef = new LifetimeDefinition(lifetime);
				Task loadTask = LoadWithDependenciesInternal(id);
				_loadTasks[id] = loadTask;
				try
				{
					await loadTask;
				}
				catch
				{
					// Callers awaiting the same faulted task receive the same exception when they
					// await it.
					ltDef.Terminate();
					throw;
				}
				finally
				{
					// Removed once done or failed, so a later request re-checks the state instead of
					// awaiting a finished task.
					_loadTasks.Remove(id);
				}
				if (ab.State == AssetBundleState.Loaded)
				{
					// For a fresh load the count goes from 0 to 1 here, to 2 after the caller's
					// reference below, and back to 1 when ltDef ends, so it never reaches 0 in
					// between.
					Reference(ltDef.Lifetime, id);
				}
			}
			// Waiters never assign ab above, so the instance is fetched here for every caller.
			ab = GetInstance(id);
			if (ab.State == AssetBundleState.Loaded)
			{
				Reference(lifetime, id);
				ltDef?.Terminate();
				return ab.AssetBundle;
			}
			ltDef?.Terminate();
			// A bundle that LoadBundle returned null for gives null here, not an exception.
			return null;
		}

		private async Task LoadWithDependenciesInternal(string id)
		{
			AssetBundleInstance instance = GetInstance(id);
			// Only the ids in this bundle's manifest are loaded, one after another, before the
			// bundle itself.
			foreach (string dependency in instance.Manifest.Dependencies)
			{
				await LoadInstance(dependency);
			}
			await LoadInstance(id);
		}

		/// <summary>
		/// Records in the bundle's instance what LoadBundle gives; a loaded bundle is not loaded again.
		/// </summary>
		private async Task LoadInstance(string id)
		{
			AssetBundleInstance instance = GetInstance(id);
			// Skipping a Loaded instance keeps a shared dependency from being loaded twice.
			if (instance.State == AssetBundleState.Loaded)
			{
				return;
			}
			instance.State = AssetBundleState.Loading;
			UnityEngine.AssetBundle assetBundle = await LoadBundle(id);
			instance.AssetBundle = assetBundle != null ? new LoadedAssetBundle(assetBundle) : null;
			instance.State = assetBundle != null ? AssetBundleState.Loaded : AssetBundleState.Unloaded;
		}

		/// <summary>
		/// Keeps the bundle and its dependencies loaded while the lifetime lives; the bundle is
		/// unloaded when the last lifetime that referenced it ends.
		/// </summary>
		private void Reference(Lifetime lifetime, string id)
		{
			AssetBundleInstance instance = GetInstance(id);
			// Each call adds one to this bundle and, recursively, one to each manifest dependency,
			// each with a matching release on the same lifetime. For example, A depending on B,
			// referenced by two lifetimes, gives both a count of 2; ending one lifetime leaves 1
			// each.
			instance.References++;
			foreach (string dependency in instance.Manifest.Dependencies)
			{
				Reference(lifetime, dependency);
			}
			lifetime.OnTermination(() =>
			{
				// The decrement comes before the test, so only the release that brings the count
				// to 0 unloads.
				if (--instance.References > 0)
				{
					return;
				}
				instance.State = AssetBundleState.Unloading;
				instance.AssetBundle?.Unload();
				instance.AssetBundle = null;
				instance.State = AssetBundleState.Unloaded;
			});
		}

		public void ReferenceContent(Lifetime lifetime, string id)
		{
		}

		private AssetBundleInstance GetInstance(string id)
		{
			// An id that is not in IncludedBundles makes First throw InvalidOperationException.
			if (!AssetBundleInstances.TryGetValue(id, out AssetBundleInstance result))
			{
				result = new AssetBundleInstance { Manifest = IncludedBundles.First(info => info.id == id) };
				AssetBundleInstances[id] = result;
			}
			return result;
		}

		/// <summary>
		/// A group's content lives in the included bundle that bears the group's name.
		/// </summary>
		private string GetContentBundleId(string group)
		{
			return IncludedBundles.First(info => info.id == group).id;
		}

		public void Dispose()
		{
			// Bundles still referenced by other lifetimes stay loaded.
			_lifetimeDefinition.Terminate();
		}
	}
}
