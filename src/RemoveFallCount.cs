using UnityEngine;

public class RemoveFallCount : StateMachineBehaviour
{
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Each exit of this animator state lowers FallCount by one, with no floor at zero.
		int integer = animator.GetInteger("FallCount");
		integer--;
		animator.SetInteger("FallCount", integer);
	}
}
