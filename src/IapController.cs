/*
 * Handles restored in-app purchases of pets and one hero. Each DoRestore method applies the reward
 * at once when the active scene has build index 2. Otherwise it only sets its matching public
 * flag, so the reward can be applied later. The matching Doo method grants the pet or hero only if
 * it is not already owned. It then marks the related shop button as bought and refreshes it.
 * DoImport fills the store item ids from imported table rows.
 */
using MEC;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class IapController : Singleton<IapController>
{
	public IapManager myIapManager;
	public CSVImporter iapInformations;
	public bool isRestoreBird1On = false;
	public bool isRestoreBird2On = false;
	public bool isRestoreBird3On = false;
	public bool isRestoreRoomBird1On = false;
	public bool isRestoreRoomBird2On = false;
	public bool is5StarOn = false;

	[Sirenix.OdinInspector.Button]
	void DoImport()
	{
		// The array is rebuilt to match the row count, and ids are filled in the dictionary's
		// enumeration order, for example 3 rows give ids at indexes 0, 1 and 2.
		myIapManager.android = new IapManager.IapItem[iapInformations.rowheaderKeyDic.Count];
		int count = 0;
		foreach(var element in iapInformations.rowheaderKeyDic)
		{
			myIapManager.android[count].id = element.Key;
			count += 1;
		}
		// Runs only after every id has been written.
		myIapManager.copyAndroid();
	}

	/// <summary>
	/// Build index 2 means the reward can be applied now. In any other scene only the flag is
	/// raised, and nothing is granted yet.
	/// </summary>
	public void DoRestoreBird1()
	{
		int scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
		if(scene == 2)
		{
			DooRestoreBird1();
		}
		else
		{
			isRestoreBird1On = true;
		}
	}
	/// <summary>
	/// The ownership check keeps a repeated restore from granting pet 1 twice. The button is still
	/// marked bought and refreshed either way.
	/// </summary>
	public void DooRestoreBird1()
	{
		if(!Singleton<DataDictionary>.GetInstance.petInformations[1].GetHave())
		{
			Singleton<DataDictionary>.GetInstance.GetPet(1);
		}
		Singleton<GlobalUIManager>.GetInstance.Bird1Btn.myGoodsInformation.SetIsBuy(true);
		Singleton<GlobalUIManager>.GetInstance.Bird1Btn.CheckActive();
	}


	public void DoRestoreBird2()
	{
		int scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
		if(scene == 2)
		{
			DooRestoreBird2();
		}
		else
		{
			isRestoreBird2On = true;
		}
	}
	/// <summary>
	/// Same order as the first bird, using pet 5 and the second bird button.
	/// </summary>
	public void DooRestoreBird2()
	{
		if(!Singleton<DataDictionary>.GetInstance.petInformations[5].GetHave())
		{
			Singleton<DataDictionary>.GetInstance.GetPet(5);
		}
		Singleton<GlobalUIManager>.GetInstance.Bird2Btn.myGoodsInformation.SetIsBuy(true);
		Singleton<GlobalUIManager>.GetInstance.Bird2Btn.CheckActive();
	}
	public void DoRestoreBird3()
	{
		int scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
		if(scene == 2)
		{
			DooRestoreBird3();
		}
		else
		{
			isRestoreBird3On = true;
		}
	}
	/// <summary>
	/// Same order, using pet 4 and the third bird button.
	/// </summary>
	public void DooRestoreBird3()
	{
		if(!Singleton<DataDictionary>.GetInstance.petInformations[4].GetHave())
		{
			Singleton<DataDictionary>.GetInstance.GetPet(4);
		}
		Singleton<GlobalUIManager>.GetInstance.Bird3Btn.myGoodsInformation.SetIsBuy(true);
		Singleton<GlobalUIManager>.GetInstance.Bird3Btn.CheckActive();
	}
	public void DoRestoreRoomBird1()
	{
		int scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
		if(scene == 2)
		{
			DooRestoreRoomBird1();
		}
		else
		{
			isRestoreRoomBird1On = true;
		}
	}
	/// <summary>
	/// Same order, using pet 6 and the first room bird button.
	/// </summary>
	public void DooRestoreRoomBird1()
	{
		if(!Singleton<DataDictionary>.GetInstance.petInformations[6].GetHave())
		{
			Singleton<DataDictionary>.GetInstance.GetPet(6);
		}
		Singleton<GlobalUIManager>.GetInstance.RoomBird1Btn.myGoodsInformation.SetIsBuy(true);
		Singleton<GlobalUIManager>.GetInstance.RoomBird1Btn.CheckActive();
	}
	public void DoRestoreRoomBird2()
	{
		int scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
		if(scene == 2)
		{
			DooRestoreRoomBird2();
		}
		else
		{
			isRestoreRoomBird2On = true;
		}
	}
	/// <summary>
	/// Same order, using pet 7 and the second room bird button.
	/// </summary>
	public void DooRestoreRoomBird2()
	{
		if(!Singleton<DataDictionary>.GetInstance.petInformations[7].GetHave())
		{
			Singleton<DataDictionary>.GetInstance.GetPet(7);
		}
		Singleton<GlobalUIManager>.GetInstance.RoomBird2Btn.myGoodsInformation.SetIsBuy(true);
		Singleton<GlobalUIManager>.GetInstance.RoomBird2Btn.CheckActive();
	}
	public void DoRestore5Star()
	{
		int scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
		if(scene == 2)
		{
			DooRestore5Star();
		}
		else
		{
			is5StarOn = true;
		}
	}
	public void DooRestore5Star()
	{
		// Hero 36 is added only if it is not yet owned. Only then are the new-item icon and the
		// dictionary panel refreshed.
		if(Singleton<DataManager>.GetInstance.CheckHeroNotHave(36))
		{
			Singleton<DataManager>.GetInstance.AddHero(36, true);
			Singleton<GlobalUIManager>.GetInstance.NewIconOn();
			Singleton<DataManager>.GetInstance.LoadDicitionaryPanel();
		}
		Singleton<GlobalUIManager>.GetInstance.Star5Btn.myGoodsInformation.SetIsBuy(true);
		Singleton<GlobalUIManager>.GetInstance.Star5Btn.CheckActive();
	}
}
