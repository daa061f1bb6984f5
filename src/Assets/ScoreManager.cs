/*
 * Keeps hydrogen and saved-cat counts in static fields, so any script can change them without a
 * reference. The scene instance caps hydrogen at 100 each frame and shows both values in the UI.
 */
using TMPro;
using UnityEngine;

public class ScoreManager  : MonoBehaviour
{
    public UnityEngine.UI.Image UsageAmount;
    public static int HydrogenCount =100;
    public static int SavedCats = 0;
    public TMP_Text catText;

    public AudioSource audioSource1;

    public static void IncreaseHydrogen (int amount)
    {
        HydrogenCount += amount;
    }

    public static void SaveCats()
    {
        SavedCats++;
    }

    private void Start()
    {
        audioSource1.Play();
    }

    void Update()
    {
        if (HydrogenCount > 100)
        {
            HydrogenCount = 100;
        }

        // For example, 75 hydrogen fills the bar to 0.75.
        UsageAmount.fillAmount = ScoreManager.HydrogenCount / 100.0f;

        catText.text = "Cats Saved:" + ScoreManager.SavedCats.ToString();
    }


}
