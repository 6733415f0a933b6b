/*
 * Teaches steering by tilting. In PREPARE the tilt tip and the animated phone show at 2 seconds
 * and hide at 5, when the state turns DOING and the timer resets. A hero death plays the try-again
 * animation without restarting. Ending plays the nice-job animation after the base class has
 * reported to TutorialManager.
 */
using UnityEngine;

public class TutorialTilt : TutorialBase
{

    public GameObject m_TeachTipTilt;
    public GameObject m_Phone;
    public GameObject m_TryAgainTip;
    public GameObject m_NiceJobTip;


    private float m_lastTime = 0;

    public override void ResetTutorial()
    {
        base.ResetTutorial();
        m_TeachTipTilt.GetComponent<Renderer>().enabled = false;
        m_Phone.GetComponent<Renderer>().enabled = false;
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
            if (m_lastTime < 2.0f && m_Timer >= 2.0f)
            {
                ShowTips();
            }

            // The check against m_lastTime, the previous frame's timer, fires this once, on the
            // frame where the timer crosses 5.
            if (m_lastTime < 5.0f && m_Timer >= 5.0f)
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
        // The base retry leaves the state at PREPARE; setting DOING here skips the tips on a
        // retry.
        m_pState = TUTORIAL_STATE.DOING;
    }

    public override void ProcessMessage(TUTORIAL_MESSAGE msg)
    {
        base.ProcessMessage(msg);

        switch (msg)
        {

            case TUTORIAL_MESSAGE.HERO_DIE:
                {
                    // Deaths before the step starts, while the state still has its default value,
                    // are ignored.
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
        m_TeachTipTilt.GetComponent<Renderer>().enabled = true;
        m_Phone.GetComponent<Renderer>().enabled = true;
        m_Phone.GetComponent<Animation>().Play();
    }

    private void HideTips()
    {
        m_TeachTipTilt.GetComponent<Renderer>().enabled = false;
        m_Phone.GetComponent<Renderer>().enabled = false;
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
