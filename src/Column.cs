using UnityEngine;
using UnityEngine.UI;

public class Column : MonoBehaviour
{
    /// <summary>
    /// Scores any collider carrying a Bird component, once per entry into the trigger.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        //Check if the thing that collided is called "Bird"
        if(other.GetComponent<Bird>() != null )
        {
            //Adds one to the player's score.
            SceneManager.Instance.AddScored();
        }
    }
}
