/*
 * Holds the scene's prefabs and pools pre-made copies of them for reuse, and gives repeat-free
 * random picks. PrefabInterface maps gameplay enums (section, ornament, coin level, block id) and
 * the saved multiplier level to slots in arrays filled in the inspector. SceneManager.Start reads
 * those arrays through PrefabInterface.m_pIns, so PrefabInterface.Awake must already have run. It
 * instantiates inactive copies under one root and files them by prefab tag; GetGameObj hands one
 * out and RecycleGameObject takes it back. ShuffleBag and ShuffleBagManager draw every item once
 * per cycle, and are reached through Common.Shuffle_INT.
 */
using UnityEngine;
using System.Collections.Generic;


//// custom class /////

public class PrefabInterface : MonoBehaviour {
	/// <summary>
	/// Set in Awake; if several instances exist, the last one to wake wins.
	/// </summary>
	public static PrefabInterface m_pIns = null;

	public GameObject m_EmptyObj;
	public GameObject[] m_MonsterArray;
	public GameObject[] m_OrnamentArray;
	public GameObject[] m_CoinArray;
	public GameObject[] m_AnimCoinArray;
	public GameObject[] m_SectionPrefabArray;
	public GameObject[] m_EffectList;
	public GameObject[] m_BlockList;
	public GameObject[] m_StuffList;
	public GameObject[] m_Item;
	//--------jewel
	public GameObject[] m_JewelArray;
	
	/// <summary>
	/// No bounds check, so an index outside m_JewelArray throws.
	/// </summary>
	public GameObject GetJewelPrefab(int index)
	{
		return m_JewelArray[index];
	}

	
	void Awake () {
		m_pIns = this;
	}
	void Start () {
	}
	///////////section/////////////////
	public GameObject getSceneObject(SectionType type)
	{
		// Several types share one prefab. Left and right turning both use slot 1 and both broken
		// types use slot 2. Every HIGH complete or turning type uses slot 5 and every LOW one uses
		// slot 8. Slots 0 to 10 are used, matching the eleven counts in
		// SceneManager.m_MaxSectionNum. Types not listed fall through to null.
		if(type == SectionType.SECTION_NORMAL_COMPLETE)
		{
			return m_SectionPrefabArray[0];
		}
		else if(type == SectionType.SECTION_NORMAL_LINK)
		{
			return m_SectionPrefabArray[3];
		}
		else if(type == SectionType.SECTION_NORMAL_LEFT_TURNING)
		{
			return m_SectionPrefabArray[1];
		}
		else if(type == SectionType.SECTION_NORMAL_RIGHT_TURNING)
		{
			return m_SectionPrefabArray[1];
		}
		else if(type == SectionType.SECTION_NORMAL_LEFT_BROKEN)
		{
			return m_SectionPrefabArray[2];
		}
		else if(type == SectionType.SECTION_NORMAL_RIGHT_BROKEN)
		{
			return m_SectionPrefabArray[2];
		}
		else if(type == SectionType.SECTION_NORMAL_BOTH_TURNING)
		{
			return m_SectionPrefabArray[4];
		}
		else if(type == SectionType.SECTION_HIGH_COMPLETE)
		{
			return m_SectionPrefabArray[5];
		}
		else if(type == SectionType.SECTION_HIGH_LEFT_TURNING)
		{
			return m_SectionPrefabArray[5];
		}
		else if(type == SectionType.SECTION_HIGH_RIGHT_TURNING)
		{
			return m_SectionPrefabArray[5];
		}
		else if(type == SectionType.SECTION_HIGH_BOTH_TURNING)
		{
			return m_SectionPrefabArray[5];
		}
		else if(type == SectionType.SECTION_HIGH_LINK)
		{
			return m_SectionPrefabArray[6];
		}
		else if(type == SectionType.SECTION_HIGH_SLOPE)
		{
			return m_SectionPrefabArray[7];
		}
		else if(type == SectionType.SECTION_LOW_COMPLETE)
		{
			return m_SectionPrefabArray[8];
		}
		else if(type == SectionType.SECTION_LOW_LEFT_TURNING)
		{
			return m_SectionPrefabArray[8];
		}
		else if(type == SectionType.SECTION_LOW_RIGHT_TURNING)
		{
			return m_SectionPrefabArray[8];
		}
		else if(type == SectionType.SECTION_LOW_BOTH_TURNING)
		{
			return m_SectionPrefabArray[8];
		}
		else if(type == SectionType.SECTION_LOW_LINK)
		{
			return m_SectionPrefabArray[9];
		}
		else if(type == SectionType.SECTION_LOW_SLOPE)
		{
			return m_SectionPrefabArray[10];
		}

		return null;
	}
	
