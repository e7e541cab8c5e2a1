/*
 * Each time the panel is enabled, it waits a random 0 to 0.5 s, then starts every star with a
 * delay argument of i times 0.3, for example 0.9 for the fourth star.
 */
using System.Collections;
using UnityEngine;

public class ParticlesInPanel : MonoBehaviour
{
	public RectTransform myTrf;

	public TwinkleStar2[] twinkleStars;

	private void OnEnable()
	{
		StartCoroutine(StartTwinkling());
	}

	private IEnumerator StartTwinkling()
	{
		yield return new WaitForSeconds(Random.Range(0f, 0.5f));
		for (int i = 0; i < twinkleStars.Length; i++)
		{
			twinkleStars[i].twinkleStart(i * 0.3f);
		}
	}
}
