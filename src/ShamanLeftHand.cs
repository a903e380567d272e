/*
 * Makes the shaman hand throw a copy of Orange on each use, in addition to LeftHand's cooldown and
 * red tint. Strike starts the copy at the hand and sends it horizontally at 10 units per second
 * toward the side the player's head faces. It also stops the copy from colliding with the parts
 * under the player.
 */
using UnityEngine;

public class ShamanLeftHand : LeftHand
{
    public GameObject Orange;

    private void Start()
    {
        base.Start();

        ItemName = "Shaman Hand";
    }

    public override void UseAbility()
    {
        if (m_TimerCoolDown.IsTimeElapsed())
        {
            m_timerActive.Start(3.0f);

            m_TimerCoolDown.Start(AbilityReloadTime);
            GetComponent<Renderer>().material.color = Color.red;
            Strike();
        }
    }

    public void Strike()
    {
        // The head is looked up under three possible child names of the player; if none is found,
        // the throw goes right.
        var headPlayer = transform.parent.Find("Head");
        if (headPlayer == null)
        {
            headPlayer = transform.parent.Find("head(Clone)");
        }

        if (headPlayer == null)
        {
            headPlayer = transform.parent.Find("head");
        }

        GameObject toStrike = Instantiate(Orange);
        Rigidbody2D rb2d = toStrike.GetComponent<Rigidbody2D>();

        toStrike.transform.position = transform.position;

        float velocityOrange = 10.0f;
        // PlayerController sets the head's flipX while moving left, which turns the throw speed to
        // -10.
        if ((headPlayer != null) && (headPlayer.GetComponent<SpriteRenderer>().flipX))
        {
            Debug.Log("Turned");
            velocityOrange = -velocityOrange;
            toStrike.GetComponent<SpriteRenderer>().flipX = true;
        }

        rb2d.velocity = new Vector2(velocityOrange, 0);

        var colliderThrow = toStrike.GetComponent<Collider2D>();

        var player = transform.parent.transform;

        // workaround to avoid collider to pleyer comppnents
        foreach (Transform c in player)
        {
            Debug.Log($"[HEAD]{c.name}");
            var partColliders = c.GetComponents<Collider2D>();

            foreach (Collider2D col in partColliders)
            {
                Physics2D.IgnoreCollision(colliderThrow, col);
            }
        }
    }
}
