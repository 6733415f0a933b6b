/*
 * Runs carrier-billed in-app purchases on Android, one at a time. Awake publishes the component as
 * m_pIns, keeps it across scene loads and fills the item description table. On Android outside
 * debug mode, Start picks the product code table for payChannel and calls Init on the current
 * Unity activity, passing this GameObject's name and the method to call back. BuyItemTrigger
 * records the pending item and callbacks, announces an order to MessageDelegateObject and calls
 * the native Billing method. The native answer reaches PurchaseResult, directly or through
 * OnBillingResult, which fires one callback and clears the pending state.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class SMSIAPManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it is null until the component has awoken and points at the most recently
	/// awoken instance if several exist.
	/// </summary>
	public static SMSIAPManager m_pIns;
	public PAY_CHANNEL payChannel;
	public bool m_DebugMode = false;
	public bool m_DebugIsFailed = false;
	public bool m_ClearData = false;
	private AndroidJavaClass cls_MsgText;
	private AndroidJavaObject androidObj;
	private EventResult successCallBack;
	private EventResult failedCallBack;
	/// <summary>
	/// -1 means no purchase is pending; any other value is the typeIndex awaiting a result, and it
	/// blocks new purchases.
	/// </summary>
	private int currentPurchaseIndex=-1;
	private string currentOrderID=string.Empty;
	
	/// <summary>
	/// Product codes indexed by the same typeIndex as SMS_COMMAND_NAME. Its length depends on the
	/// channel (13, 12 or 9 entries), and it stays null off Android, in debug mode or for unknown
	/// channels.
	/// </summary>
	private static string[] SMS_COMMAND = null;
	private static string[] SMS_COMMAND_NAME = null;

	public GameObject MessageDelegateObject;

	// Use this for initialization
	void Awake()
	{
		m_pIns = this;
		DontDestroyOnLoad(this.gameObject);
		
		// Wipes every saved PlayerPrefs key each time this component awakes while the flag is set.
		if(m_ClearData)
		{
			PlayerPrefs.DeleteAll();
		}

		// Each entry holds three semicolon-separated fields; BuyItemTrigger forwards the whole
		// entry inside its request event.
		SMS_COMMAND_NAME = new string[13]
		{
			"开启全部关卡;8;1",
			"购买2500金币;1;2500",
			"购买12000金币;4;12000",
			"购买70000金币;20;70000",
			"购买1000宝石;1;1000",
			"购买4500宝石;4;4500",
			"购买60000宝石;30;60000",
			"魔药复活;2;1",
			"购买0.1元大礼包;0.1;1",
			"购买大礼包;15;1",
			"购买复活大礼包;10;1",
			"购买道具大礼包;8;1",
			"购买0.01元大礼包;0.01;1"
		};
	}
	
	void Start () 
	{
		Dictionary<string,string> logFields = new Dictionary<string, string>();
		if(Application.platform == RuntimePlatform.Android)
		{
			// In debug mode no native object is created, so purchases are answered locally in
			// BuyItemTrigger.
			if(m_DebugMode)
				return;
			cls_MsgText = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
			androidObj = cls_MsgText.GetStatic<AndroidJavaObject> ("currentActivity");
			if(androidObj != null)
			{
				if(payChannel == PAY_CHANNEL.PC_MM_WEAK)	//MM Weak
				{
					string partId = "YOUR_MM_APP_ID";
					string partKey = "YOUR_MM_APP_KEY";
					SMS_COMMAND = new string[13]{
						"30000839119404",	//开启全部关卡
						//金币道具
						"30000881427703",	//购买1000金币
						"30000881427709",	//购买4000金币
						"30000881427704",	//购买12000金币
						//宝石道具
						"30000881427705",	//购买1000宝石
						"30000881427710",	//购买4000宝石
						"30000881427706",	//购买15000宝石
						//功能道具
						"30000881427702",	//魔药复活
						"30000881427707",	//超值大礼包
						"30000881427708",	//冰冻炸弹
						"30000881427711",	//火力全开
						"30000881427712",	//招潮
						"30000881427701"	//新手包
					};
					// The last two arguments name the GameObject and method that the native side
					// calls back with the purchase result.
					androidObj.Call("Init", partId, partKey, this.name, "PurchaseResult");
				}
				else if(payChannel == PAY_CHANNEL.PC_WOSTORE)	//WO Store
				{
					SMS_COMMAND = new string[12]{
						"001",	//开启全部关卡
						//金币道具
						"003",	//购买1000金币
						"008",	//购买4000金币
						"004",	//购买12000金币
						//宝石道具
						"006",	//购买1000宝石
						"009",	//购买4000宝石
						"007",	//购买15000宝石
						//功能道具
						"001",	//魔药复活
						"010",	//超值大礼包
						"011",	//冰冻炸弹
						"012",	//火力全开
						"013"	//招潮
					};
					androidObj.Call("Init", "", "0", this.name, "PurchaseResult");
				}
				else if(payChannel == PAY_CHANNEL.PC_LINK)	//Link Tech
				{
					SMS_COMMAND = new string[9]{
						"0105198005;开启全部关卡;5;1234567891012345",	//开启全部关卡
						//金币道具
						"0201198005;购买2500金币;1;1234567891012345",//购买1000金币
						"0104198005;购买12000金币;4;1234567891012345",//购买4000金币
						"0110198005;购买32000金币;10;1234567891012345",//购买12000金币
						//宝石道具
						"0202198005;购买1000宝石;1;1234567891012345",//购买1000宝石
						"0106198005;购买4500宝石;4;1234567891012345",//购买4000宝石
						"0210198005;购买15000宝石;10;1234567891012345",//购买15000宝石
						//功能道具
						"0102198005;魔药复活;2;1234567891012345",//魔药复活
						"0101198005;超值大礼包;1;1234567891012345"	//超值大礼包
					};
					
					string length 	 = "201216";
					string custName = "神庙杀戮";
					string clientCName= "示例游戏有限公司";
					string md5encode = "YOUR_LINK_MD5_KEY";
					string phone     = "010-00000000";
					string debug     = "0";
					
					// Joins the six values with ';' into a single Init argument.
					string extraInfo = length + ";" + custName + ";" + clientCName + ";" + md5encode + ";" + phone + ";" + debug;
					androidObj.Call("Init", extraInfo, this.name, "PurchaseResult");
				}
				else if(payChannel == PAY_CHANNEL.PC_SINGLE_LINK)
				{
					SMS_COMMAND = new string[9]{
						"0108198008;开启全部关卡;8;1234567891012345",	//开启全部关卡
						//金币道具
						"0201198008;购买500金币;1;1234567891012345",//购买1000金币
						"0103198008;购买2000金币;3;1234567891012345",//购买4000金币
						"0110198008;购买10000金币;10;1234567891012345",//购买12000金币
						//宝石道具
						"0301198008;购买20个宝石;1;1234567891012345",//购买1000宝石
						"0203198008;购买80个宝石;3;1234567891012345",//购买4000宝石
						"0210198008;购买400个宝石;10;1234567891012345",//购买15000宝石
						//功能道具
						"0401198008;购买1个狂轰滥炸;1;1234567891012345",//魔药复活
						"0101198008;购买1个新手礼包;1;1234567891012345"	//超值大礼包
					};
					
					string length 	 = "201351";
					string custName = "动物大联萌";
					string clientCName= "示例游戏有限公司";
					string md5encode = "YOUR_LINK_MD5_KEY";
					string phone     = "010-00000000";
					string debug     = "0";
					
					string extraInfo = length + ";" + custName + ";" + clientCName + ";" + md5encode + ";" + phone + ";" + debug;
					androidObj.Call("Init", extraInfo, this.name, "PurchaseResult");
				}
				else if(payChannel == PAY_CHANNEL.PC_EGAME_OFFLINE)
				{
					SMS_COMMAND = new string[13]{
						"108462",	//开启全部关卡
						//金币道具
						"108462",	//购买1000金币
						"108462",	//购买4000金币
						"108462",	//购买12000金币
						//宝石道具
						"108463",	//购买1000宝石
						"108463",	//购买4000宝石
						"108463",	//购买15000宝石
						//功能道具
						"108463",	//魔药复活
						"108463",	//超值大礼包
						"108463",	//冰冻炸弹
						"108463",	//火力全开
						"108463",	//招潮
						"108463"	//新手包
					};
					androidObj.Call("Init", "", this.name, "PurchaseResult");
				}
				else if(payChannel == PAY_CHANNEL.PC_GAME_BASE)
				{

                    // Unlike the other channels, no Init call is made here; billing goes through
                    // CmBillingAndroid, whose result arrives in OnBillingResult.
                    SMS_COMMAND = new string[9]{
                       "002",	//开启全部关卡
						//金币道具
						"003",	//购买1000金币
						"004",	//购买4000金币
						"005",	//购买12000金币
						//宝石道具
						"006",	//购买1000宝石
						"007",	//购买4000宝石
						"008",	//购买15000宝石
						//功能道具
						"002",	//魔药复活
						"001"	//超值大礼包
                    };
				}
				else
				{
					Debug.Log("PayChannel is unknown:" + payChannel.ToString());
				}
			}
			else
			{
				Debug.Log("SMSIAPManager Start: androidObj is null:" + payChannel.ToString());
			}
		}
	}
	
	/// <summary>
	/// Maps payChannel to a tag used in order events; channels without a case give "Unknown". The
	/// name is logged on each call.
	/// </summary>
	public string GetChannelName()
	{
		string channelName = string.Empty;
		switch(payChannel)
		{
		case PAY_CHANNEL.PC_MM_WEAK:
			channelName = "MelvoTix_MMWEAK";
			break;
		case PAY_CHANNEL.PC_MM_STRONG:
			channelName = "MelvoTix_MMStrong";
			break;
		case PAY_CHANNEL.PC_GAME_BASE:
			channelName = "MelvoTix_GameBase";
			break;
		case PAY_CHANNEL.PC_WOSTORE:
			channelName = "MelvoTix_WoStore";
			break;
		case PAY_CHANNEL.PC_WOREADER:
			channelName = "MelvoTix_WoReader";
			break;
		case PAY_CHANNEL.PC_LINK:
			channelName = "MelvoTix_LinkTech";
			break;
		case PAY_CHANNEL.PC_SINGLE_LINK:
			channelName = "MelvoTix_LinkTechSingle";
			break;
		case PAY_CHANNEL.PC_EGAME_OFFLINE:
			channelName = "MelvoTix_EGame";
			break;
		case PAY_CHANNEL.PC_EGAME_SURFING:
			channelName = "MelvoTix_TianYi";
			break;
		default:
			channelName = "Unknown";
			break;
		}
		Debug.Log("Current Channel Name:" + channelName);
		return channelName;
	}
	
	
	public void BuyItemTrigger(int typeIndex, EventResult success, EventResult failed)	
	{
		// Only one purchase may be pending at a time; a second call is logged and dropped without
		// invoking either callback.
		if(currentPurchaseIndex >= 0)
		{
			Debug.LogWarning("BuyItemTrigger: is buying!!!!try it later. Buy Index:" + typeIndex + ", currentPurchaseIndex:" + currentPurchaseIndex);   
            // cant't buy ...
			return ;
		}
		currentPurchaseIndex = typeIndex;
		successCallBack = success;
		failedCallBack = failed;
		Debug.Log("BuyItemTrigger: typeIndex=" + typeIndex);
		
		// The order ID is the local time as yyyyMMddHHmmss, an underscore, and a random integer
		// from 100 to 999999, since Random.Range excludes its int upper bound.
		this.currentOrderID = "" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + UnityEngine.Random.Range(100,1000000);
		if(MessageDelegateObject != null)
		{
			// SMS_COMMAND_NAME is indexed before any range check, so typeIndex must be 0 to 12
			// whenever a delegate object is set. Because the entry has its own semicolons, the
			// event has five fields: order ID, the three entry fields, and the channel tag with
			// "_Pay".
			string eventString = currentOrderID + ";" + SMS_COMMAND_NAME[typeIndex] + ";" + GetChannelName() + "_Pay";
			MessageDelegateObject.SendMessage("BuyItemRequestEvent", eventString);
		}

        // Debug mode still sends the request event above but resolves at once, failing or
        // succeeding according to m_DebugIsFailed.
        if (m_DebugMode)
        {
            if (m_DebugIsFailed)
                PurchaseResult("FAILED");
            else
                PurchaseResult("SUCCESS");

            return;
        }

		// Catches channels whose table is shorter than the name table; for example, typeIndex 10
		// on a nine-entry channel fails here.
		if(SMS_COMMAND == null || typeIndex >= SMS_COMMAND.Length)
		{
			PurchaseResult("FAILED");
			return ;
		}
		
		Debug.Log("BuyItemTrigger: itemID=" + SMS_COMMAND[typeIndex]);
		if(androidObj != null)
		{
			if(payChannel == PAY_CHANNEL.PC_MM_WEAK)
			{
				// This channel's Billing takes an extra count argument of 1.
				androidObj.Call("Billing", SMS_COMMAND[typeIndex], 1);
			}
			else if(payChannel == PAY_CHANNEL.PC_WOSTORE)
			{
				androidObj.Call("Billing", SMS_COMMAND[typeIndex]);
			}
			else if(payChannel == PAY_CHANNEL.PC_LINK)
			{
				androidObj.Call("Billing", SMS_COMMAND[typeIndex]);
			}
			else if(payChannel == PAY_CHANNEL.PC_SINGLE_LINK)
			{
				androidObj.Call("Billing", SMS_COMMAND[typeIndex]);
			}
			else if(payChannel == PAY_CHANNEL.PC_EGAME_OFFLINE)
			{
				androidObj.Call("Billing", SMS_COMMAND[typeIndex]);
			}
			else if(payChannel == PAY_CHANNEL.PC_GAME_BASE)
			{			
				// 计费动态库 支付
				if(!CmBillingAndroid.Instance.GetActivateFlag(SMS_COMMAND[typeIndex]))
				{
					// Reached only when GetActivateFlag reports false for this code; the result is
					// delivered to OnBillingResult on this GameObject.
					CmBillingAndroid.Instance.DoBilling(true, true, SMS_COMMAND[typeIndex], "" , this.name, "OnBillingResult");
				}
			}
			else
			{
				Debug.Log("PayChannel is unknown:" + payChannel.ToString());
				PurchaseResult("FAILED");
			}
		}
		else
		{
			Debug.Log("SMSIAPManager BuyItem: androidObj is null");
			PurchaseResult("FAILED");
		}
	}

    void OnBillingResult(string result)
    {
        Debug.Log("BillingResult=" + result);

        // The second '|'-separated field decides the outcome: "x|1" becomes SUCCESS and any other
        // value becomes FAILED.
        string[] results = result.Split('|');
        if ("1" == results[1])
        {
            PurchaseResult("SUCCESS");
        }
        else
        {
            PurchaseResult("FAILED");
        }
    }

	public void PurchaseResult(string result)
	{
		Debug.Log("Unity PurchaseResult:" + result + ",currentPurchaseIndex:" + currentPurchaseIndex);
		// Results that arrive with no purchase pending, such as duplicates, are ignored.
		if(currentPurchaseIndex < 0)
			return;
		
		// Callbacks fire only if both were supplied; otherwise the result is dropped, but the
		// pending state is still cleared below.
		if(successCallBack != null && failedCallBack != null)
		{
			// Matching is by prefix, so extra text after FAILED or SUCCESS is allowed; any other
			// string counts as failure.
			if(result.StartsWith("FAILED"))
			{
				failedCallBack(currentPurchaseIndex.ToString());
			}
			else if(result.StartsWith("SUCCESS"))
			{
				// Callbacks receive the item index as a string rather than the order ID.
				successCallBack(currentPurchaseIndex.ToString());
				
				if(MessageDelegateObject != null)
				{
					MessageDelegateObject.SendMessage("BuyItemSuccessEvent", currentOrderID);
				}
			}
			else
			{
				failedCallBack(currentPurchaseIndex.ToString());
			}
		}
		
		// State is cleared only after the callbacks return, so a purchase started from inside a
		// callback is rejected as still buying.
		currentPurchaseIndex = -1;
		successCallBack = null;
		failedCallBack = null;
		currentOrderID = null;
	}
}
