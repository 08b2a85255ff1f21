/*
 * Collects DLC instances from registered providers, sizes and downloads what each one needs before
 * first use, and serves their content packs by content id. Every public operation first awaits one
 * shared provider setup. Refresh rescans every instance, then rebuilds the id-to-instance map, the
 * content-id-to-pack map and the entry list that For and AllEntries read, so those show only the
 * last completed refresh. Refreshes run one at a time behind a semaphore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selvovan.Standoff2.DLCSupport.Content;
using Selvovan.Standoff2.DLCSupport.DLC;
using Selvovan.Standoff2.DLCSupport.Exceptions;
using Selvovan.Standoff2.DLCSupport.Utils;

namespace Selvovan.Standoff2.DLCSupport
{
    public class DLCService : IDLCService, IContentSource
    {
        /// <summary>
        /// Providers kept in registration order; that order decides whose instance is used when
        /// several providers offer the same DLC id.
        /// </summary>
        private readonly List<(IDLCProvider provider, int priority)> _providers;
        private readonly SceneManagerBoundLifeTimeHolder _sceneLifeTimeHolder;

        /// <summary>
        /// These three collections are rebuilt together by RefreshInternal and stay empty until the
        /// first refresh completes.
        /// </summary>
        private readonly List<IContentEntry> _actualContentEntries;
        private readonly Dictionary<string, IDLCInstance> _actualDLCInstances;
        private readonly Dictionary<string, IContentPack<IContentEntry>> _actualContentPacks;
        /// <summary>
        /// Count of one, so only one refresh clears and refills the shared collections at a time.
        /// </summary>
        private readonly SemaphoreSlim _refreshContentSemaphore;

        /// <summary>
        /// Null until the first InitProviders call; after that, the one shared setup task.
        /// </summary>
        private Task _providersInitialization;

        public DLCService()
        {
            _providers = new List<(IDLCProvider provider, int priority)>();
            _actualContentEntries = new List<IContentEntry>();
            _actualDLCInstances = new Dictionary<string, IDLCInstance>();
            _actualContentPacks = new Dictionary<string, IContentPack<IContentEntry>>();
            _refreshContentSemaphore = new SemaphoreSlim(1, 1);
        }

        /// <summary>
        /// Returns the live list, so its contents change whenever a refresh rebuilds it.
        /// </summary>
        public IReadOnlyCollection<IContentEntry> AllEntries => _actualContentEntries;

        public IContentPack<T> For<T>(T entry) where T : IContentEntry
        {
            if (_actualContentPacks.TryGetValue(entry.ContentId, out var contentPack))
            {
                // Packs are stored under the base entry interface; the cast throws
                // InvalidCastException if the stored pack is not also an IContentPack<T>.
                return (IContentPack<T>)contentPack;
            }
            throw new ContentPackNotFoundException(entry.ContentId);
        }

        /// <summary>
        /// The state a DLC must reach before first use: built-in and required DLCs need their full
        /// content (which a built-in one already has), the others only their definitions.
        /// </summary>
        private static DownloadState RequiredState(IDLCInstance dlc)
        {
            return dlc.Definition.DeliveryMode is DLCDeliveryMode.BuiltIn or DLCDeliveryMode.Required
                ? DownloadState.FullContent
                : DownloadState.Definitions;
        }

        private async Task InitProviders()
        {
            // The setup starts once; a second caller during setup waits for the providers to
            // finish it too.
            if (_providersInitialization == null)
            {
                _providersInitialization = Task.WhenAll(_providers.Select(p => p.provider.UpdateAvailableInstances()));
            }
            // Later calls await the cached task, so they get its outcome, including any failure.
            await _providersInitialization;
        }

        public async Task<ulong> FetchRequiredContentDownloadSize(CancellationToken ct)
        {
            await InitProviders();
            var checkedDLC = new HashSet<string>();
            ulong totalSize = 0;
            foreach (var (provider, _) in _providers)
            {
                foreach (IDLCInstance dlc in provider.AvailableDLC)
                {
                    // Add returns false for an id already seen, so a DLC offered by several
                    // providers is sized only once.
                    if (!checkedDLC.Add(dlc.Definition.Id))
                    {
                        continue;
                    }
                    // DLCs are sized one after another, not in parallel.
                    totalSize += await dlc.FetchDownloadSize(RequiredState(dlc));
                }
            }
            return totalSize;
        }

        public async Task DownloadRequiredContent(CancellationToken ct, IProgress<LoadProgress> progress)
        {
            await InitProviders();
            // A default Progress lets the callback below report without a null check.
            progress ??= new Progress<LoadProgress>();
            var loadProgress = new LoadProgress(null);
            var downloadedDLCInstances = new List<(IDLCInstance, DownloadState, ulong)>();
            var checkedDLC = new HashSet<string>();
            ulong totalSize = 0;
            foreach (var (provider, _) in _providers)
            {
                foreach (var dlc in provider.AvailableDLC)
                {
                    if (!checkedDLC.Add(dlc.Definition.Id))
                    {
                        continue;
                    }
                    // Copies the byte total of the earlier DLCs so the callback reports a running
                    // sum: if the first DLC took 100 bytes and the second has reported 30,
                    // loadProgress gets 130.
                    ulong currentLocalProgress = totalSize;
                    var downloadProgress = new Progress<ulong>();
                    downloadProgress.ProgressChanged += (_, bytes) =>
                    {
                        loadProgress.Report(currentLocalProgress + bytes);
                        progress.Report(loadProgress);
                    };
                    var requiredState = RequiredState(dlc);
                    // The size is read before the download so it can be added to the offset for
                    // the next DLC.
                    ulong resultDownloadedSize = await dlc.FetchDownloadSize(requiredState);
                    await dlc.UpdateDownloadState(requiredState, ct, downloadProgress);
                    downloadedDLCInstances.Add((dlc, requiredState, resultDownloadedSize));
                    totalSize += resultDownloadedSize;
                }
            }
        }

        public IDLCService AddProvider(IDLCProvider dlcProvider, int priority)
        {
            _providers.Add((dlcProvider, priority));
            return this;
        }

        public async Task Refresh()
        {
            await _refreshContentSemaphore.WaitAsync();
            try
            {
                await RefreshInternal();
            }
            finally
            {
                // Releasing in finally means a failed refresh does not block later ones.
                _refreshContentSemaphore.Release();
            }
        }

        private async Task RefreshInternal()
        {
            // Load providers info
            await InitProviders();

            // Fetch actual things
            var refreshTasks = new List<Task>();
            foreach (var (provider, _) in _providers)
            {
                foreach (IDLCInstance dlc in provider.AvailableDLC)
                {
                    // Every instance of every provider is refreshed concurrently, including
                    // instances whose id another provider also offers.
                    refreshTasks.Add(RefreshActualInfo(dlc));
                }
            }
            await Task.WhenAll(refreshTasks);

            // Update data in IDLCInstance
            _actualDLCInstances.Clear();
            // The first provider in list order wins for an id, as in the size and download.
            foreach (var (provider, _) in _providers)
            foreach (var dlc in provider.AvailableDLC)
            {
                _actualDLCInstances.TryAdd(dlc.Definition.Id, dlc);
            }

            // Serve the content packs of the current instances
            _actualContentPacks.Clear();
            foreach (var dlc in _actualDLCInstances.Values)
            foreach (var contentPack in dlc.ContentPacks)
            {
                // Indexer assignment, so a pack whose ContentId repeats replaces the earlier one
                // instead of throwing.
                _actualContentPacks[contentPack.ContentEntry.ContentId] = contentPack;
            }
            _actualContentEntries.Clear();
            // Entries come from the pack map, so each distinct content id gives exactly one entry.
            _actualContentEntries.AddRange(_actualContentPacks.Values.Select(contentPack => contentPack.ContentEntry));

            // Scanning starts only after the download state refresh has finished.
            static async Task RefreshActualInfo(IDLCInstance dlc)
            {
                await dlc.RefreshDownloadState();
                await dlc.ScanAvailableContent();
            }
        }
    }
}
