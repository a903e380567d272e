/*
 * Drives a frog mob that moves by jumping diagonally instead of using the base Move. Each frame it
 * faces the player inside the patrol zone, or turns back toward its start point once outside it,
 * and then tries to jump. Ground triggers keep canJump and the jump animation up to date. Jumps
 * happen only while the frog is grounded and its cooldown has expired.
 */
using System;
using System.Diagnostics.Tracing;
using UnityEngine;

public class FrogController : MobBehavior
{

    private bool canJump;
    private Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        base.Start();
        // This runs after base.Start, which sets Direction to -1, so the frog starts facing right.
        Direction = 1;
        animator = this.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Player && Math.Abs(this.transform.position.x - Player.transform.position.x) < PatrolZoneSize)
        {
            if (this.transform.position.x < Player.transform.position.x)
            {
                Direction = 1;
            }
            else
            {
                Direction = -1;
            }
        }

        // Checked after the player test, this brings the frog back toward its start point even
        // while it is chasing.
        if (Math.Abs(transform.position.x - StartPosition.x) > PatrolZoneSize)
        {

            if (transform.position.x < StartPosition.x)
            {
                Direction = 1;

            }
            else
            {
                Direction = -1;
            }
        }

        if (AbilityReloadLast > 0)
        {
            AbilityReloadLast -= Time.deltaTime;
        }

        UseAbility();
    }

    protected override void UseAbility()
    {
        if (AbilityReloadLast > 0 || !canJump)
        {
            return;
        }

        Jump();
        // The cooldown restarts even when Jump returned early because of a speed above
        // MaxMoveSpeed.
        AbilityReloadLast = AbilityReloadTime;
    }
    void Jump()
    {
        if (rb2d.velocity.x > MaxMoveSpeed || rb2d.velocity.x < -MaxMoveSpeed)
        {
            return;
        }

        _Sprite.flipX = Direction < 0;
        rb2d.velocity = Vector2.zero;

        Vector2 move;
        // Both branches point upward: Direction 1 gives (1, 1) and Direction -1 gives (-1, 1),
        // each scaled by MoveSpeed as an impulse.
        if (Direction > 0)
        {
            move = new Vector2(Direction, Direction);
        }
        else
        {
            move = new Vector2(Direction, -Direction);
        }
        animator.SetBool("IsJumping", true);
        rb2d.AddForce(move * MoveSpeed, ForceMode2D.Impulse);

    }

    /// <summary>
    /// Runs every physics step while the frog touches ground, so canJump becomes true again after
    /// each landing.
    /// </summary>
    public void OnTriggerStay2D(Collider2D other)
    {
        Debug.Log("Ground Stay");
        if (other.tag == "Ground")
        {
            animator.SetBool("IsJumping", false);
            Debug.Log("Ground Stay");
            canJump = true;
        }

    }

    public void OnTriggerExit2D(Collider2D other)
    {
       
        if (other.tag == "Ground")
        {
            Debug.Log("Ground Exit");
            canJump = false;
        }
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Ground")
        {
            animator.SetBool("IsJumping", false);
            Debug.Log("Ground Enter");
            canJump = true;
        }
        // Passes the event on to the base handler, so player damage and death from a bullet still
        // apply.
        base.OnTriggerEnter2D(other);
    }


}
