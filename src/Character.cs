/*
 * Player controller that eases its velocity toward directional input and moves through
 * Controller2D each frame, counts hits from hazards, and casts Fire or Water bullets with a
 * cooldown. It registers itself in SceneManager.Instance.Players and shares that object's Pause
 * flag: PowerOff sets the flag and turns the sprite white, and SwitchPower clears it after
 * flipping the element.
 */
using UnityEngine;

[RequireComponent(typeof(Controller2D))]
public class Character : MonoBehaviour
{

	[Header("Jump Attributs")] 
	public float maxJumpHeight = 4;
	public float minJumpHeight = 1;
	public float timeToJumpApex = .4f;
	public float timeToFallApex = .4f;
	float accelerationTimeAirborne = .2f;
	float accelerationTimeGrounded = .1f;

	public float moveSpeed = 6;
	
	public Transform Target;
	public int currentHealth = 3;

	float gravity;
	float gravityFall;
	float maxJumpVelocity;
	float minJumpVelocity;
	Vector3 velocity;
	float velocityXSmoothing;
	float velocityYSmoothing;
	
	Controller2D controller;
	public Animator animator;

	Vector2 directionalInput;
	float LastTimePowerCasted;
	[HideInInspector]
	public Elements Power;
	bool damaged = false;

	// Use this for initialization
	void Start ()
	{
		SceneManager.Instance.Players.Add(this);
		controller = GetComponent<Controller2D> ();
		animator = GetComponent<Animator>();
		
		// With the defaults 4 and 0.4, gravity is -8/0.16 = -50, the top jump speed is 50 * 0.4 =
		// 20, and the minimum jump speed is sqrt(2 * 50 * 1) = 10.
		gravity = -(2 * maxJumpHeight) / Mathf.Pow (timeToJumpApex, 2);
		maxJumpVelocity = Mathf.Abs (gravity) * timeToJumpApex;
		minJumpVelocity = Mathf.Sqrt (2 * Mathf.Abs (gravity) * minJumpHeight);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (SceneManager.Instance.Pause)
		{
			return;
		}
		if (controller == null)
		{
			controller = GetComponent<Controller2D>();
		}
		CalculateVelocity ();
		controller.Move (velocity * Time.deltaTime, directionalInput);
		
		// Hits only set damaged, so the flash is shown here once per frame however many hits
		// arrived.
		if (damaged)
		{
			HUDManager.Instance.DamageFlash(this);
			damaged = false;
		}

		// Game over comes when health drops below zero, so starting from 3 the fourth hit ends the
		// game.
		if (currentHealth < 0 && !SceneManager.Instance.gameOver)
		{
			SceneManager.Instance.gameOver = true;
		}

		if (LastTimePowerCasted > 0)
		{
			LastTimePowerCasted -= Time.deltaTime;
		}
	}

	public void SwitchPower()
	{
		if (Power == Elements.Fire)
		{
			Power = Elements.Water;
			GetComponent<SpriteRenderer>().color = Color.blue;
		}
		
		else if (Power == Elements.Water)
		{
			Power = Elements.Fire;
			GetComponent<SpriteRenderer>().color = Color.red;
		}

		HUDManager.Instance.SetPlayerPower(this);
		SceneManager.Instance.Pause = false;
	}

	public void PowerOff()
	{
		GetComponent<SpriteRenderer>().color = Color.white;
		SceneManager.Instance.Pause = true;
	}

	public void CastPower()
	{
		Debug.Log("Teste");
		// LastTimePowerCasted is a countdown: each cast sets it to PowerDelayToNext and Update
		// lowers it, so casting works again once it reaches zero.
		if (LastTimePowerCasted <= 0)
		{
			GameObject bullet;
			//Instancio a bala.
			if (Power == Elements.Fire)
			{
				bullet = Instantiate(SceneManager.Instance.FirePowerPrefab, SceneManager.Instance.PowerHolder);
				SoundManager.Instance.PlaySound(SoundType.FirePower);
			}
			
			else
			{
				bullet = Instantiate(SceneManager.Instance.IcePowerPrefab, SceneManager.Instance.PowerHolder);
				SoundManager.Instance.PlaySound(SoundType.IcePower);
			}
			
			//Coloco na posicao do jogador.
			bullet.transform.position = Target.position;
			// The bullet carries the caster's element, which BreakableWall compares with its own.
			bullet.GetComponent<BulletCB>().setElementType(Power);
			LastTimePowerCasted = SceneManager.Instance.PowerDelayToNext;
			Debug.Log("Teste2");
		}
	}
	

	public void SetDirectionalInput (Vector2 input) {
		directionalInput = input;
	}

	public void OnJumpInputDown() {
		if (controller.collisions.below) {
			velocity.y = maxJumpVelocity;
		}
	}

	/// <summary>
	/// Releasing jump early caps the rise at minJumpVelocity, which gives short hops.
	/// </summary>
	public void OnJumpInputUp() {
		if (velocity.y > minJumpVelocity) {
			velocity.y = minJumpVelocity;
		}
	}

	void CalculateVelocity() {
		float targetVelocityX = directionalInput.x * moveSpeed;
		float targetVelocityY = directionalInput.y * moveSpeed;
		// Both axes ease toward input times moveSpeed over accelerationTimeGrounded seconds.
		velocity.x = Mathf.SmoothDamp (velocity.x, targetVelocityX, ref velocityXSmoothing, accelerationTimeGrounded);
		velocity.y = Mathf.SmoothDamp (velocity.y, targetVelocityY, ref velocityYSmoothing, accelerationTimeGrounded);
	}

	private void OnTriggerEnter2D(Collider2D coll)
	{
		if (SceneManager.Instance.Pause)
		{
			return;
		}

		// Triggers whose names start with "EstaCollider" only start a stalactite falling; any
		// other trigger counts as a hit.
		if (coll.gameObject.name.IndexOf("EstaCollider") == 0)
		{
			//Player colidiu com o collider que dispara a collisao da OnCollisionEnter2D na estalactite
			return;
		}
		TakeDamage();
	}

	private void OnCollisionEnter2D(Collision2D coll)
	{
		if (SceneManager.Instance.Pause)
		{
			return;
		}
		if (coll.gameObject.name.IndexOf("Estalactite") == 0)
		{
			TakeDamage();
		}
	}

	public void TakeDamage()
	{
		damaged = true;
		currentHealth--;
	}
}
