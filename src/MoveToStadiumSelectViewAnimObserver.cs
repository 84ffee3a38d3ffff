using UnityEngine;
using SquashGenerics;
using SquashEvents;

public class MoveToStadiumSelectViewAnimObserver : MonoBehaviour
{
    /// <summary>
    /// Tell the FSM the animation is done
    /// </summary>
    public void MoveToStadiumSelectView_Animation_Done()
    {
        // Called by an animation event at the end of the clip.
        EventRouter.Instance.Raise(new Move_To_StadiumSelect_View_Done());
    }
}
