/*
 * Runs the slot machine by driving the reels through a state cycle and showing the outcome.
 * BeginSpin starts every reel fast and enters SLOT_SPIN; PullSlot draws a result, tells each reel
 * where to stop and enters SLOT_SLOW. The reel set to notify then calls EndSpin, which spends one
 * spin, grants the reward, schedules the next BeginSpin or Revive and enters SLOT_DISPLAY, where
 * Update flashes the result word. With no spins left, BeginSpin calls Finish, which stops the
 * machine and ends the game two seconds later. The spin count is held encoded in memory and
 * written to prefs on every change.
 */
using UnityEngine;

public class UI_SlotMachine : MonoBehaviour
{
    public static UI_SlotMachine m_pIns = null;
    public Animation m_PullRoot;
    public MACHINE_STATE m_State = MACHINE_STATE.SLOT_BEGINNING;
    public UI_Slot[] m_SlotArray;
    public GameObject[] m_ResultWord;
    public SLOT_ITEM m_SpinResult = SLOT_ITEM.NOTHING;

    public SpriteText m_SpriteText; 
    public SpriteText m_MoneyReward;
    int _SlotNum = 0;
    /// <summary>
    /// Every assignment, including -- and +=, re-encodes the value and saves it under the SlotNum
    /// pref key.
    /// </summary>
    public int m_SlotNum
    {
        get {
            return DataEncry.IntDecry(_SlotNum);
        }
        set {
            _SlotNum = DataEncry.IntEncry(value);
            SaveSlotNum(value);
        }
    }
    float m_fTimer = 0;
    float m_fFlashTimer = 0;

    public GameObject m_RewardPanel;
    public GameObject m_RewardTipOpen;
    public static Vector3 FOLD_POS = new Vector3(0, 0, -30);
    public static Vector3 UNFOLD_POS = new Vector3(0, 190, -30);

    PANEL_FOLD_STATE m_foldState = PANEL_FOLD_STATE.FOLD;

    void Awake()
    {
        m_pIns = this;
        InitSlotNum();
    }

    void InitSlotNum()
    {
        // Reads the saved count, defaulting to Common.SLOT_NUM, and the setter immediately writes
        // it back.
        m_SlotNum = DataEncry.PrefsIntGet("SlotNum", Common.SLOT_NUM);
    }

    void SaveSlotNum(int slotNum)
    {
        DataEncry.PrefsIntSet("SlotNum", slotNum);
    }

	// Use this for initialization
	void Start ()
    {
        m_SpriteText.Text = "" + m_SlotNum;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Picks which result word to show: 6 in SLOT_BEGINNING, 7 in SLOT_STOP, or the result's
        // own index in SLOT_DISPLAY; other cases leave the display alone.
        int nIndex = 0;
        if(m_State == MACHINE_STATE.SLOT_BEGINNING)
        {
            nIndex = 6;
        }
        else if(m_State == MACHINE_STATE.SLOT_STOP)
        {
            nIndex = 7;
            // In SLOT_STOP all words and the money text are hidden and the result cleared every
            // frame, before word 7 is handled below.
            for(int i = 0; i < m_ResultWord.Length; i++)
            {
                m_ResultWord[i].GetComponent<Renderer>().enabled = false;
            }
            m_MoneyReward.gameObject.GetComponent<Renderer>().enabled = false;
			m_SpinResult = SLOT_ITEM.NOTHING;
        }
        else if (m_SpinResult == SLOT_ITEM.NOTHING)
        {
            return;
        }
        else if(m_State == MACHINE_STATE.SLOT_DISPLAY)
        {
            nIndex = (int)m_SpinResult;
        }
        else
        {
            return;
        }

        // Once the flash time has run out, the word (and, for money results and the default item,
        // the amount) is shown steadily.
        if(m_fTimer <= 0)
        {
            m_ResultWord[nIndex].GetComponent<Renderer>().enabled = true;
            if(m_SpinResult == SLOT_ITEM.MONEY_LARGE || m_SpinResult == SLOT_ITEM.MONEY_SMALL || m_SpinResult == default(SLOT_ITEM))
                m_MoneyReward.gameObject.GetComponent<Renderer>().enabled = true;
            return;
        }

        m_fTimer -= Time.deltaTime;
        m_fFlashTimer -= Time.deltaTime;
        // Toggles visibility every 0.5 s, so 3 s of m_fTimer gives about six toggles.
        if(m_fFlashTimer <= 0)
        {
            m_ResultWord[nIndex].GetComponent<Renderer>().enabled = !m_ResultWord[nIndex].GetComponent<Renderer>().enabled;
            if (m_SpinResult == SLOT_ITEM.MONEY_LARGE || m_SpinResult == SLOT_ITEM.MONEY_SMALL || m_SpinResult == default(SLOT_ITEM))
                m_MoneyReward.gameObject.GetComponent<Renderer>().enabled = !m_MoneyReward.gameObject.GetComponent<Renderer>().enabled;
            m_fFlashTimer = 0.5f;
        }
	}

