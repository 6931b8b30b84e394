/*
 * When a Player-tagged object enters this trigger, opens the win menu and destroys the cake.
 */
using UnityEngine;

public class CakePickup : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            YouWinMenu.OpenMenu();
            Destroy(gameObject);
        }
    }
}
