/*
 * A pooled confetti piece. DirSet gives it a colour, position, scale, spin and fall direction, and
 * Update moves it each frame. It hands itself back to its pool once it drops below the pool's
 * area.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartyParticle : MonoBehaviour
{
	public PartyParticlePoolManager myPoolManager;

	public GameObject myObj;

	public RectTransform myTrf;

	public Image myImg;

	private Vector3 RotDir;

	private Vector2 FallDir;

	private float RotSpeed = 90f;

	private float FallSpeed = 90f;

	private float moreSpeed;

	public void DirSet(Color targetColor, Vector3 targetPosition)
	{
		myTrf.anchoredPosition = targetPosition;
		myImg.color = targetColor;
		myTrf.localScale = Vector3.one * Random.Range(1f, 1.5f);
		moreSpeed = Random.Range(1f, 4f);
		RotDir = Random.insideUnitSphere.normalized;
		// Drift is always down and to the left, and with moreSpeed between 1 and 4 the piece
		// travels 90 to 360 units per second.
		FallDir = new Vector2(Random.Range(-0.2f, -1f), -1f).normalized;
		myTrf.localEulerAngles = RotDir * 360f;
		myObj.SetActive(true);
	}

	private void Update()
	{
		// In a cash box pool, pieces freeze while the shop panel is inactive.
		if (!myPoolManager.isCashBox || myPoolManager.shopPanel.isActive)
		{
			myTrf.Rotate(RotDir * RotSpeed * moreSpeed * Time.deltaTime);
			myTrf.anchoredPosition += FallDir * FallSpeed * moreSpeed * Time.deltaTime;
			// With an area height of 1000, a piece is removed below -550.
			if (myTrf.anchoredPosition.y < -(myPoolManager.myTrf.sizeDelta.y / 2f + 50f))
			{
				DisableObject();
			}
		}
	}

	public void DisableObject()
	{
		myPoolManager.PushObject(this);
		myObj.SetActive(false);
	}
}
