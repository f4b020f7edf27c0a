/*
 * After startFading, each frame sets the material alpha to 1 - counter/300 and destroys the object
 * on frame 300; frame 150 gives alpha 0.5. Counting is per frame, not per second.
 */
using UnityEngine;

public class Fadeable : MonoBehaviour
{
	private bool fading;
	private int counter = 0;
	private int limitCounter = 300;
	
	// Use this for initialization
	void Start ()
	{
		
	}

	public void startFading()
	{
		fading = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!fading)
		{
			return;
		}

		counter++;
		if (counter >= limitCounter)
		{
			Destroy(gameObject);
			return;
		}
		
		Material material = gameObject.GetComponent<Renderer>().material;
		if(material != null && material.HasProperty("_Color"))
		{
			try
			{
				Color color = material.color;
				color.a = 1f - counter / (float)limitCounter;
				material.color = color;
			}
			catch { }
		}
	}
}
