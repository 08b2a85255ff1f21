/*
 * Walks through the libraries one section at a time: FPS counters, bit-level serialization, the
 * shared logger factory, VK sign-in through the Android and then the iOS API, Game Center sign-in,
 * and finally DLC download and loading. No engine drives frames here, so Run and RunFramesUntil
 * pump PlayerLoop by hand. Callbacks and awaits that land on the main-thread context run only
 * inside those pumped frames. The sections share process-wide state, such as the logger factory,
 * the device's signed-in accounts and the API chosen through VKApi.SetApi.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using Selvovan.FPSTracking;
using Selvovan.Integrations.VK;
using Selvovan.Integrations.GameCenter;
using Selvovan.Integrations.VK.Android;
using Selvovan.Integrations.VK.IOS;
using Selvovan.Logging;
using Selvovan.Logging.Providers;
using Selvovan.NetCode.Serialization;
using Selvovan.NetCode.Serialization.Serializers;
using Selvovan.Standoff2.DLCSupport;
using Selvovan.Standoff2.DLCSupport.Exceptions;
using Selvovan.Standoff2.DLCSupport.Utils;
using UnityEngine;

namespace Example
{
    public class Program
    {
        public static void Main()
        {
            Fps();
            Serialization();
            Logging();
            VKAndroid();
            GameCenter();
            VKIOS();
            DLC();
        }

        /// <summary>
        /// Runs an async job on the main thread to its end, as the engine would: its awaits go on
        /// at the frames that run until it is done.
        /// </summary>
        public static T Run<T>(Func<Task<T>> job)
        {
            // Setting the frame context here makes awaits inside the job capture it, so they
            // resume through its queue, which only PlayerLoop.RunFrame drains.
            SynchronizationContext.SetSynchronizationContext(PlayerLoop.MainThreadContext);
            var task = job();
            // The job runs synchronously up to its first incomplete await; after that, each frame
            // runs the continuations posted so far, until the task completes or the frame cap is
            // reached.
            RunFramesUntil(() => task.IsCompleted);
            // One frame more, for what its last steps posted (progress reports).
            PlayerLoop.RunFrame();
            // GetAwaiter().GetResult() rethrows the job's own exception rather than wrapping it in
            // an AggregateException.
            return task.GetAwaiter().GetResult();
        }

        public static void Run(Func<Task> job) => Run(async () => { await job(); return 0; });

        /// <summary>
        /// Runs frames, as the engine does, until the condition holds; gives the frames it took.
        /// </summary>
        public static int RunFramesUntil(Func<bool> done)
        {
            var frames = 0;
            // The cap of 10000 frames, each of which sleeps at least 1 ms, ends a wait whose
            // condition never holds; the caller then gets 10000 back and cannot tell this from
            // success without checking the condition itself.
            while (!done() && frames < 10000)
            {
                PlayerLoop.RunFrame();
                frames++;
                // Yields the CPU so that work on other threads can post its results between frames
                // instead of this loop spinning.
                Thread.Sleep(1);
            }
            return frames;
        }

        private static void Fps()
        {
            Console.WriteLine("== FPS tracking: 3 s at 60 fps, 1 s at 15 fps, 3 s at 60 fps");
            var counter = new AccumulativeFPSCounter(1f);
            var smoothed = new BufferSmoothedAccumulativeFPSCounter(0.5f, 4);
            var monitor = new FPSMonitor(true) { IsMonitoring = true };
            // Each entry is one simulated second made of that many frames of 1/fps seconds each;
            // for example, 15 frames of 1/15 s add up to about one second.
            var fpsPerSecond = new[] { 60, 60, 60, 15, 60, 60, 60 };
            for (var second = 0; second < fpsPerSecond.Length; second++)
            {
                for (var frame = 0; frame < fpsPerSecond[second]; frame++)
                {
                    var frameTime = 1f / fpsPerSecond[second];
                    counter.SampleFrame(frameTime);
                    smoothed.SampleFrame(frameTime);
                    monitor.SampleFrame(frameTime);
                }
                Console.WriteLine($"second {second + 1}: fixed {counter.CurrentFPS}, smoothed {smoothed.CurrentFPS}, monitor latest {monitor.AverageFPS}");
            }
            Console.WriteLine($"monitor: min {monitor.MinFPS}, max {monitor.MaxFPS}, latest {monitor.AverageFPS}, median {monitor.MedianFPS}");
            // The four values sorted are 30, 45, 50, 60, so the two middle values are 45 and 50,
            // and the printed result shows how FindMedian handles an even count.
            Console.WriteLine($"median of 30, 60, 45, 50: {FPSMonitor.FindMedian(new List<short> { 30, 60, 45, 50 })}");
            counter.ResetValues();
            smoothed.ResetValues();
            // 31 frames of 1/30 s add up to about 1.03 s, a little more than one second.
            for (var frame = 0; frame < 31; frame++)
            {
                counter.SampleFrame(1f / 30);
                smoothed.SampleFrame(1f / 30);
            }
            Console.WriteLine($"after ResetValues, 1 s at 30 fps: fixed {counter.CurrentFPS}, smoothed {smoothed.CurrentFPS}");
        }

        private static void Serialization()
        {
            Console.WriteLine("== Serialization");
            var stream = new BinaryStream();
            stream.Write(8);
            stream.Write("hello");
            stream.WriteBit(true);
            stream.WriteBit(false);
            stream.WriteBit(true);
            stream.Write((short)-300);
            byte small = 5;
            // The read below uses a fixed width of 3 bits, the width of 5 in binary (101), so the
            // two sides line up only if BitCount gives 3 here.
            stream.WriteByte(small, small.BitCount());
            Console.WriteLine($"wrote int 8, \"hello\", bits 1 0 1, short -300, 3-bit byte 5: {stream.Buffer.Length} bytes");
            var reader = new BinaryStream();
            reader.Reset(stream.Buffer, 0, stream.Buffer.Length);
            Console.WriteLine($"read back: {reader.ReadInt32()}, \"{reader.ReadString()}\", bits {(reader.ReadBit() ? 1 : 0)} {(reader.ReadBit() ? 1 : 0)} {(reader.ReadBit() ? 1 : 0)}, short {reader.ReadInt16()}, 3-bit byte {reader.ReadByte(3)}");
        }

        private static void Logging()
        {
            Console.WriteLine("== Logging at level Info: the debug lines are not written");
            // By ILogger's rule, level loggers below the Info minimum come back null, which is why
            // every channel is reached through ?. below.
            LoggerFactory.Shared.Configuration
                .AddLoggerProvider(new ConsoleLoggerProvider(Console.Out))
                .AddLoggerProvider(new NullLoggerProvider())
                .SetLevel(LogLevel.Info);
            var typed = LoggerFactory.Shared.Create<Program>();
            var labelled = LoggerFactory.Shared.Create("Network");
            foreach (var logger in new[] { typed, labelled })
            {
                // The null-conditional call is what suppresses the debug line at level Info.
                logger.GetDebug()?.LogDebug("frame {0} took {1} ms", 42, 16);
                logger.GetInfo()?.LogInfo("connected to {0}", "lobby");
                logger.GetWarning()?.LogWarning("ping is {0} ms", 250);
                logger.GetError()?.LogError(new InvalidOperationException("socket closed"));
                logger.GetCritical()?.LogCritical("lost {0} packets", 12);
            }
        }

        private static void VKAndroid()
        {
            Console.WriteLine("== VK sign-in on the Android stand-in");
            VKApi.InitMainThreadDispatcher();
            VKApi.SetApi(new VKAndroidApi());
            Console.WriteLine(VKSettings.TryGetSettings(out var settings) ? $"VK app id: {settings.VKAppId}" : "no VK settings");
            VKLogin("no account signed in");
            // The bridge reads the device token when login is called, so once this token is set,
            // the next login succeeds.
            AndroidDevice.SignInVKAccount("example-access-token");
            VKLogin("after an account is signed in on the device");
            VKApi.LogOut();
            VKLogin("after logout");
            Console.WriteLine($"VK app exists: {VKApi.VKAppExists()}");
        }

        private static void VKLogin(string when)
        {
            // Records this thread so that each callback can report whether it was marshalled back
            // here; the bridge answers from a Task.Run thread.
            var mainThread = Environment.CurrentManagedThreadId;
            string result = null;
            VKApi.Login(
                token => result = $"success, token {token}, on the main thread: {Environment.CurrentManagedThreadId == mainThread}",
                reason => result = $"failed: {reason}, on the main thread: {Environment.CurrentManagedThreadId == mainThread}");
            // The answer comes from another thread and is handed over at a later frame, so frames
            // are pumped until it arrives, and their count is printed.
            var frames = RunFramesUntil(() => result != null);
            Console.WriteLine($"login {when}: {result}, after {frames} frame(s)");
        }

        private static void GameCenter()
        {
            Console.WriteLine("== Game Center on the iOS stand-in");
            GameCenterLogin("no player signed in");
            NativeDevice.StandIn_SignInGameCenterPlayer("G:1000000042", "Player One");
            GameCenterLogin("after a player is signed in on the device");
            Console.WriteLine($"LocalPlayerID: {GameCenterAuth.LocalPlayerID}, LocalPlayerAlias: {GameCenterAuth.LocalPlayerAlias}");
        }

        private static void GameCenterLogin(string when)
        {
            string result = null;
            // The error callback comes first and the success callback second; the success callback
            // receives the verification url, signature, salt and timestamp.
            GameCenterAuth.Login(
                (code, description) => result = $"failed, code {code}: {description}",
                (url, signature, salt, timeStamp) => result = $"success, url {url}, signature {signature.Length} bytes, salt {salt.Length} bytes, timestamp {timeStamp}");
            RunFramesUntil(() => result != null);
            Console.WriteLine($"login {when}: {result}");
        }

        private static void VKIOS()
        {
            Console.WriteLine("== VK sign-in on the iOS stand-in");
            VKApi.SetApi(new VKIOSApi());
            Console.WriteLine($"VK app exists: {VKApi.VKAppExists()}");
            VKApi.Login(token => Console.WriteLine($"login: success, token {token}"), reason => Console.WriteLine($"login: {reason}"));
            NativeDevice.StandIn_SignInVKAccount("ios-access-token");
            Console.WriteLine($"a VK account is signed in on the device; VK app exists: {VKApi.VKAppExists()}");
            VKApi.Login(token => Console.WriteLine($"login: success, token {token}"), reason => Console.WriteLine($"login: {reason}"));
        }

        private static void DLC()
        {
            Console.WriteLine("== DLC support: a Required and an OnDemand DLC from the DLCServer folder");
            var localFolder = Path.Combine(AppContext.BaseDirectory, "DLCLocal");
            // Deleting the local folder makes each run start with nothing downloaded, so the first
            // size fetch covers every required bundle.
            if (Directory.Exists(localFolder))
                Directory.Delete(localFolder, true);
            var service = new DLCService();
            // FolderDLCProvider gives each DLC its own subfolder of this folder, named after the
            // DLC's id.
            service.AddProvider(new FolderDLCProvider(Path.Combine(AppContext.BaseDirectory, "DLCServer"), localFolder), 0);

            Console.WriteLine($"required download size: {Run(() => service.FetchRequiredContentDownloadSize(CancellationToken.None))} bytes");
            ulong downloaded = 0;
            // Progress<T> captures the current context when it is built, and inside Run that is
            // the frame context, so the handler runs in pumped frames. Run's extra final frame
            // lets the last report through before downloaded is printed.
            Run(() => service.DownloadRequiredContent(CancellationToken.None, new Progress<LoadProgress>(progress =>
            {
                downloaded = progress.CurrentBytes;
                Console.WriteLine($"downloading: {progress.CurrentBytes} bytes done");
            })));
            // FolderDLCInstance counts only missing files, so once its required bundles are
            // present it contributes 0 bytes to this size.
            Console.WriteLine($"downloaded {downloaded} bytes; required download size now: {Run(() => service.FetchRequiredContentDownloadSize(CancellationToken.None))} bytes");

            Run(() => service.Refresh());
            Console.WriteLine($"content entries after Refresh(): {string.Join(", ", service.AllEntries.Select(entry => entry.ContentId))}");
            foreach (var entry in service.AllEntries)
            {
                var pack = service.For(entry);
                var address = entry.ContentId == "dragon-skins" ? "skins/dragon-rifle" : "skins/frost-knife";
                // A fresh lifetime for each load; ending it drops this load's reference to the
                // bundle, which allows the bundle to unload.
                var lifetime = new LifetimeDefinition();
                var asset = Run(() => pack.Load<DLCAsset>(address, lifetime.Lifetime));
                Console.WriteLine($"{entry.ContentId}: loaded {address}: {asset.name}, Title \"{asset.Title}\"");
                lifetime.Terminate();
                var again = new LifetimeDefinition();
                var reloaded = Run(() => pack.Load<DLCAsset>(address, again.Lifetime));
                // ReferenceEquals separates a newly deserialized copy from the first asset,
                // because the reload reads the bundle file again.
                Console.WriteLine($"{entry.ContentId}: after its lifetime ended the bundle was unloaded; the next request loads it again: a new copy {!ReferenceEquals(asset, reloaded)}, Title \"{reloaded.Title}\"");
                again.Terminate();
            }

            try
            {
                // Only ContentPackNotFoundException is caught; any other exception from For
                // propagates out of DLC.
                service.For(new SkinCollection { Id = "summer-skins" });
            }
            catch (ContentPackNotFoundException exception)
            {
                Console.WriteLine($"For(summer-skins): {exception.GetType().Name}: {exception.Message}");
            }
        }
    }
}
