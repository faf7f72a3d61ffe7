using UnityEngine;

public class PlayerShadow : MonoBehaviour
{
	private void Update()
	{
		// Casts straight down from the player onto the Ground layer.
		RaycastHit2D val = Physics2D.Raycast((Vector2)((Component)PlayerController.Instance).transform.position, Vector2.down, float.PositiveInfinity, LayerMask.GetMask(new string[1] { "Ground" }));
		if (val.collider != (Object)null)
		{
			((Component)this).transform.position = Vector2.MoveTowards((Vector2)((Component)this).transform.position, val.point, ((Vector2)((Component)this).transform.position - val.point).magnitude * 50f * Time.deltaTime);
			((Component)this).transform.localPosition = new Vector3(0f, ((Component)this).transform.localPosition.y, 0f);
		}
	}
}
