using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneScript : MonoBehaviour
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
    /// Loads by scene path, so that scene must be included in the build settings.
    /// </summary>
    void LoadGameScene()
    {
        SceneManager.LoadScene("Scenes/TwoLevels");
    }
}
