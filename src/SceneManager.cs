using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's settings and state: players, pause, score and game over.
/// </summary>
public class SceneManager : MonoBehaviour
{
	public static SceneManager instance;

	[Header("Powers")]
	public GameObject FirePowerPrefab;
	public GameObject IcePowerPrefab;
	public Transform PowerHolder;
	public float PowerDelayToNext = 0.5f;
	public PowerTransferCB PowerTransfer;

	// Each Character adds itself in Start.
	[HideInInspector]
	public List<Character> Players = new List<Character>();
	[HideInInspector]
	public bool Pause;
	[HideInInspector]
	public bool gameOver;
	[HideInInspector]
	public int score;

	/// <summary>
	/// Finds the scene's SceneManager on first access and caches it.
	/// </summary>
	public static SceneManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<SceneManager>();
			}

			return instance;
		}
	}

	// Game over is set by the Bird or by a character's health; either way the text shows.
	void Update()
	{
		HUDManager.Instance.gameOvertext.SetActive(gameOver);
	}

	public void AddScored()
	{
		score++;
	}

	public void IsGameOver()
	{
		gameOver = true;
	}

	/// <summary>
	/// Greys and pauses every player, then beams their powers across; finishTransition swaps them.
	/// </summary>
	public void SwitchPowers()
	{
		foreach (Character player in Players)
		{
			player.PowerOff();
		}
		PowerTransfer.startTransfer(Players);
	}

	public void finishTransition()
	{
		foreach (Character player in Players)
		{
			player.SwitchPower();
		}
	}
}