    /// <summary>
    /// Returns the machine to SLOT_BEGINNING with no result, every word and the money text hidden,
    /// and the reward panel folded.
    /// </summary>
    public void Reset()
    {
		m_SpinResult = SLOT_ITEM.NOTHING;
        for(int i = 0; i < m_ResultWord.Length; i++)
        {
            m_ResultWord[i].GetComponent<Renderer>().enabled = false;
        }
        m_MoneyReward.gameObject.GetComponent<Renderer>().enabled = false;
        SetPanelState(PANEL_FOLD_STATE.FOLD);
        Common.Shuffle_INT.ForceShuffle("SlotMachine_Random_Result");
        SetState(MACHINE_STATE.SLOT_BEGINNING);
    }
    public void SetSpinNum(int spins)
    {
        // The property setter saves the new count too; only the label is refreshed here.
        m_SlotNum = spins;
        m_SpriteText.Text = "" + m_SlotNum;
    }

    public void AddSpinNum(int spins)
    {
        m_SlotNum += spins;
        m_SpriteText.Text = "" + m_SlotNum;
    }

    public int GetSpinNum()
    {
        return m_SlotNum;
    }

    public void BeginSpin()
    {
        m_SpriteText.Text = "" + m_SlotNum;

        // Zero or negative spins end the round through Finish instead of spinning.
        if(m_SlotNum <= 0)
        {
            Finish();
            return;
        }
        for (int i = 0;i < m_SlotArray.Length;i++)
        {
            m_SlotArray[i].SpinFast();
        }
        for (int i = 0; i < m_ResultWord.Length; i++)
        {
            m_ResultWord[i].GetComponent<Renderer>().enabled = false;
        }
        m_MoneyReward.gameObject.GetComponent<Renderer>().enabled = false;
        SetState(MACHINE_STATE.SLOT_SPIN);
    }

