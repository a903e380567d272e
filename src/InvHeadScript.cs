/*
 * Drives one inventory slot icon. Each frame it looks up the part named by m_BodyType on
 * m_CharController. When the slot holds a part, it shows the part's sprite at full color and fills
 * the cooldown image with the ratio of time left. When the slot is empty, it greys the background
 * and makes the icon transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class InvHeadScript : MonoBehaviour {

    public ICharController m_CharController;
    
    private IUserPart m_UserPart;

    public GameObject m_BackgroundImage;
    public GameObject m_CooldownImage;

    /// <summary>
    /// Alpha 0 in the empty color hides the item icon while leaving the Image component enabled.
    /// </summary>
    private Color32 m_DefaultColor = new Color32(255, 255, 255, 255);
    private Color32 m_EmptyColor = new Color32(255, 255, 255, 0);
    private Color32 m_BackgroundDefaultColor = new Color32(241, 184, 71, 198);
    private Color32 m_BackgroundEmptyColor = new Color32(90, 90, 90, 100);


    // Visible in inspector So you can specify for wich body part image is
    public string m_BodyType = "Head";

    void Start() {
    }
    /// <summary>
    /// Unknown type names and a missing controller both give null, which Update shows as an empty
    /// slot.
    /// </summary>
    private void SetBodyPart() {
        if (m_CharController == null) {
            m_UserPart = null;
            return;
        }
        switch (m_BodyType) {
            case "Head": {
                    m_UserPart = m_CharController.Head;
                    break;
                }
            case "Body": {
                    m_UserPart = m_CharController.Body;
                    break;
                }
            case "LeftHand": {
                    m_UserPart = m_CharController.LeftHand;
                    break;
                }
            case "RightHand": {
                    m_UserPart = m_CharController.RightHand;
                    break;
                }
            case "Legs": {
                    m_UserPart = m_CharController.Legs;
                    break;
                }
            case "BackPart": {
                    m_UserPart = m_CharController.BackPart;
                    break;
                }
            default: {
                    m_UserPart = null;
                    break;
                }
        }
    } 

    void Update()
    {
        // The lookup is redone every frame, so swapping a part on the character shows up right
        // away.
        SetBodyPart();
        if (m_UserPart == null) {
            SetEmpty();
            return;
        }
        ChangeImage();
        // For example, 2.5 s left of a 5 s reload gives a half-filled cooldown image. This runs
        // even when ChangeImage returned early.
        m_CooldownImage.GetComponent<Image>().fillAmount 
            = m_UserPart.AbilityReloadLast / m_UserPart.AbilityReloadTime;
    }

    public void ChangeImage() {
        // Without a SpriteRenderer, the icon keeps whatever sprite and colors it had before.
        if (m_UserPart.GetComponent<SpriteRenderer>() == null) {
            return;
        }
        GetComponent<Image>().sprite = m_UserPart.GetComponent<SpriteRenderer>().sprite;
        // For wings, the sprite comes from the first child's SpriteRenderer and replaces the one
        // set just above.
        if (m_UserPart is WingsController) {
            GetComponent<Image>().sprite =
                m_UserPart.gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite;
        }

        ChangeImagesColor(m_BackgroundDefaultColor, m_DefaultColor);
    }

    public void SetEmpty() {
        // With no background assigned, the item icon is not made transparent either.
        if (m_BackgroundImage == null) {
            return;
        }
        ChangeImagesColor(m_BackgroundEmptyColor, m_EmptyColor);
    }

    void ChangeImagesColor(Color32 backgroundColor, Color32 itemColor) {
        if (m_BackgroundImage != null) {
            m_BackgroundImage.GetComponent<Image>().color = backgroundColor;
        }
        this.GetComponent<Image>().color = itemColor;
    }


}
