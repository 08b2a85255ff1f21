using UnityEngine;

namespace Selvovan.Integrations.VK
{
    public class VKSettings : ScriptableObject
    {
        /// <summary>
        /// Loads the settings asset from Resources; the instance is null and the result false when
        /// it is missing, so callers must check the result first.
        /// </summary>
        public static bool TryGetSettings(out VKSettings vkSettingsInstance)
        {
            vkSettingsInstance = Resources.Load<VKSettings>(nameof(VKSettings));
            return vkSettingsInstance != null;
        }

        public string VKAppId;
    }
}
