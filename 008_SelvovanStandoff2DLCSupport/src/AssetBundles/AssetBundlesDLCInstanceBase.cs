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
		private Dictionary<string, Task> _loadTasks;
		protected readonly Dictionary<string, IContentPack<IContentEntry>> IdToContentPackMapping;
		protected readonly Dictionary<string, AssetBundleInstance> AssetBundleInstances;
		protected readonly Dictionary<string, string> SceneToBundleIdMapping;
		protected readonly LifetimeDefinition _lifetimeDefinition;
		private readonly DLCDefinition _definition;

		public DLCDefinition Definition => null;

		public abstract AssetBundleInfo[] IncludedBundles { get; }

		public abstract DownloadState DownloadState { get; }

		public IReadOnlyCollection<IContentPack<IContentEntry>> ContentPacks => null;

		public abstract Task RefreshDownloadState();

		public abstract Task UpdateDownloadState(DownloadState targetState, System.Threading.CancellationToken cancellationToken, IProgress<ulong> progress);

		public abstract Task<ulong> FetchDownloadSize(DownloadState downloadState);

		public abstract Task<UnityEngine.AssetBundle> LoadBundle(string id);

		public virtual async Task ScanAvailableContent()
		{
			UpdateSceneToBundleMappings();
			IEnumerable<AssetBundleInfo> bundles = from info in IncludedBundles
			where info.type == AssetBundleType.Definitions || info.type == AssetBundleType.Content
			select info;
			foreach (AssetBundleInfo val2 in bundles)
			{
				// Loading with dependencies keeps each bundle referenced for this instance's whole
				// lifetime, not just for the scan.
				IAssetBundle ab = await LoadBundleWithDependenciesAsync(val2.id, _lifetimeDefinition.Lifetime);
				AssetBundleRequest iter = ab.LoadAllAssetsAsync();
				await iter;
				// Definitions and Content bundles are scanned; Scenes and SharedContent bundles
				// are skipped.
				CreateContentPacks(iter.allAssets);
			}
		}

		private void UpdateSceneToBundleMappings()
		{
		}

		private void CreateContentPacks(UnityEngine.Object[] assets)
		{
		}

		private Dictionary<string, Dictionary<string, ContentMappingEntry>> CollectContentMappings(UnityEngine.Object[] assets)
		{
			Dictionary<string, Dictionary<string, ContentMappingEntry>> result = default(Dictionary<string, Dictionary<string, ContentMappingEntry>>);
			return result;
		}

		public Task<IAssetBundle> LoadContentBundle(string group, Lifetime lifetime)
		{
			string contentBundleId = GetContentBundleId(group);
			return LoadBundleWithDependenciesAsync(contentBundleId, lifetime);
		}

		public async Task<IAssetBundle> LoadBundleWithDependenciesAsync(string id, Lifetime lifetime)
		{
			AssetBundleInstance ab;
			LifetimeDefinition ltDef;
			// A concurrent request for the same id waits on the running load instead of starting a
			// second one.
			if (_loadTasks.TryGetValue(id, out Task value))
			{
				await value;
			}
			else
			{
				ab = GetInstance(id);
				// A child of the caller's lifetime holds the bundle only while this load finishes;
				// it is terminated right after, leaving the caller's own reference below.
				ltDef = new LifetimeDefinition(lifetime);
				Task loadTask = LoadWithDependenciesInternal(id);
				_loadTasks[id] = loadTask;
				await loadTask;
				// Removed once done, so a later request re-checks the state instead of awaiting a
				// finished task.
				_loadTasks.Remove(id);
				if (ab.State == AssetBundleState.Loaded)
				{
					Reference(ltDef.Lifetime, id);
				}
				ltDef.Terminate();
			}
			// Re-read after either branch, since the waited-on load may have failed; null is
			// returned unless the state is Loaded.
			ab = GetInstance(id);
			if (ab.State == AssetBundleState.Loaded)
			{
				Reference(lifetime, id);
				return ab.AssetBundle;
			}
			return null;
		}

		private async Task LoadWithDependenciesInternal(string id)
		{
			AssetBundleInstance instance = GetInstance(id);
			// Dependencies load one at a time and before the bundle itself, so they are present
			// when it loads.
			foreach (string current in instance.Manifest.Dependencies)
			{
				await LoadBundle(current);
			}
			await LoadBundle(id);
		}

		private void Reference(Lifetime lifetime, string group)
		{
		}

		public void ReferenceContent(Lifetime lifetime, string id)
		{
		}

		private AssetBundleInstance GetInstance(string id)
		{
			AssetBundleInstance result = default(AssetBundleInstance);
			return result;
		}

		private string GetContentBundleId(string group)
		{
			return null;
		}

		public void Dispose()
		{
		}
	}
}
