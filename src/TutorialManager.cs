/*
 * Runs the tutorial steps in order and ties them to the tutorial road sequence. A singleton set in
 * Awake, it calls the current step's ProcessLogic each frame and forwards messages to it, but only
 * while m_Enable is true. When a step reports back through TutorialEndCallback, the next step
 * starts. After the last step the mask is shown, the game is paused and a return to the menu is
 * scheduled. GetNextRoadID returns the road after a given one and ends the step tied to the road
 * just left.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{

    private int m_TutorialIndex = 0;

    public static TutorialManager m_pIns = null;

    public TutorialBase[] m_Tutorials;
    public GameObject m_TutorialMask;

    private TutorialBase m_CurrentTutorial;

    public bool m_Enable = false;

    private bool m_EnableDeathAppear = false;

    /// <summary>
    /// The list has ten entries, with Tutorial_25 listed twice; a lookup matches its first
    /// occurrence.
    /// </summary>
    private RoadID[] m_TutorialRoadIDList = new RoadID[] { RoadID.RoadID_Tutorial_01,
                                                           RoadID.RoadID_Tutorial_04,
                                                           RoadID.RoadID_Tutorial_07,
                                                           RoadID.RoadID_Tutorial_10,
                                                           RoadID.RoadID_Tutorial_13,
                                                           RoadID.RoadID_Tutorial_16,
                                                           RoadID.RoadID_Tutorial_19,
                                                           RoadID.RoadID_Tutorial_22,
                                                           RoadID.RoadID_Tutorial_25,
                                                           RoadID.RoadID_Tutorial_25,
                                                         };

    public void SetEnableDeathAppear(bool enable)
    {
        m_EnableDeathAppear = enable;
        Debug.Log("m_EnableDeathAppear:"+m_EnableDeathAppear);
    }

    public bool GetEnableDeathAppear()
    {
        return m_EnableDeathAppear;
    }


    void Awake()
    {
        m_pIns = this;
    }

    /// <summary>
    /// Any index outside 0..9 falls back to the first road instead of throwing.
    /// </summary>
    public RoadID GetRoadIDByIndex(int index) {
        if (index < 0 || index >= m_TutorialRoadIDList.Length)
        {
            return m_TutorialRoadIDList[0];
        }
        return m_TutorialRoadIDList[index];
    }

    public void ResetAllTutorial()
    {
        for (int i = 0; i < m_Tutorials.Length;i++ )
        {
            m_Tutorials[i].ResetTutorial();
        }

        m_TutorialIndex = 0;
        // Needs at least one entry in m_Tutorials; the first one becomes current again.
        m_CurrentTutorial = m_Tutorials[0];

        m_EnableDeathAppear = false;
    }
    // Use this for initialization
    void Start()
    {
        ResetAllTutorial();
    }

    // Update is called once per frame
    void Update()
    {
        if (!m_Enable)
        {
            return;
        }

        if (m_CurrentTutorial != null)
        {
            m_CurrentTutorial.ProcessLogic();
        }
    }

    public void StartTutorial()
    {
        if (!m_Enable)
        {
            // While the manager is disabled, starting only resets every step.
            ResetAllTutorial();
            return;
        }

        if (m_CurrentTutorial != null)
        {
            m_CurrentTutorial.StartTutorial();
        }
    }

    public void TutorialEndCallback(TutorialBase tutorial)
    {
        if (!m_Enable)
        {
            return;
        }

        // Calls from any step other than the current one are ignored, so a stale EndTutorial
        // cannot skip ahead.
        if (m_CurrentTutorial == tutorial)
        {
            m_TutorialIndex++;

            if (m_TutorialIndex >= m_Tutorials.Length)
            {
                AllTutorialEnd();
            }
            else
            {
                m_CurrentTutorial = m_Tutorials[m_TutorialIndex];
                m_CurrentTutorial.StartTutorial();
            }
        }
    }

    public void AllTutorialEnd()
    {
        m_TutorialIndex = 0;
        m_Enable = false;
        m_TutorialMask.GetComponent<Renderer>().enabled = true;
        m_TutorialMask.GetComponent<Collider>().enabled = true;
        GameUIController.m_pIns._invoke_DisableTutorial();

        SoundController.m_pIns.PlaySoundByName("AllTutorialFinish");
        // Unity's Invoke runs callback_ReturnToMainMenu 3 seconds later, which replays the game
        // and hides the mask again.
        Invoke("callback_ReturnToMainMenu", 3);
        GameUIController.m_pIns.PauseGame(true);
    }

    public void callback_ReturnToMainMenu()
    {
        GameUIController.m_pIns._invoke_ReplayGame();
        m_TutorialMask.GetComponent<Renderer>().enabled = false;
        m_TutorialMask.GetComponent<Collider>().enabled = false;
    }

    public void ProcessMessage(TUTORIAL_MESSAGE msg)
    {
        if (!m_Enable)
        {
            return;
        }
        if (m_CurrentTutorial != null)
        {
            m_CurrentTutorial.ProcessMessage(msg);
        }
    }

    public RoadID GetNextRoadID(RoadID thisRoadID)
    {
        for (int i = 0; i < m_TutorialRoadIDList.Length; i++)
        {
            if (thisRoadID == m_TutorialRoadIDList[i])
            {
                // Finishing is checked against the road before this one. Arriving on Tutorial_13
                // (index 4) checks Tutorial_10, ends TutorialTurn if it is current, and returns
                // Tutorial_16. Because Tutorial_25 first matches at index 8, asking with it
                // returns Tutorial_25 again.
                if (i > 0) {
                    CheckFinishTutorial(m_TutorialRoadIDList[i - 1]);
                }
                
                if (i + 1 != m_TutorialRoadIDList.Length)
                {
                    return m_TutorialRoadIDList[i + 1];
                }
                else
                {
                    Debug.Log("GetNextRoadID is the end, index:"+i+"  CurrentRoadID:"+thisRoadID);
                    // After the last entry, and for an unknown ID below, the sequence goes back to
                    // Tutorial_01.
                    return m_TutorialRoadIDList[0];   
                }
            }
        }

        Debug.Log("GetNextRoadID not found! CurrentRoadID:" + thisRoadID);
        return m_TutorialRoadIDList[0];
    }

    public void CheckFinishTutorial(RoadID thisRoadID) {
        Debug.Log("thisRoadID:"+thisRoadID);
        switch (thisRoadID)
        {
            case RoadID.RoadID_Tutorial_10:
                {
                    // Steps are matched by class name: Tutorial_10 ends TutorialTurn, 13 ends
                    // TutorialJump, 16 ends TutorialTilt and 19 ends TutorialAttack. Any other
                    // current step is left running.
                    if (m_CurrentTutorial.GetType().Name == "TutorialTurn")
                    {
                        m_CurrentTutorial.EndTutorial();
                    }
                    break;
                }
            case RoadID.RoadID_Tutorial_13:
                {
                    if (m_CurrentTutorial.GetType().Name == "TutorialJump")
                    {
                        m_CurrentTutorial.EndTutorial();
                    }
                    break;
                }
            case RoadID.RoadID_Tutorial_16:
                {
                    if (m_CurrentTutorial.GetType().Name == "TutorialTilt")
                    {
                        m_CurrentTutorial.EndTutorial();
                    }
                    break;
                }
            case RoadID.RoadID_Tutorial_19:
                {
                    if (m_CurrentTutorial.GetType().Name == "TutorialAttack")
                    {
                        m_CurrentTutorial.EndTutorial();
                    }
                    break;
                }
            default:
                break;
        }
    }
}
