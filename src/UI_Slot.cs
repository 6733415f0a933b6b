/*
 * Moves one reel's strip vertically in one of three modes: fast spin, a timed slowdown onto a
 * chosen item, or rest. The position wraps up by one column whenever it reaches MIN_HEIGHT, and
 * the reel flagged m_bNotifyEnd reports the end of its slowdown to UI_SlotMachine.EndSpin.
 */
using UnityEngine;

public class UI_Slot : MonoBehaviour
{
    public SLOT_STATE m_State = SLOT_STATE.STAY;
    public float m_fSlowTime = 0.5f;
    public bool m_bNotifyEnd = false;
    float m_fSlowSpeed = 0;
    float m_fSlowTarget = 0;
    float m_fTimer = 0;

	// Use this for initialization
	void Start ()
    {
	}

    void LateUpdate()
    {
        if (m_State == SLOT_STATE.STAY)
            return;

        // At or below -458 the strip jumps up 504, so -460 becomes 44 and the column loops.
        if (transform.localPosition.y <= SlotData.MIN_HEIGHT)
            MoveY(SlotData.HEIGHT_COLUME);

        if (m_State == SLOT_STATE.FAST)
        {
            float fDelta = SlotData.MAX_SPEED * Time.deltaTime;
            MoveY(fDelta);
        }
        else if (m_State == SLOT_STATE.SLOW)
        {
            float fTime = Time.deltaTime;
            // The last frame moves only the remaining time, so the total travel matches what
            // StopAtItem computed before the snap to the target.
            if(m_fTimer < Time.deltaTime)
            {
                fTime = m_fTimer;
            }
            MoveY(m_fSlowSpeed * fTime);
            m_fTimer -= Time.deltaTime;

            if(m_fTimer < 0)
            {
                m_fTimer = m_fSlowTime;
                SetY(m_fSlowTarget);
                m_State = SLOT_STATE.STAY;

                if(m_bNotifyEnd)
                    UI_SlotMachine.m_pIns.EndSpin();
            }
        }
    }

    void MoveY(float yDelta)
    {
        Vector3 pos = transform.localPosition;
        pos.y += yDelta;
        transform.localPosition = pos;
    }

    void SetY(float yValue)
    {
        Vector3 pos = transform.localPosition;
        pos.y = yValue;
        transform.localPosition = pos;
    }

    public void SpinFast()
    {
        m_State = SLOT_STATE.FAST;
    }

    public SLOT_ITEM GetSlotItem()
    {
        if (transform.localPosition.y <= SlotData.MIN_HEIGHT)
            MoveY(SlotData.HEIGHT_COLUME);

        float fLocalY = transform.localPosition.y - SlotData.MAX_HEIGHT;
        // Rows count down from MAX_HEIGHT in steps of 84, truncated: y = -206 gives -168 / -84 =
        // 2, and results are clamped to 0 to 5.
        float fItem = fLocalY / -SlotData.HEIGHT_ONE;
        int nItem = Mathf.Clamp((int)fItem, 0, 5);


        return (SLOT_ITEM)nItem;
    }

    public void StopAtItem(SLOT_ITEM item)
    {
        int nItem = (int)item;
        m_fSlowTarget = SlotData.ITEM_POS[nItem];
        // Distance down to MIN_HEIGHT, plus the drop from where the wrap lands (about 46) to the
        // target: from y -200 to item 2 (-290) that is -258 + -336 = -594, so the speed is -1188
        // over 0.5 s.
        float fMove = SlotData.MIN_HEIGHT - transform.localPosition.y + (m_fSlowTarget - SlotData.TURN_HEIGHT);
        m_fSlowSpeed = fMove / m_fSlowTime;
        m_State = SLOT_STATE.SLOW;

        m_fTimer = m_fSlowTime;
    }

    public void SetItemPos(SLOT_ITEM item)
    {
        int nItem = (int)item;
        m_fSlowTarget = SlotData.ITEM_POS[nItem];
        SetY(m_fSlowTarget);
    }

    public void SetState(SLOT_STATE state)
    {
        m_State = state;
    }
}
