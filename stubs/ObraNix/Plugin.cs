/*
 * Stand-in for the ObraNix service client: Init answers OnObraNixDelegate on a later frame; the
 * latest version, ad rates, banners, cross promotion and fan pages come from the same server data
 * file as the EvdeLia stand-in (EvdeLia.ServerData); addresses go to Application.OpenURL.
 */
using System.Collections;
using System.Collections.Generic;
using EvdeLia;
using UnityEngine;

namespace ObraNix
{
    public class Plugin : MonoBehaviour
    {
        public string GameUUID;
        public string GameNickname;
        public int VersionCode;
        public string GameLanguage;
        public ObraNixDelegate OnObraNixDelegate;

        public void Init()
        {
            ObraNixDelegate to = OnObraNixDelegate;
            Engine.Post(() => to?.Invoke());
        }

        public bool GetUpdate() { return ServerData.Load().LatestVersion > VersionCode; }

        public int GetADPercent(string network)
        {
            return ServerData.Load().AdPercent.TryGetValue(network, out int percent) ? percent : 100;
        }

        public ArrayList GetBanner() { return new ArrayList(ServerData.Load().Banners); }

        public Dictionary<string, string> GetCrossPromotion() { return ServerData.Load().CrossPromotion; }

        public void OpenCrossPromotion()
        {
            Dictionary<string, string> promotion = GetCrossPromotion();
            if (promotion != null) Application.OpenURL(promotion["url"]);
        }

        public void FacebookFanPage() { Application.OpenURL(ServerData.Load().FacebookUrl); }

        public void TwitterFanPage() { Application.OpenURL(ServerData.Load().TwitterUrl); }
    }
}
