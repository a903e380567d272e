using UnityEngine;

/// <summary>
/// Shifts the background against the player's motion for parallax; e.g. player velocity (10, 5)
/// gives background (-0.3, -0.1).
/// </summary>
public class BackgroundMovementScript : MonoBehaviour
{
    public GameObject m_Player;

    public float m_YMultiplier = 0.02f;
    public float m_XMultiplier = 0.03f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (m_Player == null)
        {
            return;
        }
        Vector3 vel = m_Player.GetComponent<Rigidbody2D>().velocity;
        vel.x *= m_XMultiplier;
        vel.y *= m_YMultiplier;
        gameObject.GetComponent<Rigidbody2D>().velocity = -vel;
    }
}
