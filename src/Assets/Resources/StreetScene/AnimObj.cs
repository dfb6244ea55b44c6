/*
 * Pairs an Animator with two flags, doesHold and isSpecial, all set once by the constructor.
 */
using UnityEngine;

public class AnimObj
{
    public Animator animator;

    public bool doesHold;

    public bool isSpecial;

    public AnimObj(Animator anim, bool dohold, bool special)
    {

        animator = anim;
        doesHold = dohold;
        isSpecial = special;


    }
}
