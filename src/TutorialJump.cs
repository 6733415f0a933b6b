/*
 * Teaches jumping with a swipe. In PREPARE the swipe tip, the jump tip and the up arrow appear at
 * 2 seconds, with the arrow playing "UpArrowInit", and hide at 4.5, when the state turns DOING.
 * During DOING each SHOW_TIP_UP message plays the arrow's "ShowUpArrow" animation. A hero death
 * only plays try-again, and TutorialManager calls EndTutorial once the road passes Tutorial_13.
 */
using UnityEngine;

public class TutorialJump : TutorialBase {

    public GameObject m_TeachTipSwipe;
    public GameObject m_TeachTipToJump;
    public GameObject m_UpArrow;
    public GameObject m_TryAgainTip;
    public GameObject m_NiceJobTip;


    private float m_lastTime = 0;

    public override void ResetTutorial()
    {
        base.ResetTutorial();
   
        m_TeachTipSwipe.GetComponent<Renderer>().enabled = false;
        m_TeachTipToJump.GetComponent<Renderer>().enabled = false;
        m_TryAgainTip.GetComponent<Renderer>().enabled = false;
        m_UpArrow.GetComponent<Renderer>().enabled = false;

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
            // Thresholds fire on the edge against m_lastTime, the previous frame's timer, so each
            // one fires once per pass.
            if (m_lastTime < 2.0f && m_Timer >= 2.0f)
            {
                ShowTips();
            }

            if (m_lastTime < 4.5f && m_Timer >= 4.5f)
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
        // The base retry puts the step back in PREPARE; forcing DOING skips the intro tips.
        m_pState = TUTORIAL_STATE.DOING;
    }

    public override void ProcessMessage(TUTORIAL_MESSAGE msg)
    {
        base.ProcessMessage(msg);

        switch (msg)
        {
            case TUTORIAL_MESSAGE.SHOW_TIP_UP:
                {
                    // Arrow hints arrive as messages and are dropped outside DOING, including
                    // during the intro.
                    if (m_pState == TUTORIAL_STATE.DOING)
                    {
                        ShowUpArrow();
                    }
                    break;
                }

            case TUTORIAL_MESSAGE.HERO_DIE:
                {
                    if (m_pState != default(TUTORIAL_STATE))
                    {
                        // Unlike TutorialAttack, a death here does not call RetryTutorial, so the
                        // state stays as it was.
                        ShowTryAgainTip();
                    }
                    break;
                }
        }
    }

    private void ShowTips()
    {
        m_TeachTipSwipe.GetComponent<Renderer>().enabled = true;
        m_TeachTipToJump.GetComponent<Renderer>().enabled = true;
        m_UpArrow.GetComponent<Renderer>().enabled = true;

        m_UpArrow.GetComponent<Animation>().Play("UpArrowInit");

    }

    private void HideTips()
    {
        m_TeachTipSwipe.GetComponent<Renderer>().enabled = false;
        m_TeachTipToJump.GetComponent<Renderer>().enabled = false;
        m_TryAgainTip.GetComponent<Renderer>().enabled = false;
        m_UpArrow.GetComponent<Renderer>().enabled = false;
    }


    private void ShowUpArrow()
    {
        m_UpArrow.GetComponent<Animation>().Play("ShowUpArrow");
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
