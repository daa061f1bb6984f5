/*
 * When an object tagged "Player" enters its trigger, this pickup plays a sound, hides itself, adds
 * 20 hydrogen through ScoreManager and destroys itself two seconds later.
 */
using UnityEngine;

public class HydrogenBottle : MonoBehaviour
{
    public AudioSource audioSource1;

    private SpriteRenderer sprite;
    private Collider2D collide;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        sprite = GetComponent<SpriteRenderer>();
        collide = GetComponent<Collider2D>();

        if (collision.CompareTag("Player"))
        {
            audioSource1.Play();
            // Disabling the collider stops further trigger hits, so the 20 is added only once.
            sprite.enabled = false;
            collide.enabled = false;
            CollectHydrogen();
        }
    }

    private void CollectHydrogen()
    {
        ScoreManager.IncreaseHydrogen(20);
        // Invoke the DestroyBottle method after 2 seconds
        Invoke("DestroyBottle", 2.0f);
    }

    private void DestroyBottle()
    {
        Destroy(gameObject);
    }
}
