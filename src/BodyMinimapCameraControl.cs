using UnityEngine;

public class BodyMinimapCameraControl : MonoBehaviour
{

    public GameObject gameObjectCentred;

    // Update is called once per frame
    void Update()
    {
        // Follows the target in x and y, with z pinned at -10 whatever the target's depth.
        transform.position = new Vector3(gameObjectCentred.transform.position.x, gameObjectCentred.transform.position.y, -10);
    }
}
