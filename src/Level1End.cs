/*
 * When any collider enters this trigger, Player moves to Level2StartPosition's x and y and keeps
 * its own z.
 */
using UnityEngine;

public class Level1End : MonoBehaviour
{
    public GameObject Player;
    public GameObject Level2StartPosition;
    
    public void OnTriggerEnter2D(Collider2D other)
    {
        Player.transform.position = new Vector3(Level2StartPosition.transform.position.x, Level2StartPosition.transform.position.y, Player.transform.position.z);
    }
}
