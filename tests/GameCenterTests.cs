using System;
using Example;
using Selvovan.Integrations.GameCenter;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GameCenterTests
    {
        [Fact]
        public void LoginFailsWithoutAPlayerThenSucceedsOnTheNextFrame()
        {
            NativeDevice.StandIn_SignInGameCenterPlayer(null, null);
            string failure = null;
            GameCenterAuth.Login((code, description) => failure = code + " " + description, (url, signature, salt, timeStamp) => { });
            Assert.Null(failure);
            PlayerLoop.RunFrame();
            Assert.StartsWith("6 ", failure);
            Assert.Null(GameCenterAuth.LocalPlayerID);

            NativeDevice.StandIn_SignInGameCenterPlayer("G:7", "Seven");
            (string url, byte[] signature, byte[] salt, ulong timeStamp) result = default;
            GameCenterAuth.Login((code, description) => { }, (url, signature, salt, timeStamp) => result = (url, signature, salt, timeStamp));
            PlayerLoop.RunFrame();
            Assert.Contains("G:7", result.url);
            Assert.Equal(32, result.signature.Length);
            Assert.Equal(8, result.salt.Length);
            // The timestamp must fall within the last minute, measured in Unix milliseconds.
            Assert.InRange(result.timeStamp, (ulong)DateTimeOffset.UtcNow.AddMinutes(-1).ToUnixTimeMilliseconds(), (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            Assert.Equal("G:7", GameCenterAuth.LocalPlayerID);
            Assert.Equal("Seven", GameCenterAuth.LocalPlayerAlias);
        }
    }
}
