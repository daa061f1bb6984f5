using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScoreLoader : MonoBehaviour
{
    public TMP_Text catText;
    private int myVariableValue;
    public AudioSource audioSource1;

    void Start()
    {
        // Retrieve the value from PlayerPrefs
        myVariableValue = PlayerPrefs.GetInt("CatSaved");
        audioSource1.Play();

    }

    void Update()
    {
        catText.text = "Cats Saved:" + myVariableValue.ToString() + "\n Well Done!";
        if (Input.GetKey(KeyCode.Q))
        {
            Application.Quit();
        }
    }
}
