/*
 * Power-up items picked up during a run. ItemManager.AddItem builds the object for the type, calls
 * BeginItem at once and keeps it in a list, and its Update ticks every stored item each frame. The
 * magnet turns coin pulling on and ends itself after its duration; dash passes its duration to the
 * speed manager; treasure adds coins to the on-screen total; spin adds slot-machine spins. Each
 * item's level is read from prefs and sets its duration or coin amount.
 */
using UnityEngine;
using System.Collections.Generic;

public class Item 
{
	public Item_Type m_Type;
	public int m_Level;
	/// <summary>
	/// Seconds the item lasts, derived from its level and compared against m_timer.
	/// </summary>
	protected float m_fLastTime;
	protected bool m_bEnd;
	protected float m_timer;
	
	public Item(Item_Type type)
	{
		m_Type = type;
	}
	
	public virtual void BeginItem()
	{
		
	}
	
	public virtual void EndItem()
	{
		
	}
	
	public virtual void Update()
	{
		
	}
	
}


public class Item_Magnet : Item
{
	// The magnet picked up last; an earlier one running out leaves the pull on for it.
	static Item_Magnet m_Latest;
	
	public Item_Magnet (Item_Type type):base(type)
	{
		Init ();
	}
	
	private void Init()
	{
		m_Level = DataEncry.PrefsIntGet(Common.ItemKey(Item_Type.Item_Magnet), Common.ProfileOne);
		m_fLastTime = Common.ItemMagnetTime(m_Level);
		m_bEnd = false;
		m_timer = 0f;
	}
	
	public override void BeginItem ()
	{
		m_Latest = this;
		RoleLogic.m_pIns.SetEnableSorbCoin(true);
	}
	
	public override void EndItem ()
	{
		m_timer = 0f;	
		m_bEnd = true;
		if(m_Latest == this)
			RoleLogic.m_pIns.SetEnableSorbCoin(false);
	}
	
	public override void Update ()
	{
		// Once m_bEnd is set, later calls return at once. The timer only grows on unpaused frames,
		// and the item ends on the first frame the total passes m_fLastTime.
		if(m_bEnd)
			return;
		
		if(GameUIController.m_pIns.m_PauseGame)
			return;
		
		m_timer += Time.deltaTime;
		if(m_timer > m_fLastTime)
		{
			EndItem();
			return;
		}
		
	}
}
public class Item_Dash : Item
{
	public Item_Dash (Item_Type type):base(type)
	{
		Init ();
	}
	
	private void Init()
	{
		m_Level = DataEncry.PrefsIntGet(Common.ItemKey(Item_Type.Item_Dash), Common.ProfileOne);
		m_fLastTime = Common.ItemDashTime(m_Level);
		m_bEnd = false;
		m_timer = 0f;
	}
	
	public override void BeginItem ()
	{
		RoleLogic.m_pIns.SetFeverValue(0);
		SpeedManager.m_pIns.StartDash(m_fLastTime);
		// Marked ended at once, because the dash length is passed to SpeedManager rather than
		// counted here.
		m_bEnd = true;
	}
	
	
}

public class Item_Treasure : Item
{
	int m_CoinNum;
	
	public Item_Treasure(Item_Type type):base(type)
	{
		Init ();
	}
	
	private void Init()
	{
		m_Level = DataEncry.PrefsIntGet(Common.ItemKey(Item_Type.Item_Treasure), Common.ProfileOne);
		m_CoinNum = Common.ItemTreasureCoinNum(m_Level);
		m_timer = 0f;
	}
	
	public override void BeginItem ()
	{
		GameUIController.m_pIns.ShowRewardCoinTip(m_CoinNum);
		GameUIController.m_pIns.m_CoinNum +=m_CoinNum;
		GameUIController.m_pIns.UpdateGameNumberDisplay();
		
		m_bEnd = true;
	}
	
	
}

public class Item_Spin : Item
{
	private int m_SpinNum = 1;
	
	public Item_Spin(Item_Type type):base(type)
	{
		Init ();
	}
	
	private void Init()
	{
		m_SpinNum = Common.ItemSpinNum;
		m_timer = 0f;
	}
	
	public override void BeginItem ()
	{
		UI_SlotMachine.m_pIns.AddSpinNum(m_SpinNum);
	}
}

public class ItemManager 
{
	private List<Item> m_ItemList;
	private int m_LastItemRoad = -1;
	public bool m_bSorbCoin;
	
	public ItemManager()
	{
		m_ItemList = new List<Item>();
		m_bSorbCoin = false;
	}
	
	public void AddItem(Item_Type type)
	{
		Item item = null;
		if(type == Item_Type.Item_Magnet)
		{
			item = new Item_Magnet(type);
		}
		else if(type == Item_Type.Item_Dash)
		{
			item = new Item_Dash(type);
		}
		else if(type == Item_Type.Item_Treasure)
		{
			item = new Item_Treasure(type);
		}
		else if(type == Item_Type.Item_Spin)
		{
			item = new Item_Spin(type);
		}
		else
		{
			// Any type not matched above falls back to a magnet item.
			item = new Item_Magnet(type);
		}
		
		item.BeginItem();
		m_ItemList.Add(item);
	}
	
	public void Update()
	{
		for	(int i = 0; i < m_ItemList.Count; i++)
		{
			m_ItemList[i].Update();
		}
	}
	
	/// <summary>
	/// EndItem runs on each item before the list is cleared, so the latest magnet switches coin
	/// pulling off. The road marker is reset so the next spawn check passes.
	/// </summary>
	public void EndAllItem()
	{
		for	(int i = 0; i < m_ItemList.Count; i++)
		{
			m_ItemList[i].EndItem();
		}
		m_ItemList.Clear();		
		m_LastItemRoad = -1;
		m_bSorbCoin = false;
	}
	
	/// <summary>
	/// Allows a spawn on the first call after a reset, or when roadID is more than six past the
	/// last allowed road, which is then recorded. With last 10, road 16 is refused and road 17 is
	/// allowed.
	/// </summary>
	public bool BeCanCreateItem(int roadID)
	{
		if(m_LastItemRoad == -1 || roadID > m_LastItemRoad + 6)
		{
			m_LastItemRoad = roadID;
			return true;
		}
		else
		{
			return false;
		}
	}
}