	//////////////ornament//////////////
	
	public GameObject GetSceneObj(SceneObj_Base_Type type)
	{
		// Bird and torch are deliberately crossed here: bird is slot 1, torch is slot 0.
		if(type == SceneObj_Base_Type.OBJ_BIRD)
		{
			return m_OrnamentArray[1];
		}
		else if(type == SceneObj_Base_Type.OBJ_TORCH)
		{
			return m_OrnamentArray[0];
		}
		else if(type == SceneObj_Base_Type.OBJ_STONE1)
		{
			return m_OrnamentArray[2];
		}
		else if(type == SceneObj_Base_Type.OBJ_STONE2)
		{
			return m_OrnamentArray[3];
		}
		else if(type == SceneObj_Base_Type.OBJ_TREE)
		{
			return m_OrnamentArray[4];
		}
		else if(type == SceneObj_Base_Type.OBJ_CRYSTAL)
		{
			return m_OrnamentArray[5];
		}

		return null;
	}
	public GameObject getRandomOrnament(SectionType type)
	{
		SectionShapeType code = Common.GetSectionShapeType(type);
		// The bag is built only on the first call. Later calls return false and keep the existing
		// bag, so successive calls alternate: each cycle of two draws yields 0 and 1 once each.
		Common.Shuffle_INT.CreateShuffleBag("Random_Scene_Ornament",new int[]{0,1});
		int random = Common.Shuffle_INT.GetShuffle("Random_Scene_Ornament");
		// WALL sections use ornament slots 0 to 1; every other shape, LOW included, uses slots 2
		// to 3.
		if(code == SectionShapeType.WALL)
		{
			return m_OrnamentArray[random];
		}
		else if(code == SectionShapeType.LOW)
		{
			return m_OrnamentArray[random+2];
		}
		else
		{
			return m_OrnamentArray[random+2];
		}
	}
	
