/*
 * Teaches turning left and right. In PREPARE the top and bottom tips and both arrows appear at 4
 * seconds, with the arrows playing LeftArrowInit and RightArrowInit, and hide at 7, when the state
 * turns DOING with a fresh timer. In DOING, SHOW_TIP_LEFT and SHOW_TIP_RIGHT messages play the
 * matching arrow's show animation. A hero death plays try-again without restarting, and
 * TutorialManager ends the step when the road passes Tutorial_10.
 */
using UnityEngine;

public class TutorialTurn : TutorialBase
{

    public GameObject m_TeachTipTop;
    public GameObject m_TeachTipDown;
    public GameObject m_LeftArrow;
    public GameObject m_RightArrow;
    public GameObject m_TryAgainTip;
    public GameObject m_NiceJobTip;


    private float m_lastTime = 0;

    public override void ResetTutorial()
    {
        base.ResetTutorial();
        m_TeachTipTop.GetComponent<Renderer>().enabled = false;
        m_TeachTipDown.GetComponent<Renderer>().enabled = false;
        m_LeftArrow.GetComponent<Renderer>().enabled = false;
        m_RightArrow.GetComponent<Renderer>().enabled = false;
        m_TryAgainTip.GetComponent<Renderer>().enabled = false;
        m_NiceJobTip.GetComponent<Renderer>().enabled = false;
    }

    public override void StartTutorial()
    {
        base.StartTutorial();

    }

    public override void ProcessLogic()
    {
        base.ProcessLogic();

        if (m_pState == TUTORIAL_STATE.PREPARE)
        {
            // Tips appear after 4 seconds here rather than 2. Each threshold fires once, on the
            // frame where the timer passes it compared with m_lastTime.
            if (m_lastTime < 4.0f && m_Timer >= 4.0f)
            {
                ShowTips();
            }

            if (m_lastTime < 7.0f && m_Timer >= 7.0f)
            {
                HideTips();

                m_Timer = 0;
                m_pState = TUTORIAL_STATE.DOING;
            }
        }

        m_lastTime = m_Timer;

    }

    public override void EndTutorial()
    {
        base.EndTutorial();
        ShowNiceJob();
    }

    public override void RetryTutorial()
    {
        base.RetryTutorial();
        // Forcing DOING after the base retry skips the intro tips.
        m_pState = TUTORIAL_STATE.DOING;
    }

    public override void ProcessMessage(TUTORIAL_MESSAGE msg)
    {
        base.ProcessMessage(msg);

        switch (msg)
        {
            case TUTORIAL_MESSAGE.SHOW_TIP_LEFT:
                {
                    // Arrow hints outside DOING, including those during the intro, are dropped.
                    if (m_pState == TUTORIAL_STATE.DOING)
                    {
                        ShowLeftArrow();
                    }
                    break;
                }
            case TUTORIAL_MESSAGE.SHOW_TIP_RIGHT:
                {
                    if (m_pState == TUTORIAL_STATE.DOING)
                    {
                        ShowRightArrow();
                    }
                    break;
                }

            case TUTORIAL_MESSAGE.HERO_DIE:
                {
                    // Ignored while the state still has its default value, before the step starts.
                    if (m_pState != default(TUTORIAL_STATE))
                    {
                        ShowTryAgainTip();
                    }
                    break;
                }
        }
    }

    private void ShowTips()
    {
        m_TeachTipTop.GetComponent<Renderer>().enabled = true;
        m_TeachTipDown.GetComponent<Renderer>().enabled = true;
        m_LeftArrow.GetComponent<Animation>().Play("LeftArrowInit");
        m_RightArrow.GetComponent<Animation>().Play("RightArrowInit");
        m_LeftArrow.GetComponent<Renderer>().enabled = true;
        m_RightArrow.GetComponent<Renderer>().enabled = true;

    }

    private void HideTips()
    {
        m_TeachTipTop.GetComponent<Renderer>().enabled = false;
        m_TeachTipDown.GetComponent<Renderer>().enabled = false;

        // HideTips turns off the arrows' renderers but does not stop their animations.
        m_LeftArrow.GetComponent<Renderer>().enabled = false;
        m_RightArrow.GetComponent<Renderer>().enabled = false;
    }

    private void ShowLeftArrow()
    {
        m_LeftArrow.GetComponent<Animation>().Play("ShowLeftArrow");
    }

    private void ShowRightArrow()
    {
        m_RightArrow.GetComponent<Animation>().Play("ShowRightArrow");
    }

    private void ShowTryAgainTip()
    {
        m_TryAgainTip.GetComponent<Animation>().Play();
    }

    private void ShowNiceJob()
    {
        m_NiceJobTip.GetComponent<Animation>().Play();
    }
}
