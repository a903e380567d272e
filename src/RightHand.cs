/*
 * Gives the right hand a timed ability: using it tints the renderer red for three seconds and
 * starts a four second cooldown, with both spans tracked by Timer objects advanced in Update.
 */
using UnityEngine;

public class RightHand : IUserPart
{
    private Timer m_timerActive;
    private Timer m_TimerCoolDown;

    private Color defaultColor;

    private void Start()
    {
        ItemName = "Right Hand";
        
        m_timerActive = new Timer();
        m_TimerCoolDown = new Timer();

        defaultColor = GetComponent<Renderer>().material.color;

        AbilityReloadTime = 4.0f;
    }

    void Reset()
    {
        Debug.Log("Reset");
        GetComponent<Renderer>().material.color = defaultColor;
    }

    void Update()
    {
        isFree = userObject == null;

        // An unstarted active timer has Run false, so Reset only follows a real activation.
        if(m_timerActive.Run && m_timerActive.IsTimeElapsed())
        {
            Reset();
        }
        
        AbilityReloadLast = m_TimerCoolDown.Update();
        m_timerActive.Update();
    }

    public override void UseAbility()
    {
        // A fresh cooldown timer holds 0 and counts as elapsed only after Update has pushed it
        // below zero, so the ability first works on the frame after the first Update.
        if (m_TimerCoolDown.IsTimeElapsed())
        {
            m_timerActive.Start(3.0f);
            m_TimerCoolDown.Start(AbilityReloadTime);
            GetComponent<Renderer>().material.color = Color.red;
        }
    }

    public override void ReceiveEvent(EventType eventType)
    {
    }
}
