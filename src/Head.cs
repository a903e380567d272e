/*
 * Head part that names itself "Head" on start and stores an angle-of-view value. Each frame it
 * sets isFree when no owner object is assigned.
 */
using UnityEngine;

public class Head : IUserPart
{
    [SerializeField]
    protected float m_AngleOfView;
    
    // Start is called before the first frame update

    void Start()
    {
        ItemName = "Head";
    }
    public override void UseAbility()
    {
    }

    public float GetAngleOfView()
    {
        return m_AngleOfView;
    }

    public override void ReceiveEvent(EventType eventType)
    {
        
    }

    void Update()
    {
        isFree = userObject == null;
    }
}
