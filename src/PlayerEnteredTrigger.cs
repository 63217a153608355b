/*
 * Reports a collision to the GameController whenever a collider tagged Player enters this object's
 * trigger.
 */
using UnityEngine;

public class PlayerEnteredTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            GameController gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
            gameController.PlayerCollided();
        }
    }
}