	/// <summary>
	/// Maps a level straight to its coin tier; any value outside the five cases logs a warning and
	/// falls back to slot 0.
	/// </summary>
	public GameObject getCoinPrefab(CoinListLevel inLevel){
		switch(inLevel){
		case CoinListLevel.COIN_ONE:
			return m_CoinArray[0];
		case CoinListLevel.COIN_TWO:
			return m_CoinArray[1];
		case CoinListLevel.COIN_THREE:
			return m_CoinArray[2];
		case CoinListLevel.COIN_FOUR:
			return m_CoinArray[3];
		case CoinListLevel.COIN_FIVE:
			return m_CoinArray[4];
		}
		Debug.LogWarning("getCoinPrefab error level:"+inLevel);
		return m_CoinArray[0];
	}
	
	
	public GameObject getCoinPrefab(int index){
		// slot is the coin's position within a group of five, and the current level decides the
		// mix. For example, at COIN_THREE slot 0 gives tier 0, slots 1 and 2 give tier 1, and
		// slots 3 and 4 give tier 2. A negative index gives a negative slot in C# (-3 % 5 is -3),
		// which lands on the lowest tier of the level.
		int slot=index%5;
		CoinListLevel tLevel = getCoinListLevel();
		if(tLevel==CoinListLevel.COIN_ONE){
			return m_CoinArray[0];
		}
		else if(tLevel==CoinListLevel.COIN_TWO){
			// COIN_TWO: slots 0 and 1 give tier 0, slots 2 to 4 give tier 1.
			if(slot>1) return m_CoinArray[1];
			return m_CoinArray[0];
		}
		else if(tLevel==CoinListLevel.COIN_THREE){
			if(slot>2) return m_CoinArray[2];
			if(slot>0) return m_CoinArray[1];
			return m_CoinArray[0];
		}
		else if(tLevel==CoinListLevel.COIN_FOUR){
			// COIN_FOUR: slots 0 and 1 give tier 1, slot 2 gives tier 2, slots 3 and 4 give tier
			// 3.
			if(slot>2) return m_CoinArray[3];
			if(slot>1) return m_CoinArray[2];
			return m_CoinArray[1];
		}
		else if(tLevel==CoinListLevel.COIN_FIVE){
			// COIN_FIVE: slot 0 gives tier 2, slots 1 and 2 give tier 3, slots 3 and 4 give tier
			// 4.
			if(slot>2) return m_CoinArray[4];
			if(slot>0) return m_CoinArray[3];
			return m_CoinArray[2];
		}
		else{
			return m_CoinArray[0];
		}
		
		
	}
	public CoinListLevel getCoinListLevel(){
		// Depends on GameUIController.m_pIns existing at call time.
		float tDis=GameUIController.m_pIns.m_Distance;
		// The stored multiplier level decides which tiers unlock and at what run distance, and
		// higher levels unlock sooner. The comparisons are strict: at level 8, distance 7000 gives
		// COIN_FOUR and 7001 gives COIN_FIVE. Levels outside 0 to 10 give COIN_ONE.
		switch (DataEncry.PrefsIntGet(Common.ItemKey(Item_Type.Item_Multi),Common.ProfileZero)) {
		case 0:
			return CoinListLevel.COIN_ONE;
		case 1:
			if(tDis>1500) return CoinListLevel.COIN_TWO;
			return CoinListLevel.COIN_ONE;
		case 2:
			if(tDis>1000) return CoinListLevel.COIN_TWO;
			return CoinListLevel.COIN_ONE;
		case 3:
			if(tDis>3000) return CoinListLevel.COIN_THREE;
			if(tDis>1000) return CoinListLevel.COIN_TWO;
			return CoinListLevel.COIN_ONE;
		case 4:
			if(tDis>2500) return CoinListLevel.COIN_THREE;
			if(tDis>1000) return CoinListLevel.COIN_TWO;
			return CoinListLevel.COIN_ONE;
		case 5:
			if(tDis>2000) return CoinListLevel.COIN_THREE;
			if(tDis>1000) return CoinListLevel.COIN_TWO;
			return CoinListLevel.COIN_ONE;
		case 6:
			if(tDis>5000) return CoinListLevel.COIN_FOUR;
			if(tDis>2000) return CoinListLevel.COIN_THREE;
			if(tDis>1000) return CoinListLevel.COIN_TWO;
			return CoinListLevel.COIN_ONE;
		case 7:
			if(tDis>4000) return CoinListLevel.COIN_FOUR;
			if(tDis>2000) return CoinListLevel.COIN_THREE;
			if(tDis>1000) return CoinListLevel.COIN_TWO;
			return CoinListLevel.COIN_ONE;
		case 8:
			if(tDis>7000) return CoinListLevel.COIN_FIVE;
			if(tDis>4000) return CoinListLevel.COIN_FOUR;
			if(tDis>2000) return CoinListLevel.COIN_THREE;
			if(tDis>1000) return CoinListLevel.COIN_TWO;
			return CoinListLevel.COIN_ONE;
		case 9:
			if(tDis>6000) return CoinListLevel.COIN_FIVE;
			if(tDis>4000) return CoinListLevel.COIN_FOUR;
			if(tDis>2000) return CoinListLevel.COIN_THREE;
			if(tDis>1000) return CoinListLevel.COIN_TWO;
			return CoinListLevel.COIN_ONE;
		case 10:
			if(tDis>5000) return CoinListLevel.COIN_FIVE;
			if(tDis>4000) return CoinListLevel.COIN_FOUR;
			if(tDis>2000) return CoinListLevel.COIN_THREE;
			if(tDis>1000) return CoinListLevel.COIN_TWO;
			return CoinListLevel.COIN_ONE;
		default:
			return CoinListLevel.COIN_ONE;
		}
	}
	/////////////EFFECT/////////////////
	public GameObject PlayEffectOneShot(int index, Vector3 pos)
	{
		// Creates a new, unpooled instance at pos with no rotation; nothing in this method removes
		// it later.
		return (GameObject)Instantiate(m_EffectList[index],pos,Quaternion.identity);
	}
	////////////block//////////////////
	
