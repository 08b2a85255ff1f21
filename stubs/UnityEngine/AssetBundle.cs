// Stands in for the Unity engine: asset bundles. A bundle file is a JSON list of assets, each with
// its "type" (the full type name), "name" and public fields. Operations complete as they start.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class AsyncOperation
    {
        private Action<AsyncOperation> _completed;

        public bool isDone { get; private set; }

        /// <summary>
        /// Fires when done, and at once for a handler added after that.
        /// </summary>
        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value(this); else _completed += value; }
            remove => _completed -= value;
        }

        internal void Complete()
        {
            isDone = true;
            _completed?.Invoke(this);
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset => allAssets.FirstOrDefault();

        public Object[] allAssets { get; internal set; }
    }

    public class AssetBundle : Object
    {
        private Object[] _assets;

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var request = new AssetBundleCreateRequest();
            if (File.Exists(path))
            {
                var assets = JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateArray().Select(asset =>
                {
                    var typeName = asset.GetProperty("type").GetString();
                    var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).First(t => t != null);
                    return (Object)asset.Deserialize(type, Resources.Json);
                });
                request.assetBundle = new AssetBundle { name = Path.GetFileName(path), _assets = assets.ToArray() };
            }
            request.Complete();
            return request;
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type) =>
            Request(_assets?.Where(a => a.name == name && type.IsInstanceOfType(a)).Take(1));

        public AssetBundleRequest LoadAllAssetsAsync<T>() => Request(_assets?.Where(a => a is T));

        /// <summary>
        /// The bundle's assets are gone after this; later loads from it find nothing.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) => _assets = null;

        private static AssetBundleRequest Request(System.Collections.Generic.IEnumerable<Object> assets)
        {
            var request = new AssetBundleRequest { allAssets = assets?.ToArray() ?? new Object[0] };
            request.Complete();
            return request;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // Only so the code compiles: there are no scenes here.
    public struct Scene
    {
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }
}
