/*
 * Drives a mob that jumps through its "Legs" child when the player is within m_Delta (1 unit)
 * horizontally, then waits one second before jumping again. Damage and death are handled through
 * solid collisions instead of triggers. It does not call the MobBehavior Start or Update, so it
 * neither patrols nor uses rb2d.
 */
using System;
using UnityEngine;

public class PinkBoyController : MobBehavior
{
    private float m_Delta = 1f;
    private bool _IsOnGround;
    private PinkBoyLegsController Legs;
    private float m_Cooldown;
    // Start is called before the first frame update
    void Start()
    {
        _IsOnGround = true;
        // Requires a child GameObject named "Legs" that carries PinkBoyLegsController.
        Legs = this.transform.Find("Legs").gameObject.GetComponent<PinkBoyLegsController>();
    }

    // Update is called once per frame
    void Update()
    {
        
        
        if (m_Cooldown > 0)
        {
            m_Cooldown -= Time.deltaTime;
            return;
        }

        // Player has to be assigned, because its transform is read here without a null check.
        if (System.Math.Abs(Player.transform.position.x - transform.position.x) < m_Delta && m_Cooldown <=0)
        {
            Legs.Jump();
            // The cooldown is set even if the legs refuse to jump because they are not grounded.
            m_Cooldown = 1;
        }
    }

    public void OnTriggerStay2D(Collider2D other)
    {
    }

    public void OnTriggerEnter2D(Collider2D other)
    {

    }

    /// <summary>
    /// A player hit deals damage, and a bullet is destroyed along with this mob, which also drops
    /// its body part.
    /// </summary>
    public void OnCollisionEnter2D(Collision2D other)
    {
        Debug.Log("herex2");
        if (other.gameObject.tag == "Player")
        {
            Debug.Log("here");
            other.gameObject.GetComponent<PlayerController>().GetDamage(damage);
        }
        else if (other.gameObject.tag == "Bullet")
        {
            Destroy(other.gameObject);
            Die();
        }
    }
}
