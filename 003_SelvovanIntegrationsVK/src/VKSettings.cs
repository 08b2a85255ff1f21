using UnityEngine;

namespace Selvovan.Integrations.VK
{
    public class VKSettings : ScriptableObject
    {
        /// <summary>
        /// As written this always sets the instance to null and returns false, so callers must
        /// check the result first.
        /// </summary>
        public static bool TryGetSettings(out VKSettings vkSettingsInstance)
        {
            vkSettingsInstance = null;
            bool found = default(bool);
            return found;
        }

        public string VKAppId;
    }
}
