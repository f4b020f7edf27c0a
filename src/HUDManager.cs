/*
 * Drives the on-screen HUD. On each frame the scene is not paused, it redraws every player's
 * hearts and the score. Character calls SetPlayerPower to change a power icon and DamageFlash to
 * start a red overlay that fades out in a coroutine. Players are matched to HUD entries by the
 * Char reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HUDManager : MonoBehaviour
{
    public static HUDManager instance;

    public GameObject gameOvertext;
    // Text field onde sera mostrada a pontucao no canvas
    public Text scoreText;

	[Header("Prefabs")] 
	public Sprite fullHeart;
	public Sprite emptyHeart;
	
	public Sprite fireIcon;
	public Sprite iceIcon;

	[Header("PlayerInfo")] 
	public List<PlayerHUDInfo> PlayersHudInfo;

	public AudioClip deathClip;

	public float flashSpeed = 5;
	public Color DamageColorFlash = new Color(1,0,0,0.1f);

	[Serializable]
	public struct PlayerHUDInfo
	{
		public Character Char;
		public Transform LivesHUD;
		public Image DamagedFlash;
		public Image PowerIcon;

		public void SetPowerIcon(Sprite _Icon)
		{
			PowerIcon.sprite = _Icon;
		}
		
		public void SetLiveHUDChildImageSprite(int index, Sprite _sprite)
		{
			LivesHUD.GetChild(index).GetComponent<Image>().sprite = _sprite;
		}
	}

	/// <summary>
	/// Finds the scene's HUDManager on first use and keeps it in instance.
	/// </summary>
	public static HUDManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<HUDManager>();
			}

			return instance;
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}

	public void SetPlayerPower(Character _char)
	{
		foreach (PlayerHUDInfo t in PlayersHudInfo)
		{
			if (_char == t.Char)
			{
				if (_char.Power == Elements.Fire)
				{
					t.SetPowerIcon(fireIcon);
				}

				if (_char.Power == Elements.Water)
				{
					t.SetPowerIcon(iceIcon);
				}
				
				// Stops at the first entry for this character.
				return;
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (SceneManager.Instance.Pause)
		{
			return;
		}
		UpdateHUDHealth();
		UpdateHUDScore();
	}

	public void UpdateHUDHealth()
	{
		foreach (PlayerHUDInfo t in PlayersHudInfo)
		{
			for (int j = 0; j < t.LivesHUD.childCount; j++)
			{
				// Heart j is full while health exceeds j: with health 2 and three hearts, hearts 0
				// and 1 are full and heart 2 is empty.
				if (t.Char.currentHealth <= j)
				{
					t.SetLiveHUDChildImageSprite(j, emptyHeart);
				}
				else
				{
					t.SetLiveHUDChildImageSprite(j, fullHeart);
				}
			}
		}
	}

	public void UpdateHUDScore()
	{
		scoreText.text = "Score: " + SceneManager.Instance.score.ToString();
	}

	public void DamageFlash(Character _char)
	{
		foreach (PlayerHUDInfo t in PlayersHudInfo)
		{
			if (_char == t.Char)
			{
				t.DamagedFlash.gameObject.SetActive(true);
				t.DamagedFlash.color = DamageColorFlash;
				StartCoroutine("EndDamageFlash", t);
			}
		}
	}

	IEnumerator EndDamageFlash(PlayerHUDInfo _playerHudInfo)
	{
		float ElapsedTime = 0;
		while (_playerHudInfo.DamagedFlash.color != Color.clear)
		{
			ElapsedTime += Time.deltaTime;
			// Color.Lerp clamps its factor, so the overlay reaches Color.clear after flashSpeed
			// seconds, which ends the loop; with 5, it is halfway after 2.5 seconds.
			_playerHudInfo.DamagedFlash.color = Color.Lerp(DamageColorFlash, Color.clear, ElapsedTime / flashSpeed);
			
			yield return null;
		}
	}
}
