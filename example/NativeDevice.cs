using System.Runtime.InteropServices;

namespace Example
{
    /// <summary>
    /// The sign-in calls of the native stand-in (stubs/iOS): they sign a player or an account in on
    /// the stand-in device.
    /// </summary>
    public static class NativeDevice
    {
        [DllImport("__Internal")]
        public static extern void StandIn_SignInGameCenterPlayer(string playerId, string alias);

        [DllImport("__Internal")]
        public static extern void StandIn_SignInVKAccount(string accessToken);
    }
}
