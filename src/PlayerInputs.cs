/*
 * Reads one player's controls each frame and drives a Character with them. Start picks the input
 * prefix and starting element from Player. Update forwards the stick direction, tilts the child
 * sprite during vertical movement, and relays the power buttons. Update relies on Start having set
 * the prefix, character and sprite.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Character))]
public class PlayerInputs : MonoBehaviour
{

    public enum PlayerLinked
    {
        Player1,
        Player2
    }

    public PlayerLinked Player = PlayerLinked.Player1;

    private Character PlayerChar;

    private string Prefix;

    private Transform PlayerTransform;

    public float rotationSpeed = 3.0f;
    [Range(0.0f, 1.0f)]
    public float rotationLimit = 0.30f;


    // Use this for initialization
    void Start()
    {
        PlayerChar = GetComponent<Character>();

        switch (Player)
        {
            case PlayerLinked.Player1:
                // The prefix is put in front of every axis and button name, so Player1 reads names
                // such as "P1Horizontal" and "P1Shoot".
                Prefix = "P1";
                PlayerChar.Power = Elements.Fire;
                break;

            case PlayerLinked.Player2:
                Prefix = "P2";
                PlayerChar.Power = Elements.Water;
                break;
        }

        // Finds a direct child named "Sprite". Update uses it every frame, so that child must
        // exist.
        PlayerTransform = transform.Find("Sprite");
    }

    // Update is called once per frame
    void Update()
    {
        if (SceneManager.Instance.Pause) { return; }

        Vector2 dirInput = new Vector2(Input.GetAxisRaw(Prefix + "Horizontal"), Input.GetAxisRaw(Prefix + "Vertical"));

        PlayerChar.SetDirectionalInput(dirInput);

        if (dirInput.y > 0)
        {
            // Compares the quaternion's z component, not degrees. A limit of 0.30 is about
            // sin(17.5°), so the tilt stops near 35°, and each frame turns it by rotationSpeed
            // degrees.
            if (PlayerTransform.localRotation.z < rotationLimit)
            {
                PlayerTransform.Rotate(0f, 0f, rotationSpeed);
            }
        }
        if (dirInput.y < 0)
        {
            if (PlayerTransform.localRotation.z > -rotationLimit)
            {
                PlayerTransform.Rotate(0f, 0f, rotationSpeed * -1f);
            }
        }
        if (dirInput.y == 0)
        {
            if (PlayerTransform.rotation.z > 0f)
            {
                PlayerTransform.Rotate(0f, 0f, rotationSpeed * -1);
            }
            if (PlayerTransform.rotation.z < 0f)
            {
                PlayerTransform.Rotate(0f, 0f, rotationSpeed);
            }
        }


        if (Input.GetButtonDown(Prefix + "SwitchPower"))
        {
            SceneManager.Instance.SwitchPowers();
        }
        if (Input.GetButtonDown(Prefix + "Shoot"))
        {
            PlayerChar.CastPower();
        }
    }
}
