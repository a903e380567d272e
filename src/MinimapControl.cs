/*
 * Shows the minimap's first two children only while the player has no head and the player's body
 * is outside the main camera view. Start hides them first.
 */
using UnityEngine;

public class MinimapControl : MonoBehaviour
{
    public PlayerController player;
    
    public Camera mainCamera;
    void Start()
    {
        MySetActive(false);
    }

    void MySetActive(bool active)
    {
        gameObject.transform.GetChild(0).gameObject.SetActive(active);
        gameObject.transform.GetChild(1).gameObject.SetActive(active);
    }

    void Update()
    {
        MySetActive(player.Head == null && !IsPlayerBodyVisible());
    }

    /// <summary>
    /// The body counts as visible when its viewport coordinates lie strictly inside 0–1 and it is
    /// in front of the camera (z &gt; 0). For example, x = 1.2 counts as off-screen to the right.
    /// </summary>
    bool IsPlayerBodyVisible()
    {
        Vector3 screenPoint = mainCamera.WorldToViewportPoint(player.Body.gameObject.transform.position);
        return screenPoint.x < 1.0f && screenPoint.x > 0.0f && screenPoint.y < 1.0f && screenPoint.y > 0f && screenPoint.z > 0;
    }
}
