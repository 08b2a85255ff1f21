/*
 * Receives authentication results from Java through a proxy for the interface named in
 * TargetJavaInterface. The Java side calls onAuthSuccess or onAuthFailed by name, and each one
 * hands its string to VKIntegrationThreadHelper.RunOnMainThread to invoke the delegate that
 * BindCallback last stored.
 */
using System;
using UnityEngine;
using UnityEngine.Scripting;

namespace Selvovan.Integrations.VK.Android
{
    [Preserve]
    public class UnityAuthCallbackReceiver : AndroidJavaProxy
    {
        private const string TargetJavaInterface = "com.selvovan.vkintegration.IUnityAuthCallbackReceiver";

        private Action<string> _onAuthSuccess;
        private Action<string> _onAuthFailed;

        public UnityAuthCallbackReceiver() : base(TargetJavaInterface)
        {
        }

        /// <summary>
        /// Replaces both delegates at once, so a later binding overrides any earlier pair.
        /// </summary>
        public void BindCallback(Action<string> onSuccess, Action<string> onFail)
        {
            _onAuthSuccess = onSuccess;
            _onAuthFailed = onFail;
        }

        /// <summary>
        /// AndroidJavaProxy dispatches Java calls by method name, so this name must match the Java
        /// interface exactly, and [Preserve] stops stripping of a method reached only that way.
        /// </summary>
        [Preserve]
        public void onAuthSuccess(string token)
        {
            // The field is read when the lambda runs. A missing callback is skipped.
            VKIntegrationThreadHelper.RunOnMainThread(() => _onAuthSuccess?.Invoke(token));
        }

        [Preserve]
        public void onAuthFailed(string reason)
        {
            VKIntegrationThreadHelper.RunOnMainThread(() => _onAuthFailed?.Invoke(reason));
        }
    }
}
