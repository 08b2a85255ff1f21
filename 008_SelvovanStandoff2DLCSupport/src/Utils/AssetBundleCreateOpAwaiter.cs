/*
 * Makes an AssetBundleCreateRequest awaitable so that await returns the loaded AssetBundle.
 * Because the request type derives from AsyncOperation, overload resolution picks this more
 * specific GetAwaiter over the general one.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Selvovan.Standoff2.DLCSupport.Utils
{
    public struct AssetBundleCreateOpAwaiter : INotifyCompletion
    {
        private readonly AssetBundleCreateRequest _asyncOperation;

        public AssetBundleCreateOpAwaiter(AssetBundleCreateRequest asyncOperation)
        {
            _asyncOperation = asyncOperation;
        }

        /// <summary>
        /// When true, await reads GetResult at once and skips OnCompleted.
        /// </summary>
        public bool IsCompleted => _asyncOperation.isDone;

        public void OnCompleted(Action continuation)
        {
            // The continuation runs from Unity's completed event.
            _asyncOperation.completed += _ => continuation();
        }

        public AssetBundle GetResult()
        {
            return _asyncOperation.assetBundle;
        }
    }
    
    public static class AssetBundleCreateOpExtensions
    {
        public static AssetBundleCreateOpAwaiter GetAwaiter(this AssetBundleCreateRequest asyncOp)
        {
            return new AssetBundleCreateOpAwaiter(asyncOp);
        }
    }
}
