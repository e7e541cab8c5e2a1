/*
 * Supplies confetti pieces from a first-in, first-out pool and creates clones of sample when the
 * pool is empty. It scatters 21 pieces on Start and, while enabled, keeps spawning one piece every
 * 0.2 s above the area.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PartyParticlePoolManager : MonoBehaviour
{
	public bool isCashBox;

	public ShopPanel shopPanel;

	public RectTransform myTrf;

	public PartyParticle sample;

	public List<PartyParticle> poolList;

	public Color[] RandomColors;

	private WaitForSeconds ws = new WaitForSeconds(0.2f);

	public PartyParticle PopObject()
	{
		PartyParticle result;
		if (poolList.Count == 0)
		{
			result = Object.Instantiate(sample, myTrf);
		}
		else
		{
			result = poolList[0];
			poolList.RemoveAt(0);
		}
		return result;
	}

	public void PushObject(PartyParticle pushedObject)
	{
		pushedObject.myTrf.SetParent(myTrf);
		poolList.Add(pushedObject);
	}

	private void OnEnable()
	{
		StartCoroutine(MakeFalling());
	}

	private void Start()
	{
		for (int count = 21, i = 0; i < count; i++)
		{
			PopObject().DirSet(RandomColors[Random.Range(0, RandomColors.Length)], new Vector3(Random.Range(-myTrf.sizeDelta.x / 2f, myTrf.sizeDelta.x), Random.Range(-myTrf.sizeDelta.y / 2f, myTrf.sizeDelta.y / 2f), 0f));
		}
	}

	private IEnumerator MakeFalling()
	{
		// For a cash box, spawning waits until the shop panel is active, and this is checked again
		// before each piece.
		WaitBoolTrue shopPanelActive = new WaitBoolTrue(() => shopPanel.isActive);
		while (true)
		{
			if (isCashBox)
			{
				yield return shopPanelActive;
			}
			// The spawn height is half the area height plus 50, for example 550 for a height of
			// 1000, which mirrors PartyParticle's removal line below.
			PopObject().DirSet(RandomColors[Random.Range(0, RandomColors.Length)], new Vector3(Random.Range(-myTrf.sizeDelta.x / 2f, myTrf.sizeDelta.x), myTrf.sizeDelta.y / 2f + 50f, 0f));
			yield return ws;
		}
	}
}
