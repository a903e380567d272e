/*
 * Makes the tail a timed strike. UseAbility, once the reload is over, starts a hit lasting
 * _HitTime seconds with the Punch animation, and Update ends the hit once _HitWillStopIn drops
 * below zero. During the hit, anything entering the tail's trigger with a Rigidbody2D is pushed
 * away, a PlayerController also receives SetImpulse, and a MobBehavior is killed. PlayerController
 * in turn ignores damage and impulses to the tail's owner while the hit lasts.
 */
using UnityEngine;

public class TailController : BackController
{
    private Rigidbody2D rb;
    private Animator animator;
    
    // Hit
    public float _HitTime;
    private float _HitWillStopIn;
    public float _HitForce = 70f;

    public bool _IsStartHit;
    
    // Start is called before the first frame update
    void Start()
    {
        ItemName = "Tail";
        
        if (userObject != null)
        {
            rb = userObject.GetComponent<Rigidbody2D>();
        }

        // The Animator is expected on the first child.
        animator = transform.GetChild(0).GetComponent<Animator>();

        // _HitTime is forced to one second here, overriding any inspector value.
        _HitTime = 1f;
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();

        isFree = userObject == null;

        if (userObject == null)
        {
            // A dropped tail stops its punch animation.
            animator.SetBool("Punch", false);
        }
        
        if (animator == null)
        {
            animator = transform.GetChild(0).GetComponent<Animator>();
        }
        
        // The hit window shrinks apart from the reload, so _HitTime longer than the reload still
        // ends the hit.
        if (AbilityReloadLast >= 0)
        {
            AbilityReloadLast -= Time.deltaTime;
        }
        _HitWillStopIn -= Time.deltaTime;

        if (_HitWillStopIn < 0)
        {
            animator.SetBool("Punch", false);
            _IsStartHit = false;
        }
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("Tail Trigger enter");
        
        if (_IsStartHit && other.tag == "Player")
        {
            other.gameObject.GetComponent<PlayerController>()
                    .SetImpulse(other.gameObject.transform.position, _HitForce);
        }

        //mob
        if (_IsStartHit && other.gameObject.GetComponent<Rigidbody2D>() != null)
        {
            Debug.Log("Tail Trigger puch");
            // Example: with the default _HitForce, a body one unit to the right of the tail gets
            // an impulse of 70 to the right.
            other.gameObject.GetComponent<Rigidbody2D>()?
                .AddForce(Vector3.Normalize(other.gameObject.transform.position - gameObject.transform.position)*_HitForce, ForceMode2D.Impulse);
        }

        if (_IsStartHit && other.gameObject.GetComponent<MobBehavior>() != null)
        {
            other.gameObject.GetComponent<MobBehavior>().Die();
        }
    }

    public override void UseAbility()
    {
        if (AbilityReloadLast > 0)
        {
            return;
        }

        AbilityReloadLast = AbilityReloadTime;
        Punch();
    }

    private void Punch()
    {
        _IsStartHit = true;
        animator.SetBool("Punch", true);
        _HitWillStopIn = _HitTime;
    }

    public override void ReceiveEvent(EventType eventType)
    {
    }
}
