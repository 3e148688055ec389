/*
 * Stand-in for the EvdeLia SDK client (Plugin and its EventHandler) together with its game server:
 * each call does the server's work on ServerData (the JSON file in the data folder) for the user set
 * by SetInfo and answers on a later frame, through the EventHandler delegate set before the call or
 * the callback passed in, with "status" a ResultType (INTERNET while the network is off).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using SimpleJSON;
using UnityEngine;

namespace EvdeLia
{
    public class EventHandler : MonoBehaviour
    {
        public EvdeLiaDelegate OnAccessDelegate;
        public EvdeLiaDelegate OnForumDelegate;
        public EvdeLiaDelegate OnReceiptDelegate;
        public EvdeLiaDelegate OnCouponDelegate;
        public EvdeLiaDelegate OnPostboxDelegate;
        public EvdeLiaDelegate OnStorageDelegate;
    }

    public class Plugin : MonoBehaviour
    {
        const long Day = 86400;

        string _user;
        string _nickname;

        EventHandler Handler { get { return GetComponent<EventHandler>(); } }

        public void SetInfo(string gameUUID, string nickname, int versionCode)
        {
            _user = gameUUID;
            _nickname = nickname;
        }

        /// <summary>Runs the server's work now (offline: INTERNET, no user: FAILED) and answers on a later frame.</summary>
        void Answer(EvdeLiaDelegate to, Func<ServerData, Dictionary<string, object>, ResultType> work)
        {
            var dic = new Dictionary<string, object>();
            ResultType status = ResultType.INTERNET;
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                status = ResultType.FAILED;
            }
            if (status == ResultType.FAILED && _user != null)
            {
                ServerData data = ServerData.Load();
                status = work(data, dic);
                if (status == ResultType.SUCCESS) data.Save();
            }
            dic["status"] = status;
            Engine.Post(() => to?.Invoke(dic));
        }

        public void Init(bool access)
        {
            Answer(Handler.OnAccessDelegate, (data, dic) =>
            {
                var subs = new ArrayList();
                foreach (ServerData.Subscription s in ServerData.Of(data.Subscriptions, _user).Where(s => s.Expire > ServerData.Now))
                {
                    subs.Add(new Dictionary<string, object> { { "ttl", s.Expire - ServerData.Now } });
                }
                dic["postbox_subscription"] = subs;
                return ResultType.SUCCESS;
            });
        }

        public void OpenForum() { Application.OpenURL(ServerData.Load().ForumUrl); }

        public void OpenForumView(string url) { Application.OpenURL(url); }

        public void OpenHelp() { Application.OpenURL(ServerData.Load().HelpUrl); }

        public void ForumThread(string lang, string type, int count)
        {
            Answer(Handler.OnForumDelegate, (data, dic) =>
            {
                if (!data.News.TryGetValue(lang, out List<ServerData.Thread> threads)) threads = data.News["en_US"];
                var list = threads.Take(count).Select(t => new Dictionary<string, string> { { "title", t.Title }, { "url", t.Url } });
                dic["thread"] = (JSONArray)JSONNode.Parse(JsonSerializer.Serialize(list));
                return ResultType.SUCCESS;
            });
        }

        public void ReceiptVerification(string productID, string receipt, string signature, string sku)
        {
            Answer(Handler.OnReceiptDelegate, (data, dic) =>
            {
                if (signature != Util.HashMessage(receipt, Setting.SECRET_KEY)) return ResultType.HASH;
                try
                {
                    using (JsonDocument doc = JsonDocument.Parse(receipt))
                    {
                        if (doc.RootElement.GetProperty("productId").GetString() != productID) return ResultType.FAILED;
                    }
                }
                catch (Exception e) when (e is JsonException || e is KeyNotFoundException || e is InvalidOperationException)
                {
                    return ResultType.FAILED;
                }
                dic["product_id"] = productID;
                return ResultType.SUCCESS;
            });
        }

        public void CouponCheck(string code)
        {
            Answer(Handler.OnCouponDelegate, (data, dic) =>
            {
                List<string> used = ServerData.Of(data.UsedCoupons, _user);
                if (!data.Coupons.TryGetValue(code, out ServerData.Coupon coupon) || used.Contains(code)) return ResultType.FAILED;
                used.Add(code);
                dic["item_code"] = coupon.ItemCode;
                dic["item_count"] = coupon.ItemCount;
                return ResultType.SUCCESS;
            });
        }

        /// <summary>This user's postbox, without the mails that have expired.</summary>
        List<ServerData.Mail> Postbox(ServerData data)
        {
            List<ServerData.Mail> box = ServerData.Of(data.Postboxes, _user);
            box.RemoveAll(m => m.Expire <= ServerData.Now);
            return box;
        }

        public void PostboxItemSend(string code, int count, short expireDays, string message)
        {
            Answer(Handler.OnPostboxDelegate, (data, dic) =>
            {
                Postbox(data).Add(new ServerData.Mail
                {
                    Uid = Guid.NewGuid().ToString("N"), ItemCode = code, ItemCount = count,
                    Expire = ServerData.Now + expireDays * Day, Message = message ?? ""
                });
                return ResultType.SUCCESS;
            });
        }

        public void PostboxItem()
        {
            Answer(Handler.OnPostboxDelegate, (data, dic) =>
            {
                var items = new ArrayList();
                foreach (ServerData.Mail m in Postbox(data))
                {
                    items.Add(new Dictionary<string, object>
                    {
                        { "uid", m.Uid }, { "item_code", m.ItemCode }, { "item_count", m.ItemCount },
                        { "expire_sec", m.Expire - ServerData.Now }, { "message", m.Message ?? "" }
                    });
                }
                dic["item"] = items;
                return ResultType.SUCCESS;
            });
        }

        public void PostboxItemUse(string uid)
        {
            Answer(Handler.OnPostboxDelegate, (data, dic) =>
            {
                List<ServerData.Mail> box = Postbox(data);
                ServerData.Mail mail = box.Find(m => m.Uid == uid);
                if (mail == null) return ResultType.FAILED;
                box.Remove(mail);
                dic["item_code"] = mail.ItemCode;
                dic["item_count"] = mail.ItemCount;
                return ResultType.SUCCESS;
            });
        }

        public void PostboxClear()
        {
            Answer(Handler.OnPostboxDelegate, (data, dic) =>
            {
                Postbox(data).Clear();
                return ResultType.SUCCESS;
            });
        }

        public void PostboxSubscriptionRegister(string productUID)
        {
            Answer(Handler.OnPostboxDelegate, (data, dic) =>
            {
                ServerData.Of(data.Subscriptions, _user).Add(new ServerData.Subscription { ProductUid = productUID, Expire = ServerData.Now + 30 * Day });
                return ResultType.SUCCESS;
            });
        }

        /// <summary>A ranking's entries, best score first.</summary>
        static List<ServerData.Entry> Ordered(ServerData data, string rankingUid)
        {
            return ServerData.Of(data.Rankings, rankingUid).OrderByDescending(e => e.Score).ToList();
        }

        public void RankingRecord(string rankingUid, string nation, double score, string json, EvdeLiaDelegate cb)
        {
            Answer(cb, (data, dic) =>
            {
                List<ServerData.Entry> entries = ServerData.Of(data.Rankings, rankingUid);
                ServerData.Entry mine = entries.Find(e => e.User == _user);
                if (mine == null) entries.Add(mine = new ServerData.Entry { User = _user, Score = double.MinValue });
                if (score >= mine.Score)
                {
                    mine.Nickname = _nickname;
                    mine.Score = score;
                    mine.PlayerData = json;
                }
                return ResultType.SUCCESS;
            });
        }

        public void RankingMy(string rankingUid, EvdeLiaDelegate cb)
        {
            Answer(cb, (data, dic) =>
            {
                List<ServerData.Entry> entries = Ordered(data, rankingUid);
                int index = entries.FindIndex(e => e.User == _user);
                dic["ranking"] = index < 0 ? entries.Count + 1 : index + 1;
                dic["nickname"] = _nickname;
                return ResultType.SUCCESS;
            });
        }

        public void Ranking(string rankingUid, int count, EvdeLiaDelegate cb)
        {
            Answer(cb, (data, dic) =>
            {
                var order = new ArrayList();
                foreach (ServerData.Entry e in Ordered(data, rankingUid).Take(count))
                {
                    order.Add(new Dictionary<string, object> { { "nickname", e.Nickname }, { "player_data", e.PlayerData } });
                }
                dic["order"] = order;
                return ResultType.SUCCESS;
            });
        }

        public void StorageSave(string userId, string data, bool overwrite)
        {
            Answer(Handler.OnStorageDelegate, (server, dic) =>
            {
                server.Storage[userId] = data;
                return ResultType.SUCCESS;
            });
        }

        public void StorageLoad(string userId)
        {
            Answer(Handler.OnStorageDelegate, (server, dic) =>
            {
                if (!server.Storage.TryGetValue(userId, out string value)) return ResultType.FAILED;
                dic["value"] = value;
                return ResultType.SUCCESS;
            });
        }
    }
}
