using UnityEngine;

public class Exit_Game : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        // GetKey fires every frame while Q is held; Quit is ignored in the editor.
        if (Input.GetKey(KeyCode.Q))
        {
            Application.Quit();
        }
    }
}
