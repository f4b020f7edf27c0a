/*
 * Once startFalling is called, Update moves the stalactite down 3 units per second until the
 * summed drop reaches 3.1 units.
 */
using UnityEngine;

public class EstalactiteCB : MonoBehaviour
{
    private bool falling = false;
    private bool stopped = false;
    private float totalFallDistance = 0;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (falling && !stopped)
        {
            float y = -3 * Time.deltaTime;
            transform.Translate(0, y, 0);
            totalFallDistance += y;
            // The check runs after the move, so the last frame can carry it slightly past 3.1.
            if(totalFallDistance <= -3.1f)
            {
                stopped = true;
            }
        }
    }
    
    public void startFalling()
    {
        if (falling)
        {
            return;
        }
        falling = true;
    }
}
