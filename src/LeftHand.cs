/*
 * Left hand part whose ability tints the object red for 3 seconds and starts a cooldown of
 * AbilityReloadTime. Update puts the color back once the active timer has elapsed. It also stores
 * the value returned by the cooldown timer's update in AbilityReloadLast, which the inventory slot
 * reads.
 */
using UnityEngine;

public class LeftHand : IUserPart
{
    protected Timer m_timerActive;
    protected Timer m_TimerCoolDown;

    protected Color defaultColor;
    // Start is called before the first frame update
    public void Start()
    {
        m_timerActive = new Timer();
        m_TimerCoolDown = new Timer();
        // Saves the starting color so that Reset can restore it after the tint.
        defaultColor = GetComponent<Renderer>().material.color;
        AbilityReloadTime = 5;
    }

    private void Reset()
    {
        Debug.Log("Reset");
        GetComponent<Renderer>().material.color = defaultColor;
    }

    // Update is called once per frame
    void Update()
    {
        isFree = userObject == null;

        // The Run check keeps Reset from firing for a timer that has not been started.
        if (m_timerActive.Run && m_timerActive.IsTimeElapsed())
        {
            Reset();
        }

        AbilityReloadLast = m_TimerCoolDown.Update();
        m_timerActive.Update();
    }

    public override void UseAbility()
    {
        // A new activation is accepted only once the cooldown has elapsed, so pressing during the
        // cooldown does nothing.
        if (m_TimerCoolDown.IsTimeElapsed())
        {
            m_timerActive.Start(3f);
            m_TimerCoolDown.Start(AbilityReloadTime);
            GetComponent<Renderer>().material.color = Color.red;
        }
    }

    public override void ReceiveEvent(EventType eventType)
    {
    }

}
