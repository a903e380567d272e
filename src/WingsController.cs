/*
 * Makes the wings dash the owner sideways. UseAbility, once the reload is over, applies an impulse
 * of dashSpeed to the owner's Rigidbody2D, to the left or right. After dashTime seconds, Update
 * calls Reset. Dash reads directionRight as 1 for left and 2 for right; Update refreshes it each
 * frame from the owner's forward vector, and MOVE events also set it.
 */
using UnityEngine;

public class WingsController : BackController
{
    public float dashSpeed = 1000;
    public float dashTime = 10;

    private int directionRight; //if direction right directionRight is 2 if direction left directionRight is 1

    private float StartdashTime = 0;

    private Animator animator;

    private bool isStartDash = false;

    private Rigidbody2D rb;

    private int GetDirection()
    {
        if (rb == null || userObject == null)
        {
            return 1;
        }
        
        // PlayerController gives itself a negative yaw while moving right, so forward.x turns
        // negative. With _Rotation 10 the yaw is -10 degrees, forward.x is about -0.17, and the
        // value 2 sends the dash right. At zero yaw the previous value stays.
        if (userObject.transform.forward.x < 0)
        {
            directionRight = 2;
        }
        else if (userObject.transform.forward.x > 0)
        {
            directionRight = 1;
        }

        return directionRight;
    }

    private void Start()
    {
        ItemName = "Wings";
        
        animator = GetComponent<Animator>();

        if (userObject != null)
        {
            rb = userObject.GetComponent<Rigidbody2D>();
        }
    }

    protected new void Update()
    {
        base.Update();
        
        if (userObject != null && rb == null)
        {
            rb = userObject.GetComponent<Rigidbody2D>();
        }
        directionRight = GetDirection();

        // The dash timer runs apart from the reload, so a dashTime longer than AbilityReloadTime
        // still ends the dash.
        if (AbilityReloadLast > 0)
        {
            
            AbilityReloadLast -= Time.deltaTime;
        }
        StartdashTime -= Time.deltaTime;
        
        if (isStartDash && StartdashTime < 0)
        {
            Reset();
        }
    }

    public override void UseAbility()
    {
        if (AbilityReloadLast > 0)
        {
            return;
        }
        
        Dash();
    }

    public override void ReceiveEvent(EventType eventType)
    {
        switch (eventType)
        {
            case EventType.MOVE_RIGHT:
            {
                directionRight = 2;
                break;
            }
            case EventType.MOVE_LEFT:
            {
                directionRight = 1;
                break;
            }
        }
    }

    private void Dash()
    {
        isStartDash = true;
        animator.SetBool("StartDash", isStartDash);
        Debug.Log("Dush");
        Debug.Log(directionRight);
        Debug.Log(dashSpeed);

        AbilityReloadLast = AbilityReloadTime;
        StartdashTime = dashTime;
        if (directionRight == 1)
        {
            rb.AddForce(Vector2.left * dashSpeed, ForceMode2D.Impulse);
        }
        else if (directionRight == 2)
        {
            rb.AddForce(Vector2.right * dashSpeed, ForceMode2D.Impulse);
        }
    }

    private void Reset()
    {
        // Ending the dash stops all of the owner's motion, vertical included. It also clears the
        // direction to 0, for which Dash applies no force until a new direction is set.
        rb.velocity = Vector2.zero;
        isStartDash = false;
        directionRight = 0;
        animator.SetBool("StartDash", isStartDash);
    }
}
