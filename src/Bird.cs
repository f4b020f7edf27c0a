using UnityEngine;
using UnityEngine.UI;

public class Bird 
	: MonoBehaviour
{
    public float upForce;			//Upward force of the "flap".

    private bool isDead = false;	//Has the bird died?
    private Animator anim;			//Reference to the Animator component.
    private Rigidbody2D rb2d;		//Holds a reference to the Rigidbody2D component of the bird.

	private void Start()
	{
        anim = GetComponent<Animator>();
        rb2d = GetComponent<Rigidbody2D>();
	}
	
	/// <summary>
	/// The velocity is zeroed before the force so every flap gives the same lift, however fast the
	/// bird was falling.
	/// </summary>
	private void Update()
	{
        //Don't allow control if the bird has died.
        if (!isDead &&Input.GetMouseButtonDown(0))
        {
            //...trigger the 'Flap' animation...
            anim.SetTrigger("Flap");

            //...zero out the birds current y velocity before...
            rb2d.velocity = Vector2.zero;

            //..giving the bird some upward force.
            rb2d.AddForce(new Vector2(0, upForce));
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // Only an object with exactly this name kills the bird; other collisions do nothing.
        if (other.gameObject.name == "ColisaoForaDaTela")
        {
            dispararMorte();
        }
    }

    /// <summary>
    /// Setting isDead makes Update ignore further clicks before game over is reported.
    /// </summary>
    void dispararMorte()
    {
        // Zero out the bird's velocity
        rb2d.velocity = Vector2.zero;
        // If the bird collides with something set it to dead...
        isDead = true;
        //...tell the Animator about it...
        anim.SetTrigger("Die");
        SceneManager.Instance.IsGameOver();


    }
}
