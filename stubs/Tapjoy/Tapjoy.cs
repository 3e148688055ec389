/*
 * Stand-in for the Tapjoy SDK: Connect succeeds on a later frame while the network is on; an
 * offerwall placement's content is ready once requested while connected, and showing it raises
 * OnContentShow, then OnContentDismiss. Currency earned in the offerwall ("tapjoy_balance" in the
 * server stand-in's ServerData.json) is announced by GetCurrencyBalance through OnEarnedCurrency
 * once, and SpendCurrency spends it.
 */
using System;
using UnityEngine;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        static int _announced;

        public static bool PushNotificationDisabled { get; private set; }
        public static bool IsConnected { get; private set; }

        public static event Action OnConnectSuccess;
        public static event Action<string, int> OnEarnedCurrency;

        internal static bool Online { get { return Application.internetReachability != NetworkReachability.NotReachable; } }

        public static void Connect()
        {
            Engine.Post(() =>
            {
                if (!Online) return;
                IsConnected = true;
                OnConnectSuccess?.Invoke();
            });
        }

        public static void GetCurrencyBalance()
        {
            Engine.Post(() =>
            {
                int balance = EvdeLia.ServerData.Load().TapjoyBalance;
                if (!IsConnected || !Online || balance <= _announced) return;
                int earned = balance - _announced;
                _announced = balance;
                OnEarnedCurrency?.Invoke("Diamond", earned);
            });
        }

        public static void SpendCurrency(int amount)
        {
            EvdeLia.ServerData data = EvdeLia.ServerData.Load();
            data.TapjoyBalance -= amount;
            data.Save();
            _announced -= amount;
        }

        public static void ShowDefaultEarnedCurrencyAlert() { Console.WriteLine("tapjoy: you earned currency"); }

        public static void SetPushNotificationDisabled(bool disabled) { PushNotificationDisabled = disabled; }

        public static void Reset()
        {
            IsConnected = false;
            _announced = 0;
            PushNotificationDisabled = false;
        }
    }

    public class TJPlacement
    {
        bool _ready;

        public static event Action<TJPlacement> OnContentShow;
        public static event Action<TJPlacement> OnContentDismiss;

        public static TJPlacement CreatePlacement(string name) { return new TJPlacement(); }

        public void RequestContent()
        {
            Engine.Post(() => _ready = _ready || Tapjoy.IsConnected && Tapjoy.Online);
        }

        public bool IsContentReady() { return _ready; }

        public void ShowContent()
        {
            if (!_ready) return;
            _ready = false;
            Engine.Post(() =>
            {
                OnContentShow?.Invoke(this);
                Engine.Post(() => OnContentDismiss?.Invoke(this));
            });
        }
    }
}
