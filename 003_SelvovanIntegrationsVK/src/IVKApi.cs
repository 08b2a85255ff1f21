/*
 * Declares the login, logout and VK app check a backend provides.
 */
using System;

namespace Selvovan.Integrations.VK
{
    public interface IVKApi
    {
        void Login(Action<string> onSuccess, Action<string> onFail);

        void Logout();

        bool VKAppExists();
    }
}
