using UnityEngine;
using UnityEngine.UI;

public class GameOverCtrl : MonoBehaviour {

	public Text scoreText;
	public Text bestScoreText;

	void Start() {
		int score = GameCtrl.Instance.CurrentScoreValue;
		// The best score is kept for Classic rounds only.
		if (GameCtrl.Instance.CurrentPlayScene == GameCtrl.ClassicSceneName) {
			Setting.UpdateBestScore(score);
		}
		FirebaseUtil.Log_Score(score);

		scoreText.text = score.ToString();
		bestScoreText.text = Setting.GetBestScore().ToString();
	}

	public void OnTouchBtn_Retry() {
		GameCtrl.Instance.Play(GameCtrl.Instance.CurrentPlayScene);
	}

	public void OnTouchBtn_Home() {
		GameCtrl.Instance.ToHome();
	}
}
