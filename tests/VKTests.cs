using System.Collections.Generic;
using System.Threading.Tasks;
using Example;
using Selvovan.Integrations.VK;
using Selvovan.Integrations.VK.Android;
using Selvovan.Integrations.VK.IOS;
using UnityEngine;
using Xunit;

// The parts keep static state (the shared logger factory, the VK facade, the stand-in devices).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class VKTests
    {
        private static string Login()
        {
            string result = null;
            VKApi.Login(token => result = "token " + token, reason => result = "failed: " + reason);
            // Results arrive only on later frames, so frames are run until a callback has filled
            // in result.
            Program.RunFramesUntil(() => result != null);
            return result;
        }

        [Fact]
        public void DispatcherRunsActionsQueuedFromOtherThreadsOnTheNextFrameInOrder()
        {
            VKApi.InitMainThreadDispatcher();
            var ran = new List<int>();
            // Actions queued from a worker thread do not run until the next frame, and then they
            // run in queue order.
            Task.Run(() =>
            {
                for (var i = 0; i < 3; i++)
                {
                    // The copy gives each closure its own value; the shared loop variable would
                    // read 3 by the time the actions run.
                    var n = i;
                    MainThreadDispatcher.ExecuteOnUnityThread(() => ran.Add(n));
                }
            }).Wait();
            Assert.Empty(ran);
            PlayerLoop.RunFrame();
            Assert.Equal(new[] { 0, 1, 2 }, ran);
        }

        [Fact]
        public void SettingsAreFoundInResources()
        {
            Assert.True(VKSettings.TryGetSettings(out var settings));
            // The app id comes from the settings asset under Resources.
            Assert.Equal("51234567", settings.VKAppId);
        }

        [Fact]
        public void AndroidLoginSucceedsOnlyWithASignedInAccount()
        {
            VKApi.InitMainThreadDispatcher();
            VKApi.SetApi(new VKAndroidApi());
            // Login fails with no account, succeeds with the signed-in account's token, and fails
            // again after LogOut.
            Assert.StartsWith("failed: ", Login());
            AndroidDevice.SignInVKAccount("abc");
            Assert.Equal("token abc", Login());
            VKApi.LogOut();
            Assert.StartsWith("failed: ", Login());
            Assert.False(VKApi.VKAppExists());
        }

        [Fact]
        public void IOSLoginAndAppCheckFollowTheSignedInAccount()
        {
            VKApi.SetApi(new VKIOSApi());
            // With no account, both the app check and login fail; signing in makes both succeed.
            NativeDevice.StandIn_SignInVKAccount(null);
            Assert.False(VKApi.VKAppExists());
            Assert.Equal("failed: VK login failed", Login());
            NativeDevice.StandIn_SignInVKAccount("ios");
            Assert.True(VKApi.VKAppExists());
            Assert.Equal("token ios", Login());
        }
    }
}
