/*
 * Drives a patrolling mob that punches on a cooldown. The base Update handles the patrol. When the
 * cooldown reaches zero, Hit starts the punch animation, sets a 1 s hit window and restarts the 5
 * s cooldown. During the window, objects with a Rigidbody2D that enter the trigger get pushed
 * away. Reset ends the punch and clears the rotation.
 */
using UnityEngine;

public class OpposumController : MobBehavior
{
    public float _HitForce = 70;
    public float _HitTime;
    
    private float _HitWillStopIn;
    private bool _IsStartHit;
    private Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        animator = this.GetComponent<Animator>();
        base.Start();
        // These values overwrite whatever the inspector set for hit time and reload time.
        _HitTime = 1.0f;
        AbilityReloadTime = 5.0f;
    }

    // Update is called once per frame
    protected void Update()
    {
        base.Update();
        
        if (AbilityReloadLast > 0)
        {
            AbilityReloadLast -= Time.deltaTime;
            // The hit timer counts down only while the cooldown runs. With 5 s of cooldown and a 1
            // s hit, the punch ends at about 1 s and the next one starts at about 5 s.
            _HitWillStopIn -= Time.deltaTime;
        }
        else
        {
            UseAbility();
        }

        if (_IsStartHit && _HitWillStopIn < 0)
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

        Hit();
    }

    /// <summary>
    /// This hides MobBehavior's handler and repeats its damage and bullet logic with the push
    /// added.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D other)
    {
      if(_IsStartHit && other.gameObject.GetComponent<Rigidbody2D>() != null)
      {

            // Normalize makes the push a fixed impulse of _HitForce away from the mob, whatever
            // the distance.
            other.gameObject.GetComponent<Rigidbody2D>()?.AddForce
            ( 
                Vector3.Normalize(other.gameObject.transform.position - gameObject.transform.position) * _HitForce, 
                ForceMode2D.Impulse);
      }

        if (other.tag == "Player")
        {
            Debug.Log("Opposum triggered");
            other.gameObject.GetComponent<PlayerController>().GetDamage(damage);
            
        }
        else if (other.tag == "Bullet")
        {
            Destroy(other.gameObject);
            Die();
        }
    }

    void Hit()
    {
        animator.SetBool("isPunch", true);
        _IsStartHit = true;
        AbilityReloadLast = AbilityReloadTime;
        _HitWillStopIn = _HitTime;
    }

    void Reset()
    {
        animator.SetBool("isPunch", false);
        this.transform.rotation = Quaternion.Euler(new Vector3(0f,0f,0f));
        _IsStartHit = false;
    }
}
