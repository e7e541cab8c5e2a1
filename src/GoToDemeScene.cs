/*
 * Loads the scene named DemoScene as soon as this component starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoToDemeScene : MonoBehaviour
{
	private void Start()
	{
		SceneManager.LoadScene("DemoScene");
	}
}
