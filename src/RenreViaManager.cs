/*
 * Connects the game to two server plugins: one for account, postbox mail, coupons, receipts,
 * rankings and cloud storage, and one for update checks, ad rates, cross promotion and banners.
 * Awake collects sibling managers, and OnEnable hooks Load to the save system, so startup runs
 * Load, then Init, OnInit, OnObraNixInit, ObraNixInfo, CheckCrossPromotion and ForumThread, each
 * step continuing the next. Every server request follows one pattern: it calls SetInfo with UUID,
 * nickname and versionCode, puts a callback in a delegate slot of the plugin's EventHandler, then
 * sends. Callbacks test dic["status"] against ResultType.SUCCESS or INTERNET and otherwise show a
 * FailPopUp code. Most requests are refused while gameUUID or gameNickname is null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using EvdeLia;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class RenreViaManager : MonoBehaviour
{
	/// <summary>
	/// Raised by JsonSave with the loaded ES2 data and the outgoing dictionary, so subscribers can
	/// add their own keys before the dictionary is serialized.
	/// </summary>
	public static event RenreViaManager.RenreviaSaveEventHandler RenreviaSaveEvent;

	/// <summary>
	/// Raised last in StorageLoadCheck, after the local save has been wiped and refilled, with the
	/// deserialized cloud dictionary for subscribers to restore from.
	/// </summary>
	public static event RenreViaManager.RenreviaLoadEventHandler RenreviaLoadEvent;

	/// <summary>
	/// Raised only by MailEventStart.
	/// </summary>
	public static event RenreViaManager.RenreviaMailEventHandler RenreviaMailEventStart;

	/// <summary>
	/// Raised by DelPostboxItem after a claimed mail entry is destroyed; if nothing is subscribed,
	/// the NullReferenceException is caught there.
	/// </summary>
	public static event RenreViaManager.RenreviaMailEventHandler RenreviaMailEventEnd;

	/// <summary>
	/// Every manager comes from the ParentComponent on the parent transform, so this object must be
	/// a child of an object that carries one; the Plugin and EventHandler must sit on this same
	/// GameObject.
	/// </summary>
	private void Awake()
	{
		this._adManager = base.transform.parent.GetComponent<ParentComponent>()._adManager;
		this._shopManager = base.transform.parent.GetComponent<ParentComponent>()._shopManager;
		this._popUpManager = base.transform.parent.GetComponent<ParentComponent>()._popUpManager;
		this._gameManager = base.transform.parent.GetComponent<ParentComponent>()._gameManager;
		this._evdeLia = base.GetComponent<Plugin>();
		this._evdeLiaHandler = base.GetComponent<global::EvdeLia.EventHandler>();
	}

	private void OnEnable()
	{
		// The whole server startup chain begins only when SaveLoadData raises this event.
		SaveLoadData.LoadEventManager += this.Load;
	}

	/// <summary>
	/// Reads each tag only when it exists, so a missing tag leaves the field as it was: null for
	/// the strings on a first run, and 0 for _langNum, which SetLanguage maps to en_US. Keeps the
	/// ES2Data for OnInit's failure path.
	/// </summary>
	private void Load(ES2Data es2data)
	{
		this._es2data = es2data;
		if (es2data.TagExists("UUID"))
		{
			this.gameUUID = es2data.Load<string>("UUID");
			this._uuidText.text = this.gameUUID;
		}
		if (es2data.TagExists("NickName"))
		{
			this.gameNickname = es2data.Load<string>("NickName");
		}
		if (es2data.TagExists("StID"))
		{
			this.userID = es2data.Load<string>("StID");
		}
		if (es2data.TagExists("LangNum"))
		{
			this._langNum = es2data.Load<int>("LangNum");
		}
		// Test mode overrides all three identity fields regardless of what the save held.
		if (this._test)
		{
			this.userID = "g00000000000000000000";
			this.gameUUID = "00000000-0000-0000-0000-000000000000";
			this.gameNickname = "TestPlayer01";
		}
		this.Init();
	}

	/// <summary>
	/// SetInfo must come before Init so the plugin has the identity. OnAccessDelegate sends the
	/// init result to OnInit.
	/// </summary>
	public void Init()
	{
		this._evdeLia.SetInfo(this.gameUUID, this.gameNickname, this.versionCode);
		this._evdeLiaHandler.OnAccessDelegate = new global::EvdeLia.EvdeLiaDelegate(this.OnInit);
		this._evdeLia.Init(true);
	}

	/// <summary>
	/// On success, this fetches the postbox silently, gives ObraNix the identity, sets the
	/// language, and starts ObraNix, whose callback continues the update and news chain. It then
	/// applies server subscriptions and reads the player's rank. SetLanguage runs before
	/// _obraNix.Init so GameLanguage is set first, and it also fills _nationCode for RankingRecord.
	/// </summary>
	private void OnInit(Dictionary<string, object> dic)
	{
		if (dic["status"].Equals(ResultType.SUCCESS))
		{
			this.PostboxItem(false);
			this._obraNix.GameUUID = this.gameUUID;
			this._obraNix.GameNickname = this.gameNickname;
			this._obraNix.VersionCode = this.versionCode;
			this.SetLanguage();
			this._obraNix.OnObraNixDelegate = new global::ObraNix.ObraNixDelegate(this.OnObraNixInit);
			this._obraNix.Init();
			if (dic.ContainsKey("postbox_subscription"))
			{
				// Each entry must be a Dictionary with a "ttl" value that parses as a double, for
				// example "12.5" gives 12.5. SetVip(false, ttl) runs once per entry in list order.
				ArrayList subscriptions = (ArrayList)dic["postbox_subscription"];
				if (subscriptions.Count > 0)
				{
					foreach (object subscription in subscriptions)
					{
						Dictionary<string, object> dictionary = (Dictionary<string, object>)subscription;
						double ttl = double.Parse(dictionary["ttl"].ToString());
						this._shopManager.SetVip(false, ttl);
					}
				}
			}
			this._rankingManager.RankingMyRecord();
			// Passing 0 makes the callback set both _curRanking and _newRanking to the server
			// rank.
			this.RankingMy(0);
			return;
		}
		// Failure path: no postbox, ObraNix or ranking work runs. It only closes the news popup
		// and checks the VIP stork state from the locally loaded save.
		this._offAddCoin.NewsPopUpEnd();
		this._shopManager.CheckVipStork(this._es2data);
	}

	private void OnObraNixInit()
	{
		this.ObraNixInfo();
	}

	/// <summary>
	/// When an update is required, the update popup opens and the cross promotion and forum chain
	/// does not start. Both ad rates are read in either case. _admobRate keeps its default of 100
	/// until this runs.
	/// </summary>
	public void ObraNixInfo()
	{
		bool update = this._obraNix.GetUpdate();
		if (update)
		{
			this._popUpManager._updatePopUp.gameObject.SetActive(true);
			this._popUpManager._updatePopUp.SetTrigger("Open");
		}
		else
		{
			this.CheckCrossPromotion();
		}
		this._adManager._unityRate = this._obraNix.GetADPercent("unityads");
		this._admobRate = this._obraNix.GetADPercent("admob");
	}

	public void CheckCrossPromotion()
	{
		// A null result means no promotion, so the chain skips straight to the forum news.
		Dictionary<string, string> crossPromotion = this._obraNix.GetCrossPromotion();
		if (crossPromotion != null)
		{
			// _imageLoading[0] is the spinner for the promotion image; GetTexturePromotion hides
			// it when the download succeeds.
			this._imageLoading[0].SetActive(true);
			base.StartCoroutine(this.GetTexturePromotion(crossPromotion["image"]));
		}
		else
		{
			this.ForumThread(false);
		}
	}

	/// <summary>
	/// On success, this builds a sprite that covers the whole texture, with its pivot at the
	/// bottom-left (0,0), and opens the promotion popup. In this class the chain then resumes only
	/// through ClickCrossPromotion. On error it goes straight to ForumThread(false), so the news
	/// still loads.
	/// </summary>
	private IEnumerator GetTexturePromotion(string url)
	{
		UnityWebRequest www = UnityWebRequest.GetTexture(url);
		yield return www.Send();
		if (!www.isError)
		{
			Texture2D texture = ((DownloadHandlerTexture)www.downloadHandler).texture;
			Rect rect = new Rect(0f, 0f, texture.width, texture.height);
			this._imageLoading[0].SetActive(false);
			this._crossProImg.gameObject.SetActive(true);
			this._crossProImg.sprite = Sprite.Create(texture, rect, new Vector2(0f, 0f));
			this._popUpManager._crossProPopUp.gameObject.SetActive(true);
			this._popUpManager._crossProPopUp.SetTrigger("Open");
		}
		else
		{
			this.ForumThread(false);
		}
		yield break;
	}

	/// <summary>
	/// Opens the promotion, closes its popup, and continues the startup chain into the forum news.
	/// </summary>
	public void ClickCrossPromotion()
	{
		this._obraNix.OpenCrossPromotion();
		this._popUpManager._crossProPopUp.SetTrigger("Close");
		this.ForumThread(false);
	}

	/// <summary>
	/// Unlike OpenForumView and OpenHelp, this does no reachability check first. FailPopUp(4) is
	/// the code this class uses for missing identity and generic server failures, and 1 is the code
	/// for connectivity.
	/// </summary>
	public void OpenForum()
	{
		if (this.gameUUID != null && this.gameNickname != null)
		{
			this._evdeLia.SetInfo(this.gameUUID, this.gameNickname, this.versionCode);
			this._evdeLia.OpenForum();
		}
		else
		{
			this._popUpManager.FailPopUp(4);
		}
	}

	/// <summary>
	/// num indexes _url: OnForumThread fills slots 0 to 2 from news threads, and ForumThread fills
	/// slot 3 from a banner. Any slot is null until its source has loaded.
	/// </summary>
	public void OpenForumView(int num)
	{
		if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
		{
			this._popUpManager.FailPopUp(1);
		}
		else if (this.gameUUID != null && this.gameNickname != null)
		{
			this._evdeLia.SetInfo(this.gameUUID, this.gameNickname, this.versionCode);
			this._evdeLia.OpenForumView(this._url[num]);
		}
		else
		{
			this._popUpManager.FailPopUp(4);
		}
	}

	public void OpenHelp()
	{
		if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
		{
			this._popUpManager.FailPopUp(1);
		}
		else if (this.gameUUID != null && this.gameNickname != null)
		{
			this._evdeLia.SetInfo(this.gameUUID, this.gameNickname, this.versionCode);
			this._evdeLia.OpenHelp();
		}
		else
		{
			this._popUpManager.FailPopUp(4);
		}
	}

	/// <summary>
	/// With click false (the startup chain), this skips the reachability check and loads banners.
	/// With click true (UI), it checks the network, skips banners, and rereads LangNum from the
	/// save, so a language changed since startup takes effect. The loading popup turned on here is
	/// turned off either in OnForumThread or in the identity-missing branch.
	/// </summary>
	public void ForumThread(bool click)
	{
		if (click)
		{
			if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
			{
				this._popUpManager.FailPopUp(1);
				return;
			}
		}
		this._popUpManager._loadingPopUp.SetActive(true);
		if (this.gameUUID != null && this.gameNickname != null)
		{
			if (!click)
			{
				ArrayList banner = this._obraNix.GetBanner();
				if (banner.Count > 0)
				{
					this._imageLoading[1].SetActive(true);
					// Each banner starts its own download into the single _eventImg, and _url[3]
					// is overwritten on each pass. With two banners, the link is the second
					// banner's URL, while the image shown is whichever download finishes last.
					foreach (object obj in banner)
					{
						Dictionary<string, string> dictionary = (Dictionary<string, string>)obj;
						base.StartCoroutine(this.GetTextureEvent(dictionary["image"]));
						this._url[3] = dictionary["url"];
					}
				}
			}
			if (click)
			{
				this._langNum = ES2.Load<int>(this._saveFileName + "LangNum");
			}
			// Only indices 1 and 6 get their own news locale; every other language index falls
			// back to en_US. This matches SetLanguage for those two entries.
			string language = "en_US";
			if (this._langNum.Equals(1))
			{
				language = "ko_KR";
			}
			else if (this._langNum.Equals(6))
			{
				language = "ja_JP";
			}
			this._evdeLia.SetInfo(this.gameUUID, this.gameNickname, this.versionCode);
			this._evdeLiaHandler.OnForumDelegate = new global::EvdeLia.EvdeLiaDelegate(this.OnForumThread);
			// Asks for 3 sticky threads, matching the three title slots that OnForumThread fills.
			this._evdeLia.ForumThread(language, "sticky", 3);
		}
		else
		{
			this._popUpManager._loadingPopUp.SetActive(false);
			this._popUpManager.FailPopUp(4);
		}
	}

	/// <summary>
	/// Same download as GetTexturePromotion, but there is no popup and no fallback when the request
	/// fails.
	/// </summary>
	private IEnumerator GetTextureEvent(string url)
	{
		UnityWebRequest www = UnityWebRequest.GetTexture(url);
		yield return www.Send();
		if (!www.isError)
		{
			Texture2D texture = ((DownloadHandlerTexture)www.downloadHandler).texture;
			Rect rect = new Rect(0f, 0f, texture.width, texture.height);
			this._imageLoading[1].SetActive(false);
			this._eventImg.gameObject.SetActive(true);
			this._eventImg.sprite = Sprite.Create(texture, rect, new Vector2(0f, 0f));
		}
		yield break;
	}

	private void OnForumThread(Dictionary<string, object> dic)
	{
		this._popUpManager._loadingPopUp.SetActive(false);
		if (dic["status"].Equals(ResultType.SUCCESS))
		{
			// The news popup opens before the titles are filled. Threads 0, 1 and 2 go into
			// _newsTitleText and _url slots 0 to 2, and slot 3 stays with the banner link.
			this._popUpManager.NewsPopUp();
			JSONArray jsonarray = (JSONArray)dic["thread"];
			if (jsonarray.Count > 0)
			{
				for (int i = 0; i < 3; i++)
				{
					JSONNode jsonnode = jsonarray[i];
					this._newsTitleText[i].text = jsonnode["title"].Value;
					this._url[i] = jsonnode["url"].Value;
				}
			}
		}
		else if (dic["status"].Equals(ResultType.INTERNET))
		{
			this._popUpManager.FailPopUp(1);
		}
		else
		{
			this._popUpManager.FailPopUp(4);
		}
	}

	/// <summary>
	/// Both receipt methods pass four strings to the same plugin call and share
	/// OnReceiptVerification. The Android pair is receipt plus signature and SKU; the iOS pair is
	/// currency and price.
	/// </summary>
	public void ReceiptVerificationAOS(string productID, string receipt, string signature, string sku)
	{
		this._evdeLia.SetInfo(this.gameUUID, this.gameNickname, this.versionCode);
		this._evdeLiaHandler.OnReceiptDelegate = new global::EvdeLia.EvdeLiaDelegate(this.OnReceiptVerification);
		this._evdeLia.ReceiptVerification(productID, receipt, signature, sku);
	}

	public void ReceiptVerificationIOS(string productID, string receipt, string currency, string price)
	{
		this._evdeLia.SetInfo(this.gameUUID, this.gameNickname, this.versionCode);
		this._evdeLiaHandler.OnReceiptDelegate = new global::EvdeLia.EvdeLiaDelegate(this.OnReceiptVerification);
		this._evdeLia.ReceiptVerification(productID, receipt, currency, price);
	}

	/// <summary>
	/// Hides the loading popup, which the two receipt methods do not show themselves. On success
	/// the server's product_id goes to ShopManager; other failures use code 2.
	/// </summary>
	private void OnReceiptVerification(Dictionary<string, object> dic)
	{
		this._popUpManager._loadingPopUp.SetActive(false);
		if (dic["status"].Equals(ResultType.SUCCESS))
		{
			this._shopManager.ReceiptSucceeded(dic["product_id"].ToString());
		}
		else if (dic["status"].Equals(ResultType.INTERNET))
		{
			this._popUpManager.FailPopUp(1);
		}
		else
		{
			this._popUpManager.FailPopUp(2);
		}
	}

	public void CouponCheck()
	{
		if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
		{
			this._popUpManager.FailPopUp(1);
		}
		else
		{
			this._popUpManager._loadingPopUp.SetActive(true);
			if (this.gameUUID != null && this.gameNickname != null)
			{
				this._evdeLia.SetInfo(this.gameUUID, this.gameNickname, this.versionCode);
				this._evdeLiaHandler.OnCouponDelegate = new global::EvdeLia.EvdeLiaDelegate(this.OnCouponCheck);
				// The code is read from _couponText, while OnCouponCheck clears _couponInputField
				// after success.
				this._evdeLia.CouponCheck(this._couponText.text);
			}
			else
			{
				this._popUpManager._loadingPopUp.SetActive(false);
				this._popUpManager.FailPopUp(4);
			}
		}
	}

	/// <summary>
	/// A valid coupon is not granted directly. Its item is mailed to the player's own postbox with
	/// an expiry argument of 99 and no message, and the player then claims it like any other mail.
	/// For example, an item_count of "500" parses to 500. Coupon failures use code 3.
	/// </summary>
	private void OnCouponCheck(Dictionary<string, object> dic)
	{
		this._popUpManager._loadingPopUp.SetActive(false);
		if (dic["status"].Equals(ResultType.SUCCESS))
		{
			string itemCode = dic["item_code"].ToString();
			int itemCount = int.Parse(dic["item_count"].ToString());
			this._couponInputField.text = string.Empty;
			this.PostboxItemSend(itemCode, itemCount, 99, default(string));
		}
		else if (dic["status"].Equals(ResultType.INTERNET))
		{
			this._popUpManager.FailPopUp(1);
		}
		else
		{
			this._popUpManager.FailPopUp(3);
		}
	}

	/// <summary>
	/// Shared by coupons and the VIP gift. Each call replaces the callback in OnPostboxDelegate,
	/// which PostboxItem, PostboxItemUse, PostboxClear and PostboxSubscriptionRegister also assign.
	/// </summary>
	private void PostboxItemSend(string itemCode, int itemCount, short itemExpireDay, string itemMessage)
	{
		this._evdeLia.SetInfo(this.gameUUID, this.gameNickname, this.versionCode);
		this._evdeLiaHandler.OnPostboxDelegate = new global::EvdeLia.EvdeLiaDelegate(this.OnPostboxItemSend);
		this._evdeLia.PostboxItemSend(itemCode, itemCount, itemExpireDay, itemMessage);
	}

	/// <summary>
	/// Every successful send shows CouponMailPopUp, including the VIP gift mails from
	/// SetFirstVipCoroutine.
	/// </summary>
	private void OnPostboxItemSend(Dictionary<string, object> dic)
	{
		if (dic["status"].Equals(ResultType.SUCCESS))
		{
			this._popUpManager.CouponMailPopUp();
		}
		else if (dic["status"].Equals(ResultType.INTERNET))
		{
			this._popUpManager.FailPopUp(1);
		}
		else
		{
			this._popUpManager.FailPopUp(4);
		}
	}

	/// <summary>
	/// Called with click false at startup and after each claimed mail. With click true it first
	/// opens the main screen at button 7. The network check comes before any of that.
	/// </summary>
	public void PostboxItem(bool click)
	{
		if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
		{
			this._popUpManager.FailPopUp(1);
		}
		else
		{
			if (click)
			{
				this._gameManager.ClickMainBtn(7);
			}
			this._popUpManager._loadingPopUp.SetActive(true);
			if (this.gameUUID != null && this.gameNickname != null)
			{
				this._evdeLia.SetInfo(this.gameUUID, this.gameNickname, this.versionCode);
				this._evdeLiaHandler.OnPostboxDelegate = new global::EvdeLia.EvdeLiaDelegate(this.OnPostboxItem);
				this._evdeLia.PostboxItem();
			}
			else
			{
				this._popUpManager._loadingPopUp.SetActive(false);
				this._popUpManager.FailPopUp(4);
			}
		}
	}

	/// <summary>
	/// Rebuilds the mail list from scratch. It clears the old entries, instantiates one prefab per
	/// item according to item_code, and initializes each with this manager, its uid, count, expiry
	/// seconds and message. Then it sets GameManager mark slot 1 and the caution or blank text from
	/// the final count.
	/// </summary>
	private void OnPostboxItem(Dictionary<string, object> dic)
	{
		this._popUpManager._loadingPopUp.SetActive(false);
		if (dic["status"].Equals(ResultType.SUCCESS))
		{
			// Unity's Destroy is deferred to the end of the frame, so enumerating _mailTr while
			// destroying is not disturbed.
			foreach (Transform child in this._mailTr.transform)
			{
				UnityEngine.Object.Destroy(child.gameObject);
			}
			int mailCount = 0;
			if (dic.ContainsKey("item"))
			{
				foreach (object item in (ArrayList)dic["item"])
				{
					Dictionary<string, object> dictionary = (Dictionary<string, object>)item;
					string itemCode = dictionary["item_code"].ToString();
					GameObject mailObject = null;
					// _buffMail order is GOLD_X3, SPEED_X3, CRAFT_X3, GOLD_X2, SPEED_X2, CRAFT_X2
					// at 0 to 5. _packMail order is STARTERPACK, MASTERPACK, VIP30, MONKEYPACK,
					// and _goblinMail order is WP, SD, HM, PT.
					switch (itemCode)
					{
					case "GOLD_X3":
					{
						mailObject = UnityEngine.Object.Instantiate<GameObject>(this._buffMail[0], base.transform.position, Quaternion.identity);
						break;
					}
					case "SPEED_X3":
					{
						mailObject = UnityEngine.Object.Instantiate<GameObject>(this._buffMail[1], base.transform.position, Quaternion.identity);
						break;
					}
					case "CRAFT_X3":
					{
						mailObject = UnityEngine.Object.Instantiate<GameObject>(this._buffMail[2], base.transform.position, Quaternion.identity);
						break;
					}
					case "GOLD_X2":
					{
						mailObject = UnityEngine.Object.Instantiate<GameObject>(this._buffMail[3], base.transform.position, Quaternion.identity);
						break;
					}
					case "SPEED_X2":
					{
						mailObject = UnityEngine.Object.Instantiate<GameObject>(this._buffMail[4], base.transform.position, Quaternion.identity);
						break;
					}
					case "CRAFT_X2":
					{
						mailObject = UnityEngine.Object.Instantiate<GameObject>(this._buffMail[5], base.transform.position, Quaternion.identity);
						break;
					}
					case "GOLD":
					{
						mailObject = UnityEngine.Object.Instantiate<GameObject>(this._coinMail, base.transform.position, Quaternion.identity);
						break;
					}
					case "GEM":
					{
						mailObject = UnityEngine.Object.Instantiate<GameObject>(this._diaMail, base.transform.position, Quaternion.identity);
						break;
					}
					case "STARTERPACK":
					{
						mailObject = UnityEngine.Object.Instantiate<GameObject>(this._packMail[0], base.transform.position, Quaternion.identity);
						break;
					}
					case "MASTERPACK":
					{
						mailObject = UnityEngine.Object.Instantiate<GameObject>(this._packMail[1], base.transform.position, Quaternion.identity);
						break;
					}
					case "VIP30":
					{
						mailObject = UnityEngine.Object.Instantiate<GameObject>(this._packMail[2], base.transform.position, Quaternion.identity);
						break;
					}
					case "MONKEYPACK":
					{
						mailObject = UnityEngine.Object.Instantiate<GameObject>(this._packMail[3], base.transform.position, Quaternion.identity);
						break;
					}
					case "STORK":
					{
						mailObject = UnityEngine.Object.Instantiate<GameObject>(this._storkMail, base.transform.position, Quaternion.identity);
						break;
					}
					case "NOADS":
					{
						mailObject = UnityEngine.Object.Instantiate<GameObject>(this._noAdsMail, base.transform.position, Quaternion.identity);
						break;
					}
					case "WP":
					{
						mailObject = UnityEngine.Object.Instantiate<GameObject>(this._goblinMail[0], base.transform.position, Quaternion.identity);
						break;
					}
					case "SD":
					{
						mailObject = UnityEngine.Object.Instantiate<GameObject>(this._goblinMail[1], base.transform.position, Quaternion.identity);
						break;
					}
					case "HM":
					{
						mailObject = UnityEngine.Object.Instantiate<GameObject>(this._goblinMail[2], base.transform.position, Quaternion.identity);
						break;
					}
					case "PT":
					{
						mailObject = UnityEngine.Object.Instantiate<GameObject>(this._goblinMail[3], base.transform.position, Quaternion.identity);
						break;
					}
					// An unknown code shows the failure popup and skips that item, so it is
					// neither shown nor counted.
					default:
						this._popUpManager.FailPopUp(4);
						continue;
					}
					// SetParent keeps the world scale, so localScale is reset to 1 afterwards to
					// size the entry at the container's own scale.
					mailObject.transform.SetParent(this._mailTr);
					RectTransform rectTransform = mailObject.GetComponent<RectTransform>();
					rectTransform.localScale = new Vector2(1f, 1f);
					mailObject.SetActive(true);
					Mail mail = mailObject.GetComponent<Mail>();
					// expire_sec is parsed as float and item_count as double, and both come in as
					// strings via ToString.
					float expireSec = float.Parse(dictionary["expire_sec"].ToString());
					double itemCount = double.Parse(dictionary["item_count"].ToString());
					mail.Init(this, dictionary["uid"].ToString(), itemCount, expireSec, dictionary["message"].ToString());
					mailCount++;
				}
				// Runs only when "item" exists; without it mailCount stays 0 and the list shows as
				// empty.
				this._rectOffset.MailCount(mailCount);
			}
			if (mailCount.Equals(0))
			{
				this._gameManager._markOn[1] = false;
				this._gameManager.CheckMark();
				this._cautionText.SetActive(false);
				this._mailBlankText.SetActive(true);
				this._mailCount = false;
			}
			else
			{
				this._gameManager._markOn[1] = true;
				this._gameManager.CheckMark();
				this._cautionText.SetActive(true);
				this._mailBlankText.SetActive(false);
				this._mailCount = true;
			}
		}
		else if (dic["status"].Equals(ResultType.INTERNET))
		{
			this._popUpManager.FailPopUp(1);
		}
		else
		{
			this._popUpManager.FailPopUp(4);
		}
	}

	/// <summary>
	/// Remembers the mail's GameObject so OnPostboxItemUse can destroy it on success or drop the
	/// reference on failure.
	/// </summary>
	public void PostboxItemUse(string itemUID, GameObject obj)
	{
		this._popUpManager._loadingPopUp.SetActive(true);
		this._evdeLia.SetInfo(this.gameUUID, this.gameNickname, this.versionCode);
		this._evdeLiaHandler.OnPostboxDelegate = new global::EvdeLia.EvdeLiaDelegate(this.OnPostboxItemUse);
		this._evdeLia.PostboxItemUse(itemUID);
		this._delMail = obj;
	}

	/// <summary>
	/// The reward uses the item_code and item_count the server returns, not the values stored in
	/// the mail entry. A failure leaves the mail on screen.
	/// </summary>
	private void OnPostboxItemUse(Dictionary<string, object> dic)
	{
		this._popUpManager._loadingPopUp.SetActive(false);
		if (dic["status"].Equals(ResultType.SUCCESS))
		{
			string code = dic["item_code"].ToString();
			double count = double.Parse(dic["item_count"].ToString());
			this.Reward(code, count);
			this.DelPostboxItem();
		}
		else if (dic["status"].Equals(ResultType.INTERNET))
		{
			this._popUpManager.FailPopUp(1);
			this._delMail = null;
		}
		else
		{
			this._popUpManager.FailPopUp(4);
			this._delMail = null;
		}
	}

	/// <summary>
	/// Destroys the claimed entry, then calls PostboxItem(false), which clears and rebuilds the
	/// whole list from the server before the end event fires.
	/// </summary>
	private void DelPostboxItem()
	{
		if (this._delMail != null)
		{
			UnityEngine.Object.Destroy(this._delMail);
			this._delMail = null;
			this.PostboxItem(false);
			try
			{
				RenreViaManager.RenreviaMailEventEnd();
			}
			catch (NullReferenceException)
			{
			}
		}
	}

	/// <summary>
	/// Unlike the end event, this raises the start event with no catch around it.
	/// </summary>
	public void MailEventStart()
	{
		RenreViaManager.RenreviaMailEventStart();
	}

	/// <summary>
	/// Index order differs from the mail prefabs: for _shopBuff and _ad_MakeDouble, CRAFT is 0,
	/// GOLD is 1 and SPEED is 2. GOLD and GEM add count straight to the GameManager balances and
	/// animate the prefab chosen by _PrefabNum. Pack codes grant fixed special products, and
	/// unknown codes show failure code 4.
	/// </summary>
	private void Reward(string code, double count)
	{
		switch (code)
		{
		case "GOLD_X3":
			this._shopBuff[1].MailUpgrade(count);
			break;
		case "SPEED_X3":
			this._shopBuff[2].MailUpgrade(count);
			break;
		case "CRAFT_X3":
			this._shopBuff[0].MailUpgrade(count);
			break;
		case "GOLD_X2":
			this._ad_MakeDouble[1].MailUpgrade(count);
			break;
		case "SPEED_X2":
			this._ad_MakeDouble[2].MailUpgrade(count);
			break;
		case "CRAFT_X2":
			this._ad_MakeDouble[0].MailUpgrade(count);
			break;
		case "GOLD":
			this._gameManager._coin += count;
			this._gameManager.StartItemMoveAniCoroutine(3, this._gameManager._boxCoinPrefab[this._gameManager._PrefabNum], this._gameManager._boxCoinPrefab[this._gameManager._PrefabNum].transform.position, "Move", "LastMove");
			break;
		case "GEM":
			this._gameManager._diamond += count;
			this._gameManager.StartItemMoveAniCoroutine(3, this._gameManager._diamondPrefab[this._gameManager._PrefabNum], this._gameManager._diamondPrefab[this._gameManager._PrefabNum].transform.position, "Move", "LastMove");
			break;
		case "MASTERPACK":
			this._shopManager.GetSpecial("masterpack_tier15");
			break;
		case "STARTERPACK":
			this._shopManager.GetSpecial("starterpack_tier8");
			break;
		case "VIP30":
			// The current screen is closed first, and the VIP product is granted one second later
			// by VipCoroutine.
			this._gameManager.ClickBackBtn();
			base.StartCoroutine(this.VipCoroutine());
			break;
		case "MONKEYPACK":
			this._shopManager.GetSpecial("limited_warrior_pack_tier15");
			break;
		case "STORK":
			this._shopManager.MailStorkReward(count);
			break;
		case "NOADS":
			this._shopManager.PayCheck();
			break;
		case "WP":
			// Goblin codes turn count into a bag tier by truncation, for example 2.7 gives tier 2.
			// The code picks the folder: WP 0, SD 1, HM 2, PT 3.
			this.StartObjPool(0, (int)count);
			break;
		case "SD":
			this.StartObjPool(1, (int)count);
			break;
		case "HM":
			this.StartObjPool(2, (int)count);
			break;
		case "PT":
			this.StartObjPool(3, (int)count);
			break;
		default:
			this._popUpManager.FailPopUp(4);
			break;
		}
	}

	/// <summary>
	/// Places a pooled bag at a random point inside the GameManager hammer bounds (float
	/// Random.Range includes both ends). It sets the tier, position and folder first and activates
	/// the bag last, so its enable logic sees the configured values.
	/// </summary>
	private void StartObjPool(int typeNum, int lv)
	{
		Vector2 pos = new Vector2(UnityEngine.Random.Range(this._gameManager._makeHammerXpos[0], this._gameManager._makeHammerXpos[1]), UnityEngine.Random.Range(this._gameManager._makeHammerYpos[0], this._gameManager._makeHammerYpos[1]));
		GameObject bag = CObjectPool.current.GetObject(this._gameManager._goblineBagPrefab);
		bag.GetComponent<MouseEventGobline>()._tearLevel = lv;
		bag.transform.position = pos;
		bag.transform.parent = this._gameManager._tapForder[typeNum].transform;
		bag.SetActive(true);
	}

	private IEnumerator VipCoroutine()
	{
		yield return new WaitForSeconds(1f);
		this._shopManager.GetSpecial("vip30_tier25");
		yield break;
	}

	/// <summary>
	/// Runs only after a successful cloud load. Its callback closes the load popup that StorageLoad
	/// opened, so the load is reported as a success only after the clear succeeds.
	/// </summary>
	private void PostboxClear()
	{
		this._evdeLia.SetInfo(this.gameUUID, this.gameNickname, this.versionCode);
		this._evdeLiaHandler.OnPostboxDelegate = new global::EvdeLia.EvdeLiaDelegate(this.OnPostboxClear);
		this._evdeLia.PostboxClear();
	}

	private void OnPostboxClear(Dictionary<string, object> dic)
	{
		this._popUpManager._loadPopUp.SetActive(false);
		if (dic["status"].Equals(ResultType.SUCCESS))
		{
			this._popUpManager.SaveLoadSuccess(false);
		}
		else if (dic["status"].Equals(ResultType.INTERNET))
		{
			this._popUpManager.FailPopUp(1);
		}
		else
		{
			this._popUpManager.FailPopUp(4);
		}
	}

	public void PostboxSubscriptionRegister(string productUID)
	{
		this._evdeLia.SetInfo(this.gameUUID, this.gameNickname, this.versionCode);
		this._evdeLiaHandler.OnPostboxDelegate = new global::EvdeLia.EvdeLiaDelegate(this.OnPostboxSubscriptionRegister);
		this._evdeLia.PostboxSubscriptionRegister(productUID);
	}

	/// <summary>
	/// On success, this starts the first-VIP gift sequence; nothing else is granted here.
	/// </summary>
	private void OnPostboxSubscriptionRegister(Dictionary<string, object> dic)
	{
		if (dic["status"].Equals(ResultType.SUCCESS))
		{
			base.StartCoroutine(this.SetFirstVipCoroutine());
		}
		else if (dic["status"].Equals(ResultType.INTERNET))
		{
			this._popUpManager.FailPopUp(1);
		}
		else
		{
			this._popUpManager.FailPopUp(4);
		}
	}

	/// <summary>
	/// Sends four gift mails 0.2 seconds apart: 200 GEM, then 60 each of CRAFT_X3, GOLD_X3 and
	/// SPEED_X3, each with expiry 7. The mail mark and SetVip(true, 30.0) are applied right after
	/// the last send is issued, without waiting for any of the send results.
	/// </summary>
	private IEnumerator SetFirstVipCoroutine()
	{
		this.PostboxItemSend("GEM", 200, 7, "VIP");
		yield return new WaitForSeconds(0.2f);
		this.PostboxItemSend("CRAFT_X3", 60, 7, "VIP");
		yield return new WaitForSeconds(0.2f);
		this.PostboxItemSend("GOLD_X3", 60, 7, "VIP");
		yield return new WaitForSeconds(0.2f);
		this.PostboxItemSend("SPEED_X3", 60, 7, "VIP");
		this._gameManager._markOn[1] = true;
		this._gameManager.CheckMark();
		this._shopManager.SetVip(true, 30.0);
		yield break;
	}

	/// <summary>
	/// Skipped in test mode. It sends _nationCode from SetLanguage, which stays "US" until OnInit
	/// runs. The reply does nothing either way.
	/// </summary>
	public void RankingRecord(double score, string jsonData)
	{
		if (!this._test)
		{
			this._evdeLia.SetInfo(this.gameUUID, this.gameNickname, this.versionCode);
			this._evdeLia.RankingRecord(this._ranking_uid, this._nationCode, score, jsonData, delegate(Dictionary<string, object> dic)
			{
				if (dic["status"].Equals(ResultType.SUCCESS))
				{
				}
			});
		}
	}

	/// <summary>
	/// Uses an inline callback rather than a handler slot. num 0 sets both the current and new
	/// rank, 1 sets only the new rank for later comparison, 2 shows the player's own nickname, and
	/// any other value does nothing.
	/// </summary>
	public void RankingMy(int num)
	{
		this._evdeLia.SetInfo(this.gameUUID, this.gameNickname, this.versionCode);
		this._evdeLia.RankingMy(this._ranking_uid, delegate(Dictionary<string, object> dic)
		{
			if (dic["status"].Equals(ResultType.SUCCESS))
			{
				if (num != 0)
				{
					if (num == 1)
					{
						this._rankingManager._newRanking = int.Parse(dic["ranking"].ToString());
					}
					else if (num == 2)
					{
						this._rankingManager.MyRankingView(dic["nickname"].ToString());
					}
				}
				else
				{
					this._rankingManager._curRanking = (this._rankingManager._newRanking = int.Parse(dic["ranking"].ToString()));
				}
			}
		});
	}

	/// <summary>
	/// If RankingManager.CheckUser is true, only RankCrackPopUp opens. Otherwise the own-rank
	/// request and the top-50 request go out together, and the loading popup closes on every status
	/// of the top-50 reply.
	/// </summary>
	public void ViewRanking()
	{
		if (this._rankingManager.CheckUser())
		{
			this._popUpManager.RankCrackPopUp();
		}
		else
		{
			try
			{
				this._popUpManager._loadPopUp.SetActive(true);
				this.RankingMy(2);
				this._evdeLia.Ranking(this._ranking_uid, 50, delegate(Dictionary<string, object> dic)
				{
					if (dic["status"].Equals(ResultType.SUCCESS))
					{
						this._gameManager.ClickMainBtn(8);
						if (dic.ContainsKey("order"))
						{
							// Nicknames and player_data are collected into two lists in the same
							// order, so index i in both belongs to the i-th ranked player.
							ArrayList order = (ArrayList)dic["order"];
							ArrayList nicknames = new ArrayList();
							ArrayList playerData = new ArrayList();
							if (order.Count > 0)
							{
								foreach (object rank in order)
								{
									Dictionary<string, object> dictionary = (Dictionary<string, object>)rank;
									nicknames.Add(dictionary["nickname"].ToString());
									playerData.Add(dictionary["player_data"].ToString());
								}
								this._rankingManager.RankingView(nicknames, playerData, order.Count);
							}
						}
					}
					else if (dic["status"].Equals(ResultType.INTERNET))
					{
						this._popUpManager.FailPopUp(1);
					}
					else
					{
						this._popUpManager.FailPopUp(4);
					}
					this._popUpManager._loadPopUp.SetActive(false);
				});
			}
			catch (NullReferenceException)
			{
				this._popUpManager.FailPopUp(4);
			}
		}
	}

	/// <summary>
	/// Test mode skips the network, sign-in and identity checks and uses the userID already set.
	/// Otherwise, for a signed-in Social user, userID is replaced with Social.localUser.id before
	/// saving. Code 5 is shown when the Social user is not authenticated.
	/// </summary>
	public void StorageSave()
	{
		if (this._test)
		{
			this.StorageSaveCheck();
		}
		else if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
		{
			this._popUpManager.FailPopUp(1);
		}
		else if (Social.localUser.authenticated)
		{
			if (this.gameUUID != null && this.gameNickname != null)
			{
				this.userID = Social.localUser.id;
				this.StorageSaveCheck();
			}
			else
			{
				this._popUpManager.FailPopUp(4);
			}
		}
		else
		{
			this._popUpManager.FailPopUp(5);
		}
	}

	/// <summary>
	/// The save popup stays open until OnStorageSave. EndTimeSave is called before the snapshot is
	/// built. The JSON is stored under userID.
	/// </summary>
	private void StorageSaveCheck()
	{
		this._popUpManager._savePopUp.SetActive(true);
		this._evdeLia.SetInfo(this.gameUUID, this.gameNickname, this.versionCode);
		this._saveLoadData.EndTimeSave();
		string json = this.JsonSave();
		this._evdeLiaHandler.OnStorageDelegate = new global::EvdeLia.EvdeLiaDelegate(this.OnStorageSave);
		this._evdeLia.StorageSave(this.userID, json, false);
	}

	private void OnStorageSave(Dictionary<string, object> dic)
	{
		this._popUpManager._savePopUp.SetActive(false);
		if (dic["status"].Equals(ResultType.SUCCESS))
		{
			this._popUpManager.SaveLoadSuccess(true);
		}
		else if (dic["status"].Equals(ResultType.INTERNET))
		{
			this._popUpManager.FailPopUp(1);
		}
		else
		{
			this._popUpManager.FailPopUp(4);
		}
	}

	/// <summary>
	/// Loads everything in Save.txt, seeds the dictionary with UUID and NickName, and lets
	/// subscribers add their keys. A subscriber that Adds a key already present makes
	/// Dictionary.Add throw ArgumentException. The result is one flat JSON object of string values.
	/// </summary>
	public string JsonSave()
	{
		ES2Data es2Data = ES2.LoadAll("Save.txt");
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("UUID", this.gameUUID);
		dictionary.Add("NickName", this.gameNickname);
		RenreViaManager.RenreviaSaveEvent(es2Data, dictionary);
		return JsonWriter.Serialize(dictionary);
	}

	/// <summary>
	/// Every value in the data must be a string to fit the target Dictionary type. The local save
	/// is wiped before UUID and NickName are written back and three fixed flags are set, then
	/// subscribers restore the rest. gameUUID and gameNickname in memory are not updated here.
	/// </summary>
	private void StorageLoadCheck(string data)
	{
		Dictionary<string, string> dic = JsonReader.Deserialize<Dictionary<string, string>>(data);
		this._saveLoadData.DeleteAll();
		if (dic.ContainsKey("UUID"))
		{
			ES2.Save<string>(dic["UUID"], this._saveFileName + "UUID");
		}
		if (dic.ContainsKey("NickName"))
		{
			ES2.Save<string>(dic["NickName"], this._saveFileName + "NickName");
		}
		ES2.Save<int>(3, this._saveFileName + "ScPro");
		ES2.Save<bool>(true, this._saveFileName + "PFir");
		ES2.Save<bool>(true, this._saveFileName + "GDRP");
		RenreViaManager.RenreviaLoadEvent(dic);
	}

	/// <summary>
	/// Restores from the given JSON with no server call and no postbox clear, then reports success.
	/// </summary>
	public void JsonLoad(string data)
	{
		this.StorageLoadCheck(data);
		this._popUpManager.SaveLoadSuccess(false);
	}

	/// <summary>
	/// The save/load popup is told to close before any check runs. Test mode skips sign-in and
	/// identity checks, but the live path needs both.
	/// </summary>
	public void StorageLoad()
	{
		this._popUpManager._saveLoadPopUp.SetTrigger("Close");
		if (this._test)
		{
			this._popUpManager._loadPopUp.SetActive(true);
			this._evdeLia.SetInfo(this.gameUUID, this.gameNickname, this.versionCode);
			this._evdeLiaHandler.OnStorageDelegate = new global::EvdeLia.EvdeLiaDelegate(this.OnStorageLoad);
			this._evdeLia.StorageLoad(this.userID);
		}
		else if (Social.localUser.authenticated)
		{
			if (this.gameUUID != null && this.gameNickname != null)
			{
				this.userID = Social.localUser.id;
				this._popUpManager._loadPopUp.SetActive(true);
				this._evdeLia.SetInfo(this.gameUUID, this.gameNickname, this.versionCode);
				this._evdeLiaHandler.OnStorageDelegate = new global::EvdeLia.EvdeLiaDelegate(this.OnStorageLoad);
				this._evdeLia.StorageLoad(this.userID);
			}
			else
			{
				this._popUpManager.FailPopUp(4);
			}
		}
		else
		{
			this._popUpManager.FailPopUp(5);
		}
	}

	private void OnStorageLoad(Dictionary<string, object> dic)
	{
		if (dic["status"].Equals(ResultType.SUCCESS))
		{
			// string.Format turns the returned value into a string and gives an empty string when
			// the value is null.
			string data = string.Format("{0}", dic["value"]);
			this.StorageLoadCheck(data);
			// The load popup stays open here; OnPostboxClear closes it once the postbox clear
			// returns.
			this.PostboxClear();
		}
		else if (dic["status"].Equals(ResultType.INTERNET))
		{
			this._popUpManager._loadPopUp.SetActive(false);
			this._popUpManager.FailPopUp(1);
		}
		else
		{
			this._popUpManager._loadPopUp.SetActive(false);
			this._popUpManager.FailPopUp(4);
		}
	}

	public void CopyId()
	{
		// Copies the UUID as it is, even when it is null, and always plays the copy confirmation.
		UniClipboard.SetText(this.gameUUID);
		this._popUpManager._copyIdPopUpAni.gameObject.SetActive(true);
		this._popUpManager._copyIdPopUpAni.SetTrigger("Caution");
	}

	/// <summary>
	/// Maps _langNum 0 to 14 to a locale and nation code, for example 7 gives pt_BR and BR. Any
	/// other value falls back to en_US and US.
	/// </summary>
	private void SetLanguage()
	{
		switch (this._langNum)
		{
		case 0:
			this._obraNix.GameLanguage = "en_US";
			this._nationCode = "US";
			break;
		case 1:
			this._obraNix.GameLanguage = "ko_KR";
			this._nationCode = "KR";
			break;
		case 2:
			this._obraNix.GameLanguage = "fr_FR";
			this._nationCode = "FR";
			break;
		case 3:
			this._obraNix.GameLanguage = "de_DE";
			this._nationCode = "DE";
			break;
		case 4:
			this._obraNix.GameLanguage = "id_ID";
			this._nationCode = "ID";
			break;
		case 5:
			this._obraNix.GameLanguage = "it_IT";
			this._nationCode = "IT";
			break;
		case 6:
			this._obraNix.GameLanguage = "ja_JP";
			this._nationCode = "JP";
			break;
		case 7:
			this._obraNix.GameLanguage = "pt_BR";
			this._nationCode = "BR";
			break;
		case 8:
			this._obraNix.GameLanguage = "ru_RU";
			this._nationCode = "RU";
			break;
		case 9:
			this._obraNix.GameLanguage = "es_ES";
			this._nationCode = "ES";
			break;
		case 10:
			this._obraNix.GameLanguage = "tr_TR";
			this._nationCode = "TR";
			break;
		case 11:
			this._obraNix.GameLanguage = "zh_CN";
			this._nationCode = "CN";
			break;
		case 12:
			this._obraNix.GameLanguage = "zh_TW";
			this._nationCode = "TW";
			break;
		case 13:
			this._obraNix.GameLanguage = "th_TH";
			this._nationCode = "TH";
			break;
		case 14:
			this._obraNix.GameLanguage = "vi_VN";
			this._nationCode = "VN";
			break;
		default:
			this._obraNix.GameLanguage = "en_US";
			this._nationCode = "US";
			break;
		}
	}

	public void FacebookFanPage()
	{
		base.StartCoroutine(this._FacebookFanPage());
	}

	public void TwitterFanPage()
	{
		base.StartCoroutine(this._TwitterFanPage());
	}

	/// <summary>
	/// Calls the plugin at once and then yields a single frame before the coroutine ends.
	/// </summary>
	private IEnumerator _FacebookFanPage()
	{
		this._obraNix.FacebookFanPage();
		yield return null;
		yield break;
	}

	private IEnumerator _TwitterFanPage()
	{
		this._obraNix.TwitterFanPage();
		yield return null;
		yield break;
	}

	[HideInInspector]
	public RankingManager _rankingManager;

	[HideInInspector]
	public SaveLoadData _saveLoadData;

	[HideInInspector]
	public WarriorUpgrade_OffAddCoin _offAddCoin;

	private AdManager _adManager;

	private ShopManager _shopManager;

	private PopUpManager _popUpManager;

	private GameManager _gameManager;

	[HideInInspector]
	public global::ObraNix.Plugin _obraNix;

	private Plugin _evdeLia;

	private global::EvdeLia.EventHandler _evdeLiaHandler;

	/// <summary>
	/// The cloud storage key. It comes from the StID tag, the test value, or Social.localUser.id
	/// when saving or loading.
	/// </summary>
	private string userID;

	/// <summary>
	/// Stays null until Load finds the UUID tag, and a null value blocks most requests.
	/// </summary>
	private string gameUUID;

	private string gameNickname;

	public int versionCode;

	/// <summary>
	/// Language index read from the save; SetLanguage and ForumThread map it to locale strings.
	/// </summary>
	private int _langNum;

	public Text[] _newsTitleText;

	public GameObject[] _blockIcon;

	public Image _crossProImg;

	public Image _eventImg;

	/// <summary>
	/// Slots 0 to 2 hold news thread links and slot 3 holds the banner link, all read by
	/// OpenForumView.
	/// </summary>
	private string[] _url = new string[4];

	public Text _uuidText;

	public InputField _couponInputField;

	public Text _couponText;

	/// <summary>
	/// Index 0 is the promotion image spinner and index 1 is the banner spinner.
	/// </summary>
	public GameObject[] _imageLoading;

	public RectOffset _rectOffset;

	/// <summary>
	/// The mail entry waiting for a PostboxItemUse reply; it is null when no claim is pending.
	/// </summary>
	public GameObject _delMail;

	public GameObject _mailBlankText;

	public GameObject _cautionText;

	public Transform _mailTr;

	public GameObject[] _packMail;

	public GameObject[] _buffMail;

	public GameObject _storkMail;

	public GameObject _noAdsMail;

	public GameObject[] _goblinMail;

	public GameObject _coinMail;

	public GameObject _diaMail;

	public ShopBuff[] _shopBuff;

	public Ad_MakeDouble[] _ad_MakeDouble;

	public int _admobRate = 100;

	/// <summary>
	/// True when the last postbox rebuild showed at least one mail.
	/// </summary>
	public bool _mailCount;

	/// <summary>
	/// The save data from the most recent Load, used by OnInit's failure path.
	/// </summary>
	private ES2Data _es2data;

	/// <summary>
	/// When set, identity is fixed in Load, ranking uploads are skipped, and storage save and load
	/// bypass sign-in.
	/// </summary>
	public bool _test;

	/// <summary>
	/// Ranking table id sent with every ranking call.
	/// </summary>
	private string _ranking_uid = "YOUR_RANKING_UID";

	/// <summary>
	/// Set by SetLanguage and sent with RankingRecord.
	/// </summary>
	private string _nationCode = "US";

	/// <summary>
	/// Prefixed to a tag name to form an ES2 path such as _saveFileName + "LangNum".
	/// </summary>
	private string _saveFileName = "Save.txt?tag=";

	public delegate void RenreviaLoadEventHandler(Dictionary<string, string> dic);

	public delegate void RenreviaMailEventHandler();

	/// <summary>
	/// Receives the loaded save data and the dictionary that will be serialized by JsonSave.
	/// </summary>
	public delegate void RenreviaSaveEventHandler(ES2Data es2data, Dictionary<string, string> tempData);
}
