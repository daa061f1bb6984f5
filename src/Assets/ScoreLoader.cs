using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Ending screen that shows the cat count stored under "CatSaved" in PlayerPrefs and quits the
/// application while Q is held.
/// </summary>
public class ScoreLoader : MonoBehaviour
{
    public TMP_Text catText;
    private int catsSaved;
    public AudioSource audioSource1;

    void Start()
    {
        // Retrieve the value from PlayerPrefs
        catsSaved = PlayerPrefs.GetInt("CatSaved");
        audioSource1.Play();

    }

    void Update()
    {
        catText.text = "Cats Saved:" + catsSaved.ToString() + "\n Well Done!";
        if (Input.GetKey(KeyCode.Q))
        {
            Application.Quit();
        }
    }
}