	public GameObject getRoadBlock(BlockID id)
	{
		int i=(int)id;
		// Unlike the other getters, an out-of-range id returns null instead of throwing.
		if(i<0 || i>=m_BlockList.Length) return null;
		return m_BlockList[i];
	}
	
	///////////stuff/////////////////
	public GameObject getRoadStuff(SectionType type) {
		SectionShapeType code = Common.GetSectionShapeType(type);
		// Uses its own bag name, so these draws do not disturb the ornament alternation.
		Common.Shuffle_INT.CreateShuffleBag("Random_RoadStuff",new int[]{0,1});
		int random=Common.Shuffle_INT.GetShuffle("Random_RoadStuff");
		
		// WALL uses slots 0 to 1, LOW slots 2 to 3 and any other shape slots 4 to 5. That needs
		// six entries, matching the six counts in m_MaxStuffNum.
		if(code == SectionShapeType.WALL)
		{
			return m_StuffList[random];
		}
		else if(code == SectionShapeType.LOW)
		{
			return m_StuffList[random+2];
		}
		else
		{
			return m_StuffList[random+4];
		}
	}
	///////////ITEM////////////////
	public GameObject getItem(int index)
	{
		// No bounds check; an index outside m_Item throws.
		return m_Item[index];
	}
}

///// sceneManager//// 


#region SceneManager

public class SceneManager : MonoBehaviour {
	
	public static SceneManager m_pIns = null;
	/// <summary>
	/// Parent of every pooled object; created in Start before any pool is filled.
	/// </summary>
	private GameObject m_Root;
	
	/// <summary>
	/// Park position where pooled objects are created and returned to when recycled.
	/// </summary>
	public Vector3 m_InitPos = new Vector3(1000,1000,1000);
	/// <summary>
	/// Maps each tag to the inactive objects currently available. Keys come from prefab tags, so
	/// two prefabs sharing a tag make Dictionary.Add throw during Start.
	/// </summary>
	public Dictionary<string,List<GameObject>> m_GameObjDic = new Dictionary<string, List<GameObject>> ();
	
	public int m_MaxEmptyGameObjNum=100;
	
	/// <summary>
	/// The i-th count is how many copies of the i-th prefab to make. Each array's length decides
	/// how many prefab slots are read, so it must not exceed the matching prefab array.
	/// </summary>
	public int[] m_MaxSectionNum={40,6,6,4,40,4,4,40,4,4,4};
	public int[] m_MaxOrnamentNum={20,20,20,20,20,20};
	public int[] m_MaxBlockNum={2,2,3,4,4,3};
	public int[] m_MaxStuffNum={6,6,6,6,6,6};
	
	public int[] m_MaxItemNum={2,2,2,2};
	
	/// <summary>
	/// 72 copies of the lowest coin tier and 24 of each of the other four.
	/// </summary>
	public int[] MaxCoinNum = {72,24,24,24,24};
	
	void Awake () 
	{
		m_pIns = this;
	}
	
