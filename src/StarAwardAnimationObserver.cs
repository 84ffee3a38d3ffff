/*
 * Turns three parameterless method calls into Star1Done, Star2Done and Star3Done events, each a
 * new object raised through EventRouter.Instance.
 */
using UnityEngine;
using SquashEvents;
using SquashGenerics;


public class StarAwardAnimationObserver : MonoBehaviour
{

    public void Star1Done()
    {
        EventRouter.Instance.Raise<Star1Done>(new Star1Done());
    }

    public void Star2Done()
    {
        EventRouter.Instance.Raise<Star2Done>(new Star2Done());
    }

    public void Star3Done()
    {
        EventRouter.Instance.Raise<Star3Done>(new Star3Done());
    }
}
