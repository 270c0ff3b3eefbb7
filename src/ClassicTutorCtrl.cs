/*
 * Records the tutorial as seen in PlayerPrefs when it opens and starts the Classic game on the OK
 * button or Escape.
 */
using UnityEngine;

public class ClassicTutorCtrl : MonoBehaviour {
    const string KeyTutorShowed = "ClassicTutorCtrl_KeyTutorShowed";

    void Start()
    {
        PlayerPrefs.SetInt(KeyTutorShowed, 1);
    }

	void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            CloseTutor();
        }
    }

    public void OnTouchBtn_MenuTutorOk()
    {
        CloseTutor();
    }

    void CloseTutor()
    {
        GameCtrl.Instance.Play("Classic");
    }

    public static bool TutorWasShowed()
    {
        // Reads the flag Start writes; it defaults to 0, so this is false until the tutorial has
        // opened once.
        return PlayerPrefs.GetInt(KeyTutorShowed, 0) == 1;
    }
}
