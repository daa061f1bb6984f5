using UnityEngine;

public class pressKey : MonoBehaviour
{
    public GameObject objectToActivate;

    void Update()
    {
        // Check if the player pressed the space key
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Activate the object
            objectToActivate.SetActive(true);
        }
    }
}
