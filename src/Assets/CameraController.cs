/*
 * Makes the camera follow the player sideways. Start finds the player by tag once and records the
 * camera's starting position. Each frame, the camera then copies only the player's x and keeps its
 * starting y and z.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public string playerTag ="Player"; // Tag assigned to the player GameObject
    private GameObject player;
    private Vector3 initialCameraPosition;

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag(playerTag);
        if (player == null)
        {
            Debug.LogError("Player GameObject not found. Make sure it has the correct tag assigned.");
        }

        // Store the initial camera position
        initialCameraPosition = transform.position;
    }

    private void Update()
    {
        // If no player was found, the camera stays where it started.
        if (player != null)
        {
            transform.position = new Vector3(player.transform.position.x, initialCameraPosition.y, initialCameraPosition.z);
        }
    }
}
