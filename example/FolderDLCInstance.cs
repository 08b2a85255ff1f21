/*
 * Keeps a DLC's bundles as "<id>.bundle" files, copying them from a server folder into a local
 * folder and loading them from there. Missing works out which bundles a download state still
 * lacks, and the size, refresh and download methods all build on it. The download state field is
 * set only by RefreshDownloadState, which UpdateDownloadState calls after copying. LoadBundle
 * copies a missing file first only when the DLC is delivered on demand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selvovan.Standoff2.DLCSupport.AssetBundles;
using Selvovan.Standoff2.DLCSupport.DLC;
using Selvovan.Standoff2.DLCSupport.Utils;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The game's DLC instance: its bundle files come from the server folder into a local folder,
    /// and load from there. An on-demand DLC fetches a missing bundle when it is first loaded.
    /// </summary>
    public class FolderDLCInstance : AssetBundlesDLCInstanceBase
    {
        private readonly AssetBundleInfo[] _bundles;
        private readonly string _serverFolder;
        private readonly string _localFolder;
        private DownloadState _downloadState;

        public FolderDLCInstance(DLCDefinitionAssetBundlesPair pair, string serverFolder, string localFolder) : base(pair.Definition)
        {
            _bundles = pair.Bundles;
            _serverFolder = serverFolder;
            _localFolder = localFolder;
            Directory.CreateDirectory(localFolder);
        }

        public override AssetBundleInfo[] IncludedBundles => _bundles;

        public override DownloadState DownloadState => _downloadState;

        private string ServerFile(AssetBundleInfo bundle) => Path.Combine(_serverFolder, bundle.id + ".bundle");

        private string LocalFile(AssetBundleInfo bundle) => Path.Combine(_localFolder, bundle.id + ".bundle");

        /// <summary>
        /// FullContent needs every bundle, Definitions needs only Definitions-type bundles, and any
        /// other state, such as Empty, needs none, because &amp;&amp; binds tighter than ||.
        /// </summary>
        private IEnumerable<AssetBundleInfo> Missing(DownloadState state) => _bundles
            .Where(bundle => state == DownloadState.FullContent || state == DownloadState.Definitions && bundle.type == AssetBundleType.Definitions)
            .Where(bundle => !File.Exists(LocalFile(bundle)));

        public override Task RefreshDownloadState()
        {
            // Picks the fullest state that has all its files. When nothing is present, both checks
            // fail if any Definitions bundle exists, which gives Empty. A DLC with no Definitions
            // bundles reports at least Definitions.
            _downloadState = !Missing(DownloadState.FullContent).Any() ? DownloadState.FullContent
                : !Missing(DownloadState.Definitions).Any() ? DownloadState.Definitions
                : DownloadState.Empty;
            return Task.CompletedTask;
        }

        public override Task<ulong> FetchDownloadSize(DownloadState downloadState)
        {
            // Sums the server file sizes of the bundles still missing. FileInfo.Length throws
            // FileNotFoundException when a server file is absent.
            return Task.FromResult((ulong)Missing(downloadState).Sum(bundle => new FileInfo(ServerFile(bundle)).Length));
        }

        public override async Task UpdateDownloadState(DownloadState targetState, CancellationToken cancellationToken, IProgress<ulong> progress)
        {
            ulong done = 0;
            // ToList fixes the list before copying, because each finished copy changes what
            // Missing returns.
            foreach (var bundle in Missing(targetState).ToList())
            {
                // done carries across bundles, so progress reports a running total; for files of
                // 400 and 700 bytes, the last reports are 400 and then 1100.
                done = await Download(bundle, done, cancellationToken, progress);
            }
            await RefreshDownloadState();
        }

        private async Task<ulong> Download(AssetBundleInfo bundle, ulong done, CancellationToken cancellationToken, IProgress<ulong> progress)
        {
            // The copy goes to a .part file that is renamed only after it completes, so a
            // cancelled or failed copy leaves nothing that File.Exists counts as present.
            var part = LocalFile(bundle) + ".part";
            using (var source = File.OpenRead(ServerFile(bundle)))
            using (var target = File.Create(part))
            {
                var buffer = new byte[1024];
                int read;
                while ((read = await source.ReadAsync(buffer, 0, buffer.Length, cancellationToken)) > 0)
                {
                    await target.WriteAsync(buffer, 0, read, cancellationToken);
                    done += (ulong)read;
                    progress?.Report(done);
                }
            }
            File.Move(part, LocalFile(bundle));
            return done;
        }

        public override async Task<AssetBundle> LoadBundle(string id)
        {
            // First throws InvalidOperationException for an id that is not among this DLC's
            // bundles.
            var bundle = _bundles.First(info => info.id == id);
            if (!File.Exists(LocalFile(bundle)) && Definition.DeliveryMode == DLCDeliveryMode.OnDemand)
            {
                await Download(bundle, 0, CancellationToken.None, null);
            }
            return await AssetBundle.LoadFromFileAsync(LocalFile(bundle));
        }
    }
}
