/*
 * Keeps the shadow on the ground under the player by casting a ray straight down onto the Ground
 * layer and easing toward the hit point. The step size is the distance times 50 times deltaTime.
 * At 60 fps that covers about 83% of the gap per frame, and at 20 fps or slower it snaps.
 * Afterwards the local x and z are reset to 0, so only the height follows the ground.
 */
using UnityEngine;

public class PlayerShadow : MonoBehaviour
{
	private void Update()
	{
		RaycastHit2D hit = Physics2D.Raycast(PlayerController.Instance.transform.position, Vector2.down, float.PositiveInfinity, LayerMask.GetMask("Ground"));
		if (hit.collider != null)
		{
			transform.position = Vector2.MoveTowards(transform.position, hit.point, ((Vector2)transform.position - hit.point).magnitude * 50f * Time.deltaTime);
			transform.localPosition = new Vector3(0f, transform.localPosition.y, 0f);
		}
	}
}
