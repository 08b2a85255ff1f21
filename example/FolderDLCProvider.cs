using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Selvovan.Standoff2.DLCSupport.AssetBundles;
using Selvovan.Standoff2.DLCSupport.DLC;

namespace Example
{
    /// <summary>
    /// The game's DLC provider: reads the catalog in a folder that stands for the content server and
    /// makes an instance per DLC, downloading into a local folder of its own.
    /// </summary>
    public class FolderDLCProvider : IDLCProvider
    {
        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

        private readonly string _serverFolder;
        private readonly string _localFolder;

        public FolderDLCProvider(string serverFolder, string localFolder)
        {
            _serverFolder = serverFolder;
            _localFolder = localFolder;
        }

        public IReadOnlyCollection<IDLCInstance> AvailableDLC { get; private set; } = Array.Empty<IDLCInstance>();

        public async Task UpdateAvailableInstances()
        {
            var catalog = JsonSerializer.Deserialize<AssetBundledDLCGroupInfo>(await File.ReadAllTextAsync(Path.Combine(_serverFolder, "catalog.json")), Json);
            AvailableDLC = catalog.IncludedDLC
                .Select(pair => new FolderDLCInstance(pair, _serverFolder, Path.Combine(_localFolder, pair.Definition.Id)))
                .ToList();
        }
    }
}
