/*
 * Logs every trigger entry and destroys objects tagged "Brockable".
 */
using UnityEngine;

public class PinkBoyHeadController : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("Coll");
        if (other.tag == "Brockable")
        {
            Destroy(other.gameObject);
        }
    }
}
