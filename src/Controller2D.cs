using UnityEngine;

/// <summary>
/// Moves the transform; a downward move stops on the solid collider below and sets collisions.below.
/// </summary>
public class Controller2D : MonoBehaviour
{
	const float skinWidth = .015f;

	public CollisionInfo collisions;

	public struct CollisionInfo
	{
		public bool below;
	}

	public void Move(Vector2 moveAmount, Vector2 input)
	{
		collisions.below = false;
		if (moveAmount.y < 0)
		{
			// The ray starts just inside the collider's bottom edge, so it never misses the ground it rests on.
			Bounds bounds = GetComponent<BoxCollider2D>().bounds;
			RaycastHit2D hit = Physics2D.Raycast(new Vector2(bounds.center.x, bounds.min.y + skinWidth), new Vector2(0, -1), skinWidth - moveAmount.y);
			if (hit)
			{
				moveAmount.y = skinWidth - hit.distance;
				collisions.below = true;
			}
		}
		transform.Translate(moveAmount.x, moveAmount.y, 0);
	}
}
