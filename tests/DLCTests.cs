/*
 * Tests a DLC service backed by a folder provider, which copies bundles from a DLCServer folder
 * beside the test binaries into a fresh temporary folder. Each test builds its own provider and
 * service, registered with 0, and Dispose deletes that folder. Every asynchronous call goes
 * through Program.Run, and its result is read back synchronously. The tests cover the required
 * download size, download progress, the entries listed after Refresh, asset loading, bundles that
 * stay loaded while any lifetime holds them, and a DLC offered by two providers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Example;
using JetBrains.Lifetimes;
using Selvovan.Standoff2.DLCSupport;
using Selvovan.Standoff2.DLCSupport.DLC;
using Selvovan.Standoff2.DLCSupport.Exceptions;
using Selvovan.Standoff2.DLCSupport.Utils;
using Xunit;

namespace Tests
{
    public class DLCTests : IDisposable
    {
        private static readonly string Server = Path.Combine(AppContext.BaseDirectory, "DLCServer");
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own random local
        /// folder.
        /// </summary>
        private readonly string _local = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly FolderDLCProvider _provider;
        private readonly IDLCService _service;

        public DLCTests()
        {
            _provider = new FolderDLCProvider(Server, _local);
            _service = new DLCService().AddProvider(_provider, 0);
        }

        public void Dispose() => Directory.Delete(_local, true);

        /// <summary>
        /// Expected byte counts come straight from the server files, so Bytes("a", "b") is the
        /// length of a.bundle plus the length of b.bundle.
        /// </summary>
        private static ulong Bytes(params string[] bundles) => (ulong)bundles.Sum(id => new FileInfo(Path.Combine(Server, id + ".bundle")).Length);

        private ulong RequiredSize() => Program.Run(() => _service.FetchRequiredContentDownloadSize(default));

        /// <summary>
        /// Refresh comes after the download so the listed entries reflect the files just written;
        /// no token and no progress reporter are passed.
        /// </summary>
        private void DownloadAndRefresh()
        {
            Program.Run(() => _service.DownloadRequiredContent(default, null));
            Program.Run(() => _service.Refresh());
        }

        [Fact]
        public void SizeDownloadRefreshAndLoad()
        {
            // The size is taken before downloading so the final progress report can be compared
            // with it.
            var size = RequiredSize();
            var reports = new List<ulong>();
            Program.Run(() => _service.DownloadRequiredContent(default, new Progress<LoadProgress>(p => reports.Add(p.CurrentBytes))));
            Assert.Equal(size, reports.Last());
            // Sorting must leave the reports unchanged, so CurrentBytes never goes down.
            Assert.Equal(reports.OrderBy(r => r), reports);
            // Once everything is downloaded, nothing remains required.
            Assert.Equal(0ul, RequiredSize());

            Program.Run(() => _service.Refresh());
            Assert.Equal(new[] { "dragon-skins", "winter-skins" }, _service.AllEntries.Select(e => e.ContentId));
            var pack = _service.For(_service.AllEntries.First());
            Assert.True(pack.Contains("skins/dragon-rifle"));
            Assert.Equal("Rifle with dragon scales", Program.Run(() => pack.Load<DLCAsset>("skins/dragon-rifle", Lifetime.Eternal)).Title);
            // Asking for a pack whose id no provider holds throws, and the exception carries that
            // id.
            Assert.Equal("summer", Assert.Throws<ContentPackNotFoundException>(() => _service.For(new SkinCollection { Id = "summer" })).ContentId);
        }

        [Fact]
        public void RequiredDLCNeedsFullContentAndOnDemandOnlyDefinitions()
        {
            // Dragon needs all three of its bundles, but winter needs only its definitions, so
            // winter-skins is left out of the total.
            var required = Bytes("dragon-definitions", "dragon-skins", "dragon-materials", "winter-definitions");
            // Asked together, before the providers are set up: both wait for that setup.
            Assert.Equal(new[] { required, required }, Program.Run(() => Task.WhenAll(_service.FetchRequiredContentDownloadSize(default), _service.FetchRequiredContentDownloadSize(default))));
            DownloadAndRefresh();
            // The two instances differ in state, which is why winter-skins.bundle must not exist
            // locally.
            Assert.Equal(new[] { DownloadState.FullContent, DownloadState.Definitions }, _provider.AvailableDLC.Cast<FolderDLCInstance>().Select(d => d.DownloadState));
            Assert.False(File.Exists(Path.Combine(_local, "winter", "winter-skins.bundle")));
        }

        [Fact]
        public void ADLCOfferedTwiceIsSizedAndDownloadedOnce()
        {
            // The second folder sits inside _local, so Dispose removes it too.
            var second = Path.Combine(_local, "second");
            _service.AddProvider(new FolderDLCProvider(Server, second), 1);
            // The total matches the single-provider figure, so the DLC offered twice is counted
            // once.
            Assert.Equal(Bytes("dragon-definitions", "dragon-skins", "dragon-materials", "winter-definitions"), RequiredSize());
            Program.Run(() => _service.DownloadRequiredContent(default, null));
            // All bytes went through the first provider; the second folder stays empty.
            Assert.Empty(Directory.GetFiles(second, "*", SearchOption.AllDirectories));
            // The copy that was not downloaded loads no bundle, and its scan passes over it.
            Program.Run(() => _service.Refresh());
        }

        [Fact]
        public void BundlesAndTheirDependenciesStayLoadedUntilTheLastLifetimeEnds()
        {
            DownloadAndRefresh();
            // The cast exposes the instance's own bundle-loading methods.
            var dragon = (FolderDLCInstance)_provider.AvailableDLC.First(d => d.Definition.Id == "dragon");
            var pack = _service.For(_service.AllEntries.First());
            var first = new LifetimeDefinition();
            var second = new LifetimeDefinition();
            var asset = Program.Run(() => pack.Load<DLCAsset>("skins/dragon-rifle", first.Lifetime));
            // A second load under another lifetime returns the same cached object.
            Assert.Same(asset, Program.Run(() => pack.Load<DLCAsset>("skins/dragon-rifle", second.Lifetime)));

            // The probe loads bundles directly; after it and first end, second alone keeps skins
            // and its dependency materials alive.
            var probe = new LifetimeDefinition();
            var skins = Program.Run(() => dragon.LoadContentBundle("dragon-skins", probe.Lifetime));
            var materials = Program.Run(() => dragon.LoadBundleWithDependenciesAsync("dragon-materials", probe.Lifetime));
            var definitions = Program.Run(() => dragon.LoadBundleWithDependenciesAsync("dragon-definitions", probe.Lifetime));
            probe.Terminate();
            first.Terminate();
            Assert.True(skins.Lifetime.IsAlive && materials.Lifetime.IsAlive);
            second.Terminate();
            Assert.False(skins.Lifetime.IsAlive || materials.Lifetime.IsAlive);

            // A bundle that fails to load gives its error, then no asset while it is missing, and
            // the asset again once it is back.
            var skinsFile = Path.Combine(_local, "dragon", "dragon-skins.bundle");
            var skinsData = File.ReadAllText(skinsFile);
            // Invalid content makes the next load fail rather than return null.
            File.WriteAllText(skinsFile, "not a bundle");
            Assert.ThrowsAny<Exception>(() => Program.Run(() => pack.Load<DLCAsset>("skins/dragon-rifle", Lifetime.Eternal)));
            File.Delete(skinsFile);
            Assert.Null(Program.Run(() => pack.Load<DLCAsset>("skins/dragon-rifle", Lifetime.Eternal)));
            File.WriteAllText(skinsFile, skinsData);

            // The earlier asset was unloaded when second ended, so this load yields a new object
            // with the same data.
            var reloaded = Program.Run(() => pack.Load<DLCAsset>("skins/dragon-rifle", Lifetime.Eternal));
            Assert.NotSame(asset, reloaded);
            Assert.Equal(asset.Title, reloaded.Title);

            // The scan keeps the definitions loaded for the instance's lifetime.
            Assert.True(definitions.Lifetime.IsAlive);
            // Disposing the instance ends the lifetime under which its scan holds the definitions.
            dragon.Dispose();
            Assert.False(definitions.Lifetime.IsAlive);
        }
    }
}
