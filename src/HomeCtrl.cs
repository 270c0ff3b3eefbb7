/*
 * Play starts Classic mode if the tutorial was already shown, otherwise opens the tutorial.
 */
using UnityEngine;

public class HomeCtrl : MonoBehaviour
{
    public void OnTouchBtn_Play()
    {
        if (ClassicTutorCtrl.TutorWasShowed())
        {
            GameCtrl.Instance.Play("Classic");
        }
        else
        {
            GameCtrl.Instance.ToTutor();
        }
    }
}