    public void EndSpin()
    {
        // A spin is spent on every stop, whatever the result, and saved at once.
        m_SlotNum--;
        m_SpriteText.Text = "" + m_SlotNum;

        if(m_SpinResult == SLOT_ITEM.NOTHING)
        {
            // Invoke looks methods up by name, so renaming BeginSpin, Revive or GameOver breaks
            // these delayed calls without a compile error.
            Invoke("BeginSpin", 1);

            SoundController.m_pIns.PlaySoundByName("SlotFaild");
        }
        else if (m_SpinResult == SLOT_ITEM.REVIVE)
        {
            // A revive result schedules Revive and no further BeginSpin; m_fTimer = 3 gives Update
            // three seconds of flashing.
            Invoke("Revive", 2.3f);
            m_fTimer = 3;

            SoundController.m_pIns.PlaySoundByName("SlotWin");
        }
        else
        {
            SlotReward(m_SpinResult);
            Invoke("BeginSpin", 2.3f);
            m_fTimer = 3;

			if(   m_SpinResult == SLOT_ITEM.MONEY_LARGE
				|| m_SpinResult == SLOT_ITEM.MONEY_SMALL)
				SoundController.m_pIns.PlaySoundByName("SlotWinCoins");
			else
				SoundController.m_pIns.PlaySoundByName("SlotWin");
        }
        m_State = MACHINE_STATE.SLOT_DISPLAY;


        // Only money results and the default item show an amount; anything else hides it.
        if(   m_SpinResult != SLOT_ITEM.MONEY_LARGE
           && m_SpinResult != SLOT_ITEM.MONEY_SMALL
           && m_SpinResult != default(SLOT_ITEM))
        {
            m_MoneyReward.gameObject.GetComponent<Renderer>().enabled = false;
            return;
        }
       
        int level = DataEncry.PrefsIntGet(Common.ItemKey(Item_Type.Item_Spin), Common.ProfileOne);
        // The saved level is 1-based: level 1 reads column 0, and rows 0, 1 and 2 hold the
        // default, small and large amounts.
        int levelIndex = level - 1;
        if (m_SpinResult == SLOT_ITEM.MONEY_LARGE)
            m_MoneyReward.Text = "" + Common.SLOTMACHINE[2, levelIndex];
        else if (m_SpinResult == SLOT_ITEM.MONEY_SMALL)
            m_MoneyReward.Text = "" + Common.SLOTMACHINE[1, levelIndex];
        else if (m_SpinResult == default(SLOT_ITEM))
            m_MoneyReward.Text = "" + Common.SLOTMACHINE[0, levelIndex];
        else
            return;
    }

    public void Finish()
    {
        SetState(MACHINE_STATE.SLOT_STOP);
        // Index 7 is the same word Update keeps handling in SLOT_STOP.
        m_ResultWord[7].GetComponent<Renderer>().enabled = true;

        // Gives the word two seconds on screen before the finish panel and ending music.
        Invoke("GameOver", 2.0f);
    }

    public void GameOver()
    {
        GameUIController.m_pIns.JudgeFinishPanel();
        MusicController.m_pIns.PlayMusicByIndex(4);  //开始ending音乐
    }

    public void Revive()
    {
        GameUIController.m_pIns._invoke_Revive();
    }

    public void DisplaySlotResult()
    {
        for(int i = 0; i < m_ResultWord.Length; i++)
        {
            m_ResultWord[i].GetComponent<Renderer>().enabled = false;
        }
		
		if(m_SpinResult == SLOT_ITEM.NOTHING)
		{
			return;
		}

        // The result value doubles as the index into m_ResultWord; m_fTimer = 2 then gives two
        // seconds of flashing while in SLOT_DISPLAY.
        int index = (int)m_SpinResult;
        {
            m_ResultWord[index].GetComponent<Renderer>().enabled = true;
        }

        m_fTimer = 2;
    }

    public void PullSlot()
    {
        // Pulls do nothing when stopped or in any state other than SLOT_SPIN, so pulling during
        // slowdown or display has no effect.
        if(m_State == MACHINE_STATE.SLOT_STOP)
        {
            return;
        }

        if(m_State == MACHINE_STATE.SLOT_SPIN)
        {
            m_PullRoot["Pull"].speed = 1.5f;
            m_PullRoot.Play();
            m_SpinResult = SlotRandomResult();

            if(m_SpinResult == SLOT_ITEM.NOTHING)
            {

                // On a losing draw, each reel takes its own item from a bag holding 0 to 5 twice
                // each, so the reels can stop on different items; the bag is reshuffled
                // afterwards.
                Common.Shuffle_INT.CreateShuffleBag
                    ("SlotMachine_Random_Result_Lose",
                     new int[]{0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5});

                for (int i = 0; i < m_SlotArray.Length; i++)
                {
                    SLOT_ITEM item = (SLOT_ITEM)Common.Shuffle_INT.GetShuffle("SlotMachine_Random_Result_Lose");
                    m_SlotArray[i].StopAtItem(item);
                }

                Common.Shuffle_INT.ForceShuffle("SlotMachine_Random_Result_Lose");
            }
            else
            {
                for (int i = 0; i < m_SlotArray.Length; i++)
                {
                    // A win stops every reel on the same item, and each reel computes its own
                    // slowdown from its current height.
                    m_SlotArray[i].StopAtItem(m_SpinResult);
                }
            }

            SetState(MACHINE_STATE.SLOT_SLOW);
        }
    }

