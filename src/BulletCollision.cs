using UnityEngine;

public class BulletCollision : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// A player hit leaves the bullet in place. Any other collision logs the tag and destroys the
    /// bullet.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            return;
        }

        Debug.Log("Colide");
        Debug.Log(string.Format(collision.gameObject.tag));
        Destroy(gameObject);
    }
}
