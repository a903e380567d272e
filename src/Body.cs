/*
 * Body part that keeps a serialized armor value, read through GetArmor; its ability and event
 * handlers do nothing.
 */
using UnityEngine;

public class Body : IUserPart
{
    [SerializeField]
    protected float m_Armor;

    public override void UseAbility()
    {
    }

    public float GetArmor()
    {
        return m_Armor;
    }

    public override void ReceiveEvent(EventType eventType)
    {
        
    }
}
