using UnityEngine;

public class CameraControl : MonoBehaviour
{
    public GameObject gameObjectCentred;
    public PlayerController player;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Follows the head while the player has one, otherwise keeps following the last
        // gameObjectCentred.
        if (player && player.Head != null)
        {
            gameObjectCentred = player.Head.gameObject;
        }
        transform.position = new Vector3(gameObjectCentred.transform.position.x, gameObjectCentred.transform.position.y, -10);}
}
