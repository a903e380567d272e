/*
 * Moves and jumps the body that owns this part. The owner's Rigidbody2D is cached by
 * UpdateRigidBody, so that method must run again whenever userObject changes, as PlayerController
 * does after attaching legs. Ground events from the owner arm a jump. Horizontal moves translate
 * the owner directly, but only while its rigidbody speed in that direction is within maxMoveSpeed.
 */
using UnityEngine;

public class LegsController : IUserLegs
{
    private Rigidbody2D rb2d;
    private bool canJump = false;

    public float maxMoveSpeed = 5f;
    public float moveSpeed = 5f;
    public float jumpSpeed = 5f;

    private void Start()
    {
        ItemName = "Legs";
        UpdateRigidBody();
    }

    public override void UpdateRigidBody()
    {
        if (userObject == null)
        {
            rb2d = null;
            return;
        }

        rb2d = userObject.GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        isFree = userObject == null;
        // The reload counter keeps falling below zero; UseAbility only checks whether it is still
        // above zero.
        AbilityReloadLast -= Time.deltaTime;
    }
    public override void ReceiveEvent(EventType eventType)
    {
        switch (eventType)
        {
            case EventType.GROUND_COLLISION:
            {
                canJump = true;
                break;
            }
            case EventType.OTHER_COLLISION:
            {
                canJump = false;
                break;
            }
        }
    }

    public override void UseAbility()
    {
        if (rb2d == null || !canJump || AbilityReloadLast > 0f)
        {
            Debug.Log("Cannot jump");
            return;
        }

        AbilityReloadLast = AbilityReloadTime;

        rb2d.AddForce(transform.up * jumpSpeed, ForceMode2D.Impulse);
        // A second jump waits for the next GROUND_COLLISION event and for the reload to run out.
        canJump = false;
    }

    public override void MoveLeft(float coef)
    {
        if (rb2d == null)
        {
            return;
        }

        if (-rb2d.velocity.x > maxMoveSpeed)
        {
            return;
        }
        // coef comes straight from the horizontal axis, so it is negative here. With moveSpeed 5,
        // an axis value of -0.5 translates the owner by -2.5 units along its local x this frame.
        var move = new Vector3(coef, 0, 0);
        userObject.transform.Translate(move*moveSpeed);
    }

    public override void MoveRight(float coef)
    {
        if (rb2d == null)
        {
            return;
        }

        if (rb2d.velocity.x > maxMoveSpeed)
        {
            return;
        }

        var move = new Vector3(coef, 0, 0);
        userObject.transform.Translate(move*moveSpeed);
    }
}