	void Start () 
	{
		// The root itself is not pooled; only its children are.
		m_Root= (GameObject) Instantiate(PrefabInterface.m_pIns.m_EmptyObj,m_InitPos,Quaternion.identity);
		m_Root.name = "Root";
		
		CreateEmptyGameObj ();
		CreateSection();
		CreateOrnament();
		CreateBlock();
		CreateStuff();
		CreateItem();
		CreateCoin();
	}
	
	void CreateEmptyGameObj()
	{
		List<GameObject> list = new List<GameObject>();
		GameObject prefab=PrefabInterface.m_pIns.m_EmptyObj;
		for (int i=0; i<m_MaxEmptyGameObjNum; i++) 
		{
			// Empty objects start at the origin rather than at m_InitPos; recycling later moves
			// them to m_InitPos.
			GameObject newObj=(GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
			newObj.transform.parent = m_Root.transform;
			list.Add(newObj);
			// deactivated
			newObj.SetActive (false);
		}
		// Instances carry the prefab's tag, which is the key later passed to GetGameObj and used
		// by RecycleGameObject.
		m_GameObjDic.Add (prefab.tag, list);
	}
	
	void CreateOrnament()
	{
		for(int i=0; i<m_MaxOrnamentNum.Length; i++)
		{
			List<GameObject> list = new List<GameObject>();
			GameObject prefab=PrefabInterface.m_pIns.m_OrnamentArray[i];
			for(int j=0; j<m_MaxOrnamentNum[i]; j++)
			{
				GameObject newObj = (GameObject)Instantiate(prefab,m_InitPos,Quaternion.identity);
				newObj.transform.parent = m_Root.transform;
				list.Add(newObj);
				newObj.SetActive(false);
			}
			m_GameObjDic.Add(prefab.tag,list);
		}
	}
	
	void CreateBlock()
	{
		for(int i=0; i<m_MaxBlockNum.Length; i++)
		{
			List<GameObject> list = new List<GameObject>();
			GameObject prefab=PrefabInterface.m_pIns.m_BlockList[i];
			for(int j=0; j<m_MaxBlockNum[i]; j++)
			{
				GameObject newObj = (GameObject)Instantiate(prefab,m_InitPos,Quaternion.identity);
				// Blocks get the road-block collider layer once at creation and keep it through
				// recycling.
				newObj.layer = Common.ROAD_BLOCK_COLLIDER;
				newObj.transform.parent = m_Root.transform;
				list.Add(newObj);
				newObj.SetActive(false);
			}
			m_GameObjDic.Add(prefab.tag,list);
		}
	}
	
	void CreateStuff()
	{
		for(int i=0; i<m_MaxStuffNum.Length; i++)
		{
			List<GameObject> list = new List<GameObject>();
			GameObject prefab=PrefabInterface.m_pIns.m_StuffList[i];
			for(int j=0; j<m_MaxStuffNum[i]; j++)
			{
				GameObject newObj = (GameObject)Instantiate(prefab,m_InitPos,Quaternion.identity);
				newObj.transform.parent = m_Root.transform;
				list.Add(newObj);
				newObj.SetActive(false);
			}
			m_GameObjDic.Add(prefab.tag,list);
		}
	}
	
	void CreateItem()
	{
		for(int i=0; i<m_MaxItemNum.Length; i++)
		{
			List<GameObject> list = new List<GameObject>();
			GameObject prefab=PrefabInterface.m_pIns.m_Item[i];
			for(int j=0; j<m_MaxItemNum[i]; j++)
			{
				GameObject newObj = (GameObject)Instantiate(prefab,m_InitPos,Quaternion.identity);
				newObj.transform.parent = m_Root.transform;
				list.Add(newObj);
				newObj.SetActive(false);
			}
			m_GameObjDic.Add(prefab.tag,list);
		}
	}
	
	void CreateSection()
	{
		for (int i = 0; i<m_MaxSectionNum.Length; i++) 
		{
			List<GameObject> list = new List<GameObject>();
			GameObject prefab=PrefabInterface.m_pIns.m_SectionPrefabArray[i];
			//all simulated road segment
			for (int j=0; j<m_MaxSectionNum[i]; j++) 
			{
				GameObject newObj=(GameObject)Instantiate(prefab, m_InitPos, Quaternion.identity);
				newObj.transform.parent = m_Root.transform;
				list.Add(newObj);
				// deactivated
				newObj.SetActive (false);
			}
			m_GameObjDic.Add (prefab.tag, list);
		}
	}
	
	void CreateCoin()
	{
		for(int i=0; i<MaxCoinNum.Length; i++)
		{
			List<GameObject> listCoin = new List<GameObject>();
			
			GameObject coinPrefab = PrefabInterface.m_pIns.m_CoinArray[i];
			for(int j=0; j<MaxCoinNum[i]; j++)
			{
				// Coins keep the prefab's local rotation instead of identity.
				GameObject newCoin = (GameObject)Instantiate(coinPrefab, m_InitPos, coinPrefab.transform.localRotation);
				
				newCoin.transform.parent = m_Root.transform;
				listCoin.Add(newCoin);
				
				newCoin.SetActive (false);
			}
			m_GameObjDic.Add(coinPrefab.tag, listCoin);
		}
	}
	
	public GameObject GetGameObj(string gameobjtag)
	{
		// Takes the most recently added object (last in, first out). An unknown tag throws
		// KeyNotFoundException, and an empty list returns null, since the pool never grows on
		// demand. The returned object is still inactive and parented under the root; the caller
		// must position and activate it.
		if(m_GameObjDic[gameobjtag].Count>0)
		{
			GameObject temp=m_GameObjDic[gameobjtag][m_GameObjDic[gameobjtag].Count-1];
			m_GameObjDic[gameobjtag].Remove(temp);
			return temp;
		}
		else
		{
			return null;
		}
	}
	
	public void RecycleGameObject(GameObject gameObj)
	{
		// Parks the object, reparents it to the root and files it under its current tag, then
		// deactivates it. A tag not seen before gets a new list, so objects that never came from
		// the pool can join it. Recycling the same object twice without taking it out in between
		// lists it twice.
		gameObj.transform.position = m_InitPos;
		gameObj.transform.parent = m_Root.transform;
		if(!m_GameObjDic.ContainsKey(gameObj.tag))
		{
			m_GameObjDic[gameObj.tag] = new List<GameObject>();
		}
		m_GameObjDic[gameObj.tag].Add(gameObj);
		gameObj.SetActive (false);
	}
	/// <summary>
	/// Same as the GameObject overload, but keyed by trans.tag and storing trans.gameObject.
	/// </summary>
	public void RecycleGameObject(Transform trans)
	{
		trans.position = m_InitPos;
		trans.parent = m_Root.transform;
		if(!m_GameObjDic.ContainsKey(trans.tag))
		{
			m_GameObjDic[trans.tag] = new List<GameObject>();
		}
		m_GameObjDic[trans.tag].Add(trans.gameObject);
		trans.gameObject.SetActive (false);
	}
	void LookIntoDic()
	{
		// Logs each pooled object's tag and name at error level.
		foreach(KeyValuePair<string, List<GameObject>> kp in m_GameObjDic)
		{
			List<GameObject> gameobjList = kp.Value;
			
			for(int i=0; i<gameobjList.Count; i++)
			{
				Debug.LogError(kp.Key+" \t"+gameobjList[i].name);
			}
		}
	}
}

#endregion

///shuffle

/// <summary>
/// 列表简单实现所需操作
/// </summary>
public class ShuffleBag<T> 
{
	// The inner list to this shuffle bag
	private T[] 	m_ItemList;
	// The Number of shuffle bag item
	private int		m_Num;
	// The next available item's index in shuffle bag
	private int 	m_UseIndex;
	// The random that make the shuffle
	private System.Random rand;
	
