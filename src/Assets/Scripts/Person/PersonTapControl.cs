/*
 * Replays the Special animator trigger on tap, but only for people flagged special through
 * SetupPerson. Taps on other people do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PersonTapControl : MonoBehaviour
{
    public Animator AnimatorController;
    bool _isSpecial;

    public void SetupPerson(bool isSpecial)
    {
        _isSpecial = isSpecial;
    }

    public void TapPerson()
    {
        if (_isSpecial)
        {
            AnimatorController.SetTrigger("Special");
        }
    }
}
