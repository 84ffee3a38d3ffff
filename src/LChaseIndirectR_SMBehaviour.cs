using UnityEngine;

 /// <summary>
 /// Sets an  random Animation-Index i between 0 and 2  for an indirect chase movement to the right (0 &lt;= i &lt; 2)
 /// </summary>
public class LChaseIndirectR_SMBehaviour : StateMachineBehaviour
{
    public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        // Upper bound is exclusive, so Index is 0 or 1.
        animator.SetInteger("Index", Random.Range(0, 2));
    }
}