	/// <summary>
	/// Constructor,initialized the shuffle bag
	/// </summary>
	public ShuffleBag(params T[] items){
		// A caller-supplied array is kept as is and shuffled in place, so the caller's array gets
		// reordered. With no items, m_Num is 0 and the first GetShuffleItem throws
		// IndexOutOfRangeException.
		m_ItemList = items;
		m_Num = m_ItemList.Length;
		m_UseIndex = 0;
		rand=new System.Random();
		shuffleItem();
	}
	
	
	/// <summary>
	/// get next available item in shuffle bag
	/// </summary>
	public T GetShuffleItem(){
		
		// The item is read before the index advances. Once the last item of a cycle is taken, the
		// bag reshuffles, so each item comes out exactly once per m_Num draws. The same value can
		// still appear twice in a row across a cycle boundary, for example 1,0 then 0,1.
		T item =  m_ItemList[m_UseIndex];
		m_UseIndex ++;
		
		// Check the m_UseIndex
		if(m_UseIndex>=m_Num){
			shuffleItem();
			m_UseIndex = 0;
		}
		return item;
	}
	
	/// <summary>
	/// Force the shuffle
	/// </summary>
	public void ForceShuffle(){
		// Throws away whatever was left of the current cycle.
		shuffleItem();
		m_UseIndex = 0;
	}
	
	
	/// <summary>
	/// 打乱数组，概率不变
	/// </summary>
	private void shuffleItem() {
		// To shuffle the item
		for(int i=0;i<m_Num;i++){
			// Fisher-Yates from the end: step i picks an index in [0, m_Num-i) (upper bound
			// exclusive) and swaps it into position m_Num-i-1, fixing positions from the back.
			// With two items, step 0 puts either item last, and step 1 swaps position 0 with
			// itself.
			int nextIndex = rand.Next(0, m_Num - i);
			T lastItem = m_ItemList[m_Num - i - 1];
			m_ItemList[m_Num - i - 1] = m_ItemList[nextIndex];
			m_ItemList[nextIndex] = lastItem;
		}
	}
}
	
/// <summary>
/// Shuffle bag manager, generate and call shuffle bag
/// </summary>
public class ShuffleBagManager<T>
{
	// The dictionary of shuffle bag
	private Dictionary<string, ShuffleBag<T> > m_ShuffleBagMap;
	
	
	/// <summary>
	/// Constructor, initialized the shuffle bag manager
	/// </summary>
	public ShuffleBagManager()
	{
		// One bag per name; bags keep their own order and position between calls.
		m_ShuffleBagMap = new Dictionary<string, ShuffleBag<T> > ();
	}
	
	
	/// <summary>
	/// Create the shuffle bag buy name and items
	/// </summary>
	public bool CreateShuffleBag(string name, params T[] items)
	{
		// An existing name keeps its first items and ignores the new ones, so callers can call
		// this before every draw to make sure the bag exists.
		if(m_ShuffleBagMap.ContainsKey(name)){
			return false;
		}
		else{
			ShuffleBag<T> bag = new ShuffleBag<T>(items);
			m_ShuffleBagMap.Add(name, bag);
			return true;
		}
	}
	
	
	/// <summary>
	/// Get the shuffled items by itself's name
	/// </summary>
	public T GetShuffle(string name)
	{
		// An unknown name returns default(T), which for int is 0 and cannot be told apart from a
		// real item 0.
		if(!m_ShuffleBagMap.ContainsKey(name)){
			return default (T);
		}
		else{
			return m_ShuffleBagMap[name].GetShuffleItem();
		}
	}

	/// <summary>
	/// Force the shuffle bag to reshuffle.
	/// </summary>
	public void ForceShuffle(string name)
	{
		// An unknown name is silently ignored.
		if(!m_ShuffleBagMap.ContainsKey(name)){
			return ;
		}
		else{
			m_ShuffleBagMap[name].ForceShuffle();
		}
	}
}
