/*
 * Drives a patrolling mob that dashes sideways each time its ability cooldown runs out. The base
 * Update does the patrol movement, and then the cooldown is counted down. The dash sets the
 * horizontal velocity to dashSpeed for dashTime seconds. After that, Reset stops the mob and ends
 * the dash animation.
 */
using System.Diagnostics.Tracing;
using UnityEngine;

public class EagleController : MobBehavior
{
    public float dashSpeed = 20.0f;
    public float dashTime = 0.2f;
    /// <summary>
    /// 1 means the last movement went left, 2 means right, and 0 means no direction has been seen
    /// yet.
    /// </summary>
    private int direction = 0;

    private float StartdashTime;
    private bool isStartDash = false;

    private Animator animator;

    private Rigidbody2D rb;
    // Start is called before the first frame update
    void Start()
    {
        animator = this.GetComponent<Animator>();
        base.Start();
        rb = this.transform.GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// When the x velocity is exactly zero, the previous direction is kept. At direction 0, Dash
    /// sets no velocity at all.
    /// </summary>
    int GetDirection()
    {
        if (rb.velocity.x > 0f)
        {
            direction = 2;
        }
        else if (rb.velocity.x < 0)
        {
            
            direction = 1;
        }
        return direction;
    }

    // Update is called once per frame
    protected void Update()
    {
        base.Update();
        direction = GetDirection();

        if (AbilityReloadLast > 0)
        {
            AbilityReloadLast -= Time.deltaTime;
            // The dash timer counts down only in this branch. That works because Dash sets the
            // cooldown above zero in the same step.
            StartdashTime -= Time.deltaTime;

        }
        else
        {
            UseAbility();
        }

        if (isStartDash && StartdashTime < 0)
        {
            Reset();
        }

        

    }

    protected override void UseAbility()
    {
        if (AbilityReloadLast > 0)
        {
            return;
        }

        Dash();

    }

    void Dash()
    {
        isStartDash = true;
        AbilityReloadLast = AbilityReloadTime;
        animator.SetBool("EagleDash", isStartDash);
        StartdashTime = dashTime;
        if (this.direction == 1 )
        {
            rb.velocity = new Vector2(-dashSpeed, 0);
        }
        else if (this.direction == 2)
        {
            rb.velocity = new Vector2(dashSpeed, 0);
        }
        
    }

    void Reset()
    {
        // This zeroes the vertical speed too, not only the horizontal dash speed.
        rb.velocity = new Vector2(0, 0);
        isStartDash = false;
        animator.SetBool("EagleDash", isStartDash);
    }
}
