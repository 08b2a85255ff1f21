/*
 * Android implementation of IVKApi. On the first Login or Logout, it creates a Java VKUnityBridge
 * from the Unity activity and registers one callback receiver with it. Later calls reuse both
 * objects. Login rebinds the receiver's delegates before each request. VKAppExists always reports
 * false.
 */
using System;
using UnityEngine;

namespace Selvovan.Integrations.VK.Android
{
    public class VKAndroidApi : IVKApi
    {
        private AndroidJavaObject _VKUnityBridge;
        private UnityAuthCallbackReceiver _callbackReceiver;

        private void InitIfNotInitialized()
        {
            if (_VKUnityBridge != null)
                return;
            
            var activity = VKIntegrationThreadHelper.GetUnityActivityNative();
            // Returning here leaves the bridge null, so the next call attempts initialization
            // again.
            if (activity == null)
            {
                Debug.LogError("VKAndroidApi InitIfNotInitialized Unity Activity was not found");
                return;
            }
            
            var klass = new AndroidJavaClass("com.selvovan.vkintegration.VKUnityBridge");
            _VKUnityBridge = klass.CallStatic<AndroidJavaObject>("newVKUnityBridge", activity);

            // The receiver is kept across attempts, so the same proxy object is registered with
            // Java.
            if (_callbackReceiver == null)
                _callbackReceiver = new UnityAuthCallbackReceiver();

            _VKUnityBridge.Call("setUnityCallback", _callbackReceiver);
        }

        public void Login(Action<string> onSuccess, Action<string> onFail)
        {
            InitIfNotInitialized();
            // Binding happens before the login call so that a callback triggered by it reaches the
            // current pair.
            _callbackReceiver.BindCallback(onSuccess, onFail);
            _VKUnityBridge.Call("login");
        }

        public void Logout()
        {
            InitIfNotInitialized();
            _VKUnityBridge.Call("logout");
        }

        public bool VKAppExists() => false;
    }
}
