/*
 * Holds the timer and state shared by every tutorial step. m_Timer counts seconds in ProcessLogic
 * only while m_pState is not its default value. StartTutorial resets the step and enters PREPARE,
 * and EndTutorial reports to TutorialManager before marking FINISH.
 */
using UnityEngine;


public class TutorialBase : MonoBehaviour {

    protected float m_Timer = 0;
    
    public TUTORIAL_STATE m_pState;	

    public virtual void ResetTutorial()
    {
        m_Timer = 0;
    }

    public virtual void StartTutorial()
    {
        ResetTutorial();
        m_pState = TUTORIAL_STATE.PREPARE;
    }

    public virtual void ProcessLogic()
    {
        if (m_pState != default(TUTORIAL_STATE))
        {
            m_Timer += Time.deltaTime;
        }

    }

    public virtual void EndTutorial()
    {
        TutorialManager.m_pIns.TutorialEndCallback(this);
        m_pState = TUTORIAL_STATE.FINISH;

        SoundController.m_pIns.PlaySoundByName("TutorialStepFinish");
    }

    public virtual void RetryTutorial()
    {
        ResetTutorial();
        // ResetTutorial runs twice on a retry, because StartTutorial calls it again.
        StartTutorial();
    }

    public virtual void ProcessMessage(TUTORIAL_MESSAGE msg)
    {
    }
}
