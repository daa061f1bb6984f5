/*
 * On a "Player" trigger hit, plays its own AudioSource, hides itself, adds one saved cat and
 * destroys itself two seconds later.
 */
using UnityEngine;

public class SaveCat : MonoBehaviour
{
    public AudioSource audioSource1;

    private SpriteRenderer sprite;
    private Collider2D collide;

    private void Awake()
    {
        audioSource1 = GetComponent<AudioSource>();
        sprite = GetComponent<SpriteRenderer>();
        collide = GetComponent<Collider2D>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            audioSource1.Play();
            // The cat stays alive but hidden and without a collider for two seconds, so its own
            // audio can finish and it counts only once.
            sprite.enabled = false;
            collide.enabled = false;
            Save_Cat();
        }
    }

    private void Save_Cat()
    {
        ScoreManager.SaveCats();
        Invoke("DestroyCat", 2.0f);
    }

    private void DestroyCat()
    {
        Destroy(gameObject);
    }
}
