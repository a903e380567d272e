/*
 * Acts as a ground sensor on a child object. Trigger stay and exit keep _IsOnGround in step with
 * contact on objects tagged "Ground". Jump applies an upward impulse of _VerticalVelocity to the
 * parent's Rigidbody2D, but only while grounded.
 */
using UnityEngine;

public class PinkBoyLegsController : MonoBehaviour
{
    private bool _IsOnGround;

    public float _VerticalVelocity;
    void Start()
    {
        // Jumps are refused until the first OnTriggerStay2D with ground reports contact.
        _IsOnGround = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Jump()
    {
        Debug.Log(string.Format("Jump script {0}", _IsOnGround));
        if (_IsOnGround)
        {
            Debug.Log("Jump done");
            // The impulse goes to the parent's body, so the resulting speed gain is
            // _VerticalVelocity divided by the parent's mass.
            transform.parent.GetComponent<Rigidbody2D>().AddForce(new Vector2(0,_VerticalVelocity), ForceMode2D.Impulse);
        }
    }

    public void OnTriggerStay2D(Collider2D other)
    {
        if(other.tag == "Ground")
        {
            _IsOnGround = true;
        }
    }

    public void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Ground")
        {
            _IsOnGround = false;
        }
    }
}
