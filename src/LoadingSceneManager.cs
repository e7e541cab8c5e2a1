/*
 * Loads nextScene in the background and fills a progress bar, activating the scene only once the
 * bar is full.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingSceneManager : MonoBehaviour {
	public string nextScene;
	[SerializeField]
	Image progressBar;

	void Start () {
		StartCoroutine (LoadScene ());
	}

	IEnumerator LoadScene () {
		yield return null;
		AsyncOperation op = SceneManager.LoadSceneAsync (nextScene);
		op.allowSceneActivation = false;

		float timer = 0;
		while (!op.isDone) {
			yield return null;
			timer += Time.deltaTime;

			// Progress holds at 0.9 while activation is off, so the bar then eases toward 1; Lerp
			// clamps timer at 1, which makes the fill exactly 1 and allows activation.
			if (op.progress >= 0.9f) {
				progressBar.fillAmount = Mathf.Lerp (progressBar.fillAmount, 1f, timer);
				if (progressBar.fillAmount == 1.0f) {
					op.allowSceneActivation = true;
				}
			} else {
				progressBar.fillAmount = Mathf.Lerp (progressBar.fillAmount, op.progress, timer);
				if (progressBar.fillAmount >= op.progress) {
					timer = 0f;
				}
			}

		}
	}
}
