/*
 * Lets any Unity AsyncOperation be awaited by completing a task from its completed event.
 */
using JetBrains.Annotations;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using UnityEngine;

namespace Selvovan.Standoff2.DLCSupport.Utils
{
    public static class AssetBundlesExtensions
    {
        public static TaskAwaiter GetAwaiter(this AsyncOperation asyncOp)
        {
            var tcs = new TaskCompletionSource<AsyncOperation>();
            asyncOp.completed += operation => { tcs.SetResult(operation); };
            // Cast to the non-generic Task, so await gives no value.
            return ((Task)tcs.Task).GetAwaiter();
        }
    }
}
