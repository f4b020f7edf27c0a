/*
 * Plays a two-way power transfer between two characters. startTransfer spawns one effect per
 * character, picked by its element, parents it to that character and aims it at the other. While
 * transfering is set, Update re-aims both effects every frame. Once either particle system is
 * missing or stopped, StopTransfer destroys the effects, tells the scene manager the transition is
 * over and clears the state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerTransferCB : MonoBehaviour
{

    public TransferAbilityRay fireSprite, iceSprite;
    private Ball[] balls;
    private struct Ball
    {
        public TransferAbilityRay go;
        public Animation[] animations;
    }
    private struct Animation
    {
        public int current;
        public int duration;
        public int type;
        public Vector3 start, end;
    }
    private List<Character> characters;
    private bool transfering;
    public int animationDuration = 30;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!transfering) { return; }
        if (balls[0].go.ps != null && balls[0].go.ps.isPlaying && balls[1].go.ps != null && balls[1].go.ps.isPlaying)
        {
            rotate(balls[0].go.transform, characters[1].transform);
            rotate(balls[1].go.transform, characters[0].transform);
        }
        else
        {
            StopTransfer();
        }
    }

    /// <summary>
    /// Eases this component's own transform between two rotations, so it must run through
    /// StartCoroutine. Each frame i grows by the frame time divided by rotateTime, so 0.5 s at 60
    /// fps takes about 30 frames.
    /// </summary>
    public IEnumerator RotateObject(Quaternion startRot, Quaternion endRot, float rotateTime)
    {
        double i = 0.0;
        double rate = 1.0 / rotateTime;
        // Run as a coroutine: each step waits a frame, so the rotation eases over rotateTime seconds.
        while (i < 1.0)
        {
            i += Time.deltaTime * rate;
            transform.rotation = Quaternion.Lerp(startRot, endRot, Mathf.SmoothStep(0f, 1f, (float)i));
            yield return null;
        }
    }

    public void StopTransfer()
    {
        for (int i = 0; i < balls.Length; i++)
        {
            if (balls[i].go.ps != null)
            {
                balls[i].go.ps.Stop();
            }
            Destroy(balls[i].go.gameObject);
        }
        SceneManager.Instance.finishTransition();
        transfering = false;
        balls = null;
    }

    public void startTransfer(List<Character> characters)
    {
        SoundManager.Instance.PlaySound(SoundType.TransferPowerAudio);
        transfering = true;
        this.characters = characters;
        balls = new Ball[2];
        // Only the first two characters are used, so the list needs at least two, and each ball
        // index matches its character's index.
        for (int i = 0; i < 2; i++)
        {
            TransferAbilityRay toInstantiate = null;
            //Fire
            if (characters[i].Power == Elements.Fire)
            {
                // Fire gets the fire effect, and any other element gets the ice one.
                toInstantiate = Instantiate(fireSprite, characters[i].transform);
            }
            else
            {
                toInstantiate = Instantiate(iceSprite, characters[i].transform);
            }
            toInstantiate.transform.position = characters[i].transform.position;
            balls[i].go = toInstantiate;
        }
        rotate(balls[0].go.transform, characters[1].transform);
        rotate(balls[1].go.transform, characters[0].transform);
        balls[0].go.ps.Play();
        balls[1].go.ps.Play();
    }

    private void rotate(Transform transform, Transform Target)
    {
        Vector3 relative = Target.position - transform.position;
        relative.Normalize();
        // Subtracting 90 makes the object's local up axis face the target. A target straight to
        // the right gives an atan2 of 0, so the object ends at -90 degrees around z.
        float rotation_z = Mathf.Atan2(relative.y, relative.x) * Mathf.Rad2Deg;

        transform.rotation = Quaternion.Euler(0f, 0f, rotation_z - 90);
    }
}
