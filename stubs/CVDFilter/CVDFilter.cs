// Stands in for the colour-vision-deficiency camera filter, outside code that can't be had here:
// it holds the current vision type and switches it. Drawing the filtered screen is the renderer's
// and is not rebuilt.
using UnityEngine;

public class CVDFilter : MonoBehaviour
{
    public enum VisionType
    {
        Normal,
        Protanopia,
        Protanomaly,
        Deuteranopia,
        Deuteranomaly,
        Tritanopia,
        Tritanomaly,
        Achromatopsia,
        Achromatomaly
    }

    public VisionType currentType = VisionType.Normal;

    /// <summary>
    /// Switches to another type than the current one.
    /// </summary>
    public void ChangeRandom()
    {
        int count = System.Enum.GetValues(typeof(VisionType)).Length;
        currentType = (VisionType)(((int)currentType + Random.Range(1, count)) % count);
        Debug.Log("Vision type: " + currentType);
    }
}
