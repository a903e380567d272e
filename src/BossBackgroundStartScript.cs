/*
 * Plays a three-stage boss intro driven by boolean stage flags. Update runs only the first stage
 * whose flag is set and then returns. The first stage fills the boss name, then the player name,
 * then the VS line, shows the VS text and swaps in a new boss sprite. The second stage waits one
 * second and hides the VS elements and the black screen. The third stage keeps shaking the boss
 * name and lowers the health bar on each W press.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossBackgroundStartScript : MonoBehaviour
{
    public GameObject m_VSLine;
    public GameObject m_VSText;

    public GameObject m_BossName;
    public GameObject m_PlayerName;

    public GameObject m_BlackScreen;
    public GameObject m_Healthbar;
    public GameObject m_Key;

    /// <summary>
    /// Exactly one stage flag is true at a time, because each ChangeTo method clears the current
    /// flag as it sets the next one.
    /// </summary>
    private bool m_FirstStage = true;
    private float m_BossFill;
    private float m_PlayerFill;
    private float m_LineFill;

    private bool m_SecondStage;
    private float m_SecondStageIdle = 1;

    private bool m_ThirdStage;
    private float m_MaxOffset = 10;
    private float m_XOffset;
    private float m_YOffset;
    private float m_MaxHealth = 100;
    private float m_Health = 100;
    private float m_Damage = 1;

    private Vector3 m_DefaultPos;

    // Start is called before the first frame update
    void Start()
    {
        m_VSText.SetActive(false);
        m_DefaultPos = m_BossName.GetComponent<RectTransform>().localPosition;

        // Health starts full, so the first W press gives 99 / 100 = 0.99 fill.
        m_Health = m_MaxHealth;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_FirstStage)
        {
            UpdateFirstStage();
            return;
        }

        if (m_SecondStage)
        {
            UpdateSecondStage();
            return;
        }

        if (m_ThirdStage)
        {
            UpdateThirdStage();
            return;
        }
    }

    /// <summary>
    /// The counters are chained in time. The boss fill starts at once, the player fill starts after
    /// 1.5 s, and the line grows 1.5 times faster from about 3 s. The VS text appears at about 4 s,
    /// and stage two begins at about 4.33 s, when the line counter passes 2.
    /// </summary>
    void UpdateFirstStage()
    {
        m_BossFill += Time.deltaTime;
        if (m_BossFill > 1.5f)
        {
            m_PlayerFill += Time.deltaTime;
        }
        if (m_PlayerFill > 1.5f)
        {
            m_LineFill += Time.deltaTime * 1.5f;
        }
        if (m_LineFill > 1.5f)
        {
            m_VSText.SetActive(true);
        }
        // The stage flag changes here, but the fill assignments below still run in this same
        // frame.
        if (m_LineFill > 2f)
        {
            m_BossName.GetComponent<Image>().sprite = Resources.Load<Sprite>("rival2_red");
            ChangeToStageTwo();
        }

        // Image clamps fillAmount to the 0–1 range, so the counters that go on past 1 keep their
        // images fully drawn.
        m_BossName.GetComponent<Image>().fillAmount = m_BossFill;
        m_PlayerName.GetComponent<Image>().fillAmount = m_PlayerFill;
        m_VSLine.GetComponent<Image>().fillAmount = m_LineFill;
    }

    void ChangeToStageTwo()
    {
        m_FirstStage = false;
        m_SecondStage = true;
    }

    void UpdateSecondStage()
    {
        // The one-second countdown starts from m_SecondStageIdle = 1 and runs only once, since
        // stage three never returns here.
        m_SecondStageIdle -= Time.deltaTime;
        if (m_SecondStageIdle < 0)
        {
            m_VSText.SetActive(false);
            m_VSLine.SetActive(false);
            m_BlackScreen.GetComponent<Image>().enabled = false;
            ChangeToStageThree();
        }
    }

    void ChangeToStageThree()
    {
        m_SecondStage = false;
        m_ThirdStage = true;
    }

    void UpdateThirdStage()
    {
        // The offset builds up from random steps of up to 3 per axis and is clamped to ±10 about
        // m_DefaultPos.
        Vector3 offset = GetRandomOffset();
        m_BossName.GetComponent<RectTransform>().localPosition = m_DefaultPos + offset;

        if (Input.GetKeyDown(KeyCode.W))
        {
            m_Health -= m_Damage;
            m_Healthbar.GetComponent<Image>().fillAmount = m_Health / m_MaxHealth;
        }
    }

    /// <summary>
    /// The offsets are fields, so each call carries the walk on from where the last frame left it
    /// instead of jumping around the default position.
    /// </summary>
    Vector3 GetRandomOffset()
    {
        float x = Random.Range(-3f, 3f);
        float y = Random.Range(-3f, 3f);
        m_XOffset += x; m_YOffset += y;
        m_XOffset = Mathf.Clamp(m_XOffset, -m_MaxOffset, m_MaxOffset); m_YOffset = Mathf.Clamp(m_YOffset, -m_MaxOffset, m_MaxOffset);
        return new Vector3(m_XOffset, m_YOffset, 0);
    }
}
