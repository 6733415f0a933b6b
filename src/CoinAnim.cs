/*
 * Animates coins flying out from this object. AddOneCoin clones a coin prefab as a child at one of
 * five start points in turn, adding small jitter and a random roll. Update moves each coin along
 * m_Dir, grows and spins it, and destroys it 1.5 seconds after creation.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One flying coin and the Time.time it was made, which Update compares against EMIT_TIME.
/// </summary>
public class OneEmitCoin{
	public GameObject m_Obj;
	public float m_CreateTime;
}
public class CoinAnim : MonoBehaviour {

	public static float EMIT_TIME = 1.5f; 
	public static float FLY_ROTATE_SPEED = 1000f;
	public static CoinAnim m_pIns;
	List<OneEmitCoin> m_EmitCoinList;
	public Vector3 m_Dir;
	public float m_Speed = 50f;
	Vector3[] m_StartPos;
	int posIndex = 0;
	Vector3 m_EndPos;
	void Awake()
	{
		m_pIns = this;
		m_EmitCoinList = new List<OneEmitCoin>();
		m_StartPos = new Vector3[5];
		m_StartPos[0] = new Vector3(-0.6f,1f,3.5f);
		m_StartPos[1] = new Vector3(-0.8f,1.2f,3.5f);
		m_StartPos[2] = new Vector3(-0.4f,0.8f,3.5f);
		m_StartPos[3] = new Vector3(-0.8f,0.8f,3.5f);
		m_StartPos[4] = new Vector3(-0.4f,1.2f,3.5f);
	}
	// Use this for initialization
	void Start () {
		// Normalized once, so m_Speed alone sets the distance per second.
		m_Dir.Normalize();
	}
	
	public void AddOneCoin(int index)
	{
		OneEmitCoin oc = new OneEmitCoin();
		oc.m_Obj = (GameObject)Instantiate(PrefabInterface.m_pIns.m_AnimCoinArray[index],Vector3.zero,Quaternion.identity);
		oc.m_Obj.transform.parent = transform;
		// The same random value goes on all three axes, so the jitter lies along the diagonal.
		float delta = UnityEngine.Random.Range(-0.1f,0.1f);
		oc.m_Obj.transform.localPosition = m_StartPos[posIndex] + new Vector3(delta,delta,delta);
		oc.m_Obj.transform.localRotation = Quaternion.identity;



		float upDown = UnityEngine.Random.Range(-30,30);
		Quaternion randomUpDownRotate = Quaternion.AngleAxis(upDown, Vector3.forward);
		oc.m_Obj.transform.localRotation = randomUpDownRotate;	oc.m_CreateTime = Time.time;
		m_EmitCoinList.Add(oc);
		// Cycles through 0 to 4, so consecutive coins start at different points.
		posIndex++;
		if(posIndex >= m_StartPos.Length){
			posIndex = 0;
		}
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 dis = m_Speed * Time.deltaTime * m_Dir;

		// Expired coins are gathered first and removed after the loop, because removing inside the
		// index loop would skip entries.
		List<OneEmitCoin> deleteObjList = new List<OneEmitCoin>();
		for(int i = 0;i<m_EmitCoinList.Count;i++)
		{
			if(m_EmitCoinList[i].m_CreateTime + EMIT_TIME < Time.time)
			{
				deleteObjList.Add(m_EmitCoinList[i]);
			}else{
				m_EmitCoinList[i].m_Obj.transform.localPosition += dis;
				// Scale grows by a factor of 1 + 1.5*deltaTime each frame; at 60 fps that is 1.025
				// per frame.
				m_EmitCoinList[i].m_Obj.transform.localScale *= 1.5f * Time.deltaTime + 1f;
				
				float RotateAngle = FLY_ROTATE_SPEED * Time.deltaTime;

				Quaternion OriRotation = Quaternion.AngleAxis(RotateAngle,Vector3.right);
				Quaternion NowRotation = m_EmitCoinList[i].m_Obj.transform.localRotation;
				m_EmitCoinList[i].m_Obj.transform.localRotation = NowRotation * OriRotation;
			}
		
		}
		for(int j = 0;j < deleteObjList.Count;j ++){
			Destroy(deleteObjList[j].m_Obj);
			m_EmitCoinList.Remove(deleteObjList[j]);
		}
		deleteObjList.Clear();
	}
}