	public void SlotReward(SLOT_ITEM RewardItem)
	{
		Debug.Log ("Slot Result  " + RewardItem);

		// Same 1-based level lookup as EndSpin, so the credited amount matches the one displayed.
		int level = DataEncry.PrefsIntGet (Common.ItemKey(Item_Type.Item_Spin), Common.ProfileOne);
		int levelIndex = level - 1;

		// Results without a case here grant nothing.
		switch (RewardItem) {
			case SLOT_ITEM.DASH:
				GameUIController.m_pIns.m_SlotNeedDash = true;
				break;
			case SLOT_ITEM.DOUBLE_COIN:
				GameUIController.m_pIns.m_SlotNeedDoubleCoins = true;
				break;
			case SLOT_ITEM.DOUBLE_SOUL:
				GameUIController.m_pIns.m_SlotNeedDoubleSoul = true;
				break;
			case SLOT_ITEM.MONEY_SMALL: {
					GameUIController.m_pIns.TotalMoney += Common.SLOTMACHINE [1, levelIndex];
					GameUIController.m_pIns.UpdateMoneyDisplay ();
				}
				break;
			case SLOT_ITEM.MONEY_LARGE: {
					GameUIController.m_pIns.TotalMoney += Common.SLOTMACHINE [2, levelIndex];
					GameUIController.m_pIns.UpdateMoneyDisplay ();
				}
				break;
		}


	}

    public void SetState(MACHINE_STATE state)
    {
        m_State = state;
    }

    SLOT_ITEM SlotRandomResult()
    {

        // Odds come from repetition: of the 15 entries, value 6 fills 7, values 0 and 3 two each,
        // and 1, 2, 4 and 5 one each.
        Common.Shuffle_INT.CreateShuffleBag
                    ("SlotMachine_Random_Result", 
                     new int[]{0, 0, 1, 2, 3, 3, 4, 5,
                               6, 6, 6, 6, 6, 6, 6});

        int rdm = Common.Shuffle_INT.GetShuffle("SlotMachine_Random_Result");

        return (SLOT_ITEM)rdm; //"0~6"
    }

    public void UpdatePanel()
    {
        if (m_foldState == PANEL_FOLD_STATE.FOLD)
            SetPanelState(PANEL_FOLD_STATE.UNFOLD);
        else
            SetPanelState(PANEL_FOLD_STATE.FOLD);
    }

    /// <summary>
    /// Folded puts the panel at FOLD_POS with the open tip visible and clickable; unfolded raises
    /// it 190 units and turns off the tip's renderer and collider, so the tip cannot be clicked.
    /// </summary>
    void SetPanelState(PANEL_FOLD_STATE state)
    {
        m_foldState = state;
        if (m_foldState == PANEL_FOLD_STATE.FOLD)
        {
            m_RewardPanel.transform.localPosition = FOLD_POS;
            m_RewardTipOpen.GetComponent<Renderer>().enabled = true;
            m_RewardTipOpen.GetComponent<Collider>().enabled = true;
        }
        else
        {
            m_RewardPanel.transform.localPosition = UNFOLD_POS;
            m_RewardTipOpen.GetComponent<Renderer>().enabled = false;
            m_RewardTipOpen.GetComponent<Collider>().enabled = false;
        }
    }
}
