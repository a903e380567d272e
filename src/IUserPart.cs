/*
 * Base for equippable parts. It holds the owner, name, cooldown values and abstract hooks, and
 * marks itself free each frame while it has no owner.
 */
using UnityEngine;

public abstract class IUserPart : MonoBehaviour
{
    public GameObject userObject;

    public string ItemName;

    public float AbilityReloadLast;
    public float AbilityReloadTime;

    public bool isFree
    {
        get; set;
    }

    public abstract void UseAbility();

    public abstract void ReceiveEvent(EventType eventType);

    protected void Update()
    {
        isFree = userObject == null;
    }
}
