/*
 * When the animator leaves the state this behaviour is attached to, it lowers the animator's
 * "FallCount" integer by one.
 */
using UnityEngine;

public class RemoveFallCount : StateMachineBehaviour
{
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		int fallCount = animator.GetInteger("FallCount");
		fallCount--;
		animator.SetInteger("FallCount", fallCount);
	}
}
