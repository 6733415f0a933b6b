/*
 * Runs the attack lesson on the TutorialBase timer. In PREPARE the attack tip and the animated
 * finger appear at 2 seconds and hide at 8, and the state then turns DOING with a fresh timer. In
 * DOING a second tip pointing at the soul appears at 3 seconds and goes at 7. A hero death plays
 * the try-again animation and restarts the lesson directly in DOING after the current road's
 * monsters are reset, and ending plays the nice-job animation.
 */
using UnityEngine;

public class TutorialAttack : TutorialBase
{

    public GameObject m_TeachTipAttack;
    public GameObject m_Finger;
    public GameObject m_FingerCircle;
    public GameObject m_ArrowPointToSoul;
    public GameObject m_absorbeSoulTip;
    public GameObject m_TryAgainTip;
    public GameObject m_NiceJobTip;


    private float m_lastTime = 0;
    private bool m_needShowSecondTip = true;

    /// <summary>
    /// Hides every tip and stops the finger animation. It also runs through StartTutorial and
    /// RetryTutorial, because the base versions call it.
    /// </summary>
    public override void ResetTutorial()
    {
        base.ResetTutorial();
        m_TeachTipAttack.GetComponent<Renderer>().enabled = false;
        m_Finger.GetComponent<Renderer>().enabled = false;
        m_FingerCircle.GetComponent<Renderer>().enabled = false;
        m_ArrowPointToSoul.GetComponent<Renderer>().enabled = false;
        m_absorbeSoulTip.GetComponent<Renderer>().enabled = false;
        m_TryAgainTip.GetComponent<Renderer>().enabled = false;
        m_NiceJobTip.GetComponent<Renderer>().enabled = false;


        m_Finger.GetComponent<Animation>().Stop();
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
            // Each threshold fires only on the frame where the timer crosses it, because
            // m_lastTime still holds the previous frame's value; for example, 1.98 followed by
            // 2.01 calls ShowTips once.
            if (m_lastTime < 2.0f && m_Timer >= 2.0f)
            {
                ShowTips();
            }

            if (m_lastTime < 8.0f && m_Timer >= 8.0f)
            {
                HideTips();

                // Zeroing the timer here makes the DOING thresholds below count from the moment
                // the tips disappear.
                m_Timer = 0;
                m_pState = TUTORIAL_STATE.DOING;
            }
        }

        if (m_needShowSecondTip && m_pState == TUTORIAL_STATE.DOING)
        {
            if (m_lastTime < 3.0f && m_Timer >= 3.0f)
            {
                ShowSecondTips();
            }

            if (m_lastTime < 7.0f && m_Timer >= 7.0f)
            {
                HideSecondTips();

                m_Timer = 0;
                // The flag is set only in its initializer and cleared here, so a retry does not
                // bring the second tip back.
                m_needShowSecondTip = false;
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

        SceneBuilder.m_pIns.ResetCurrentRoadMonster();

        // base.RetryTutorial left the state at PREPARE; forcing DOING skips the intro tips on a
        // retry.
        m_pState = TUTORIAL_STATE.DOING;
    }

    public override void ProcessMessage(TUTORIAL_MESSAGE msg)
    {
        base.ProcessMessage(msg);

        switch (msg)
        {
            case TUTORIAL_MESSAGE.HERO_DIE:
                // A death while the state still has its default value, before the lesson starts,
                // is ignored.
                if (m_pState != default(TUTORIAL_STATE))
                {
                    ShowTryAgainTip();
                    RetryTutorial();
                }
                break;
            default:
                break;
        }
    }

    private void ShowTips()
    {
        m_TeachTipAttack.GetComponent<Renderer>().enabled = true;
        m_Finger.GetComponent<Renderer>().enabled = true;

        m_Finger.GetComponent<Animation>().Play();
    }

    private void ShowSecondTips()
    {
        m_ArrowPointToSoul.GetComponent<Renderer>().enabled = true;
        m_absorbeSoulTip.GetComponent<Renderer>().enabled = true;
    }

    private void HideSecondTips()
    {
        m_ArrowPointToSoul.GetComponent<Renderer>().enabled = false;
        m_absorbeSoulTip.GetComponent<Renderer>().enabled = false;
    }

    private void HideTips()
    {
        m_Finger.GetComponent<Animation>().Stop();
        m_TeachTipAttack.GetComponent<Renderer>().enabled = false;
        m_Finger.GetComponent<Renderer>().enabled = false;
        m_FingerCircle.GetComponent<Renderer>().enabled = false;
        m_ArrowPointToSoul.GetComponent<Renderer>().enabled = false;
        m_absorbeSoulTip.GetComponent<Renderer>().enabled = false;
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
