/*
 * A pooled wall that bullets break unless their element matches the wall's Power. Breaking it
 * scatters 100 fading bricks and moves the wall 200 units left, and enable() rearms it for reuse.
 * The bullet is destroyed either way.
 */
using UnityEngine;

public class BreakableWall : MonoBehaviour
{
	public Elements Power;

	public GameObject brickPrefab;

	private bool destroyed;
	private BoxCollider2D boxCollider2D;


	// Use this for initialization
	void Start ()
	{
		boxCollider2D = GetComponent<BoxCollider2D> ();
		enable ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void enable()
	{
		destroyed = false;
	}
	
	public void destroy()
	{
		if (destroyed)
		{
			return;
		}
		destroyed = true;
		
		// Bricks are stacked evenly up the collider: brick i sits at i/100 of its height, so brick
		// 50 is halfway up, at a random spot across its width.
		int number = 100;
		GameObject[] brick = new GameObject[number];
		
		for (int i = 0; i < number; i++)
		{
			brick[i] = Instantiate(brickPrefab);
			
			// Position the brick
			brick[i].GetComponent<Transform>().position = new Vector2(transform.position.x + Random.Range(0f, 1f) * boxCollider2D.size.x, transform.position.y + (float) i / number * boxCollider2D.size.y);
			
			// The horizontal push is 150 to 350 and the vertical push -80 to 200, so bricks fly to
			// the right.
			brick[i].GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(0.3f, 0.7f) * 500, Random.Range(-0.2f, 0.5f) * 400));
			brick[i].GetComponent<Fadeable>().startFading();
		}
		
		//Destroy the wall
		gameObject.transform.Translate(-200, 0, 0);
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (destroyed)
		{
			return;
		}

		if (other.gameObject.name.IndexOf("Bird") == 0)
		{
		}

		else if (other.gameObject.name.Contains("BulletHolder"))
		{
			BulletCB _bullet = other.GetComponent<BulletCB>();
			if (_bullet.getElementType() != Power)
			{
				destroy();
				SoundManager.Instance.PlaySound(SoundType.DestroyWall);
			}
			
			else
			{
				SoundManager.Instance.PlaySound(SoundType.MissWall);
			}
			
			_bullet.destroy();
		}
	}
}
