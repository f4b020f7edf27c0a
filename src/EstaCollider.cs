/*
 * Trigger that sets off its parent stalactite. The first object whose name starts with "Bird", or
 * a startFalling call, tells the parent EstalactiteCB to fall, and the falling flag makes this
 * happen once.
 */
using UnityEngine;

public class EstaCollider : MonoBehaviour
{
    private bool falling = false;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void startFalling()
    {
        if(falling)
        {
            return;
        }
        falling = true;
        transform.parent.gameObject.GetComponent<EstalactiteCB>().startFalling();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log(other.gameObject.name);
        if (falling)
        {
            return;
        }
        if (other.gameObject.name.IndexOf("Bird") == 0)
        {
            falling = true;
            transform.parent.gameObject.GetComponent<EstalactiteCB>().startFalling();
        }
    }
}
