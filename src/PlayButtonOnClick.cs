using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayButtonOnClick : MonoBehaviour
{
    public Animator m_animator;
    public GameObject _object;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Toggles _object. CredentialsOnClick does the same, and OnExit matches ExitOnClick.
    /// </summary>
    public void CredentialOnClick()
    {
        _object.SetActive(!_object.activeSelf);
    }

    public void OnExit()
    {
        // Application.Quit has no effect inside the editor.
        Application.Quit();
    }

    public void PlayOnClick()
    {
        // This only starts the fade; no scene is loaded here.
        m_animator.SetBool("FadeIn", true);
    }

    public void ExitOnClick()
    {
        Application.Quit();
    }

    public void CredentialsOnClick()
    {
        _object.SetActive(!_object.activeSelf);
    }

}
