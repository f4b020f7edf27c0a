using UnityEngine;

public class BulletCB : MonoBehaviour {

    [HideInInspector]
    public Elements Power;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update ()
	{
		// Moves right at 5 units per second, independent of frame rate.
		transform.Translate((5 * Time.deltaTime), 0, 0);
	}

	public void destroy()
	{
		Destroy(gameObject);
	}

	public Elements getElementType() { return Power; }
	public void setElementType(Elements Power) { this.Power = Power; }
}
