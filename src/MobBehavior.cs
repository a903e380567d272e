using UnityEngine;

/// <summary>
/// Base enemy: patrols around its spawn x, turns toward a nearby player, and drops _BodyPart when
/// shot.
/// </summary>
public class MobBehavior : MonoBehaviour
{
    protected Vector2 StartPosition;
    public float PatrolZoneSize;
    public GameObject _BodyPart;
    public float MoveSpeed;
    public float MaxMoveSpeed = 2f;
    protected int Direction;
    protected Rigidbody2D rb2d;
    protected SpriteRenderer _Sprite;

    public float AbilityReloadLast;
    public float AbilityReloadTime;

    public GameObject Player;
    public int damage;

    // Start is called before the first frame update
    protected void Start()
    {
        _Sprite = GetComponent<SpriteRenderer>();
        StartPosition = transform.position;
        rb2d = GetComponent<Rigidbody2D>();
        Direction = -1;
    }

    // Update is called once per frame
    protected void Update()
    {
        // A player within PatrolZoneSize horizontally turns the mob toward them.
        if (Player && System.Math.Abs(transform.position.x - Player.transform.position.x) < PatrolZoneSize)
        {
            if (transform.position.x < Player.transform.position.x)
            {
                Direction = 1;
            }
            else
            {
                Direction = -1;
            }
        }

        // Leaving the zone around StartPosition stops the mob's horizontal motion and sends it
        // back. This runs after the player check, so it wins over the chase.
        if (System.Math.Abs(transform.position.x - StartPosition.x) > PatrolZoneSize)
        {
            if (transform.position.x < StartPosition.x)
            {
                rb2d.velocity = new Vector2(0, rb2d.velocity.y);
                Direction = 1;
            }
            else
            {
                rb2d.velocity = new Vector2(0, rb2d.velocity.y);
                Direction = -1;
            }
        }

        Move();
    }

    void Move()
    {
        // Above MaxMoveSpeed, e.g. during a dash or knockback, the impulse is skipped so that
        // speed is not cancelled.
        if (rb2d.velocity.x > MaxMoveSpeed || rb2d.velocity.x < -MaxMoveSpeed)
        {
            return;
        }

        _Sprite.flipX = Direction > 0;
        // Horizontal velocity is zeroed before each impulse, so speed settles at MoveSpeed / mass
        // instead of growing, and a fall keeps its vertical speed.
        rb2d.velocity = new Vector2(0, rb2d.velocity.y);

        Vector2 move = new Vector2(Direction, 0);
        rb2d.AddForce(move * MoveSpeed, ForceMode2D.Impulse);
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            other.gameObject.GetComponent<PlayerController>().GetDamage(damage);
        }
        else if (other.tag == "Bullet")
        {
            Destroy(other.gameObject);
            Die();
        }
    }

    public void Die()
    {
        DropBodyPart();
        Destroy(gameObject);
    }

    protected virtual void UseAbility()
    {
    }

    /// <summary>
    /// _BodyPart must be set, because Instantiate throws on null.
    /// </summary>
    protected void DropBodyPart()
    {
        GameObject bodyPart = Instantiate(_BodyPart);
        bodyPart.transform.position = transform.position;
    }
}
