/*
 * Teaches catching the death figure. Starting tells DeathLogic to begin its tutorial hunting. In
 * PREPARE the catch tip and arrow show at 2 seconds and hide at 5.5, and the state then becomes
 * DOING. A DEATH_DIE message ends the step, stops the hunting and plays the nice-job animation,
 * while HERO_DIE plays try-again and restarts the step.
 */
using UnityEngine;

public class TutorialDeath : TutorialBase {

    public GameObject m_TeachTipCatchDeath;
    public GameObject m_ArrowPointToDeath;
    public GameObject m_TryAgainTip;
    public GameObject m_NiceJobTip;


    public DeathLogic m_DeathLogic;


    private float m_lastTime = 0;
	
    public override void ResetTutorial()
    {
        base.ResetTutorial();
        m_TeachTipCatchDeath.GetComponent<Renderer>().enabled = false;
        m_ArrowPointToDeath.GetComponent<Renderer>().enabled = false;
        m_TryAgainTip.GetComponent<Renderer>().enabled = false;
        m_NiceJobTip.GetComponent<Renderer>().enabled = false;
    }

    public override void StartTutorial()
    {
        base.StartTutorial();
        m_DeathLogic.StartTutorialHunting();

        Debug.Log("TutorialDeath StartTutorial");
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

            // m_lastTime holds the previous frame's timer, so each threshold fires only on the
            // frame that crosses it.
            if (m_lastTime < 5.5f && m_Timer >= 5.5f)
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
        // The base call reports completion to TutorialManager first, and that may start the next
        // step before the hunting is stopped here.
        base.EndTutorial();
        m_DeathLogic.FnishTutorialHunting();
        ShowNiceJob();
    }

    public override void RetryTutorial()
    {
        base.RetryTutorial();
        // The base retry has already run this class's StartTutorial, which called
        // StartTutorialHunting once before this call.
        m_DeathLogic.StartTutorialHunting();

        // Unlike the other steps, a retry stays in PREPARE, so the catch tips play again from the
        // 2-second mark.
        m_pState = TUTORIAL_STATE.PREPARE;
    }

    public override void ProcessMessage(TUTORIAL_MESSAGE msg)
    {
        base.ProcessMessage(msg);

        switch (msg)
        {
            case TUTORIAL_MESSAGE.HERO_DIE:
                {
                    if (m_pState != default(TUTORIAL_STATE))
                    {
                        ShowTryAgainTip();                    
                        RetryTutorial();
                    }
                    break;
                }
            case TUTORIAL_MESSAGE.DEATH_DIE:
                {
                    if (m_pState != default(TUTORIAL_STATE))
                    {
                        EndTutorial();
                    }
                    break;
                }
            default:
                break;
        }
    }

    private void ShowTips()
    {
        m_TeachTipCatchDeath.GetComponent<Renderer>().enabled = true;
        m_ArrowPointToDeath.GetComponent<Renderer>().enabled = true;
    }

    private void HideTips()
    {
        m_TeachTipCatchDeath.GetComponent<Renderer>().enabled = false;
        m_ArrowPointToDeath.GetComponent<Renderer>().enabled = false;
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
