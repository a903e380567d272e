/*
 * Holds a character's part slots. InitCharParts, called from a subclass Start, sets each assigned
 * part's userObject to this GameObject, which makes the part report itself as not free. Unassigned
 * slots are skipped. Legs is typed as IUserLegs, so only legs parts fit that slot.
 */
using UnityEngine;

public class ICharController : MonoBehaviour
{
    public IUserPart Head;
    public IUserPart Body;
    public IUserPart LeftHand;
    public IUserPart RightHand;
    public IUserPart BackPart;

    public IUserLegs Legs;

    protected void InitCharParts()
    {
        if (Head != null)
        {
            Head.userObject = gameObject;
        }

        if (Body != null)
        {
            Body.userObject = gameObject;
        }

        if (LeftHand != null)
        {
            LeftHand.userObject = gameObject;
        }

        if (RightHand != null)
        {
            RightHand.userObject = gameObject;
        }
        if (BackPart != null)
        {
            BackPart.userObject = gameObject;
        }
        if (Legs != null)
        {
            Legs.userObject = gameObject;
        }
    }
    void Start()
    {

    }

    void Update()
    {
        
    }

}
