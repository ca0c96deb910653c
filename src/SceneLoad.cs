/*
 * Runs the startup sequence once. It preloads the player sounds, applies the saved mute setting,
 * initialises Google Play, the Soomla store and adverts, and starts sign-in. It then waits three
 * seconds before adding the Main scene and destroying its own parent object. It reads the
 * singleton controllers, so their objects must already be awake.
 */
using UnityEngine;
using System.Collections;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.Events;
using Soomla.Store;

[Serializable]
public class LoadEvent : UnityEvent
{  }

public class SceneLoad : MonoBehaviour
{

	IEnumerator Start ()
	{

        SoundController.PlayerAudioComponent.PreLoadSoundAssets();
        SoundController.SoundComponent.mute = !PlayerDataController.PlayerData.GetSoundState();
		GooglePlayController.Instance.Init ();
        SoomlaShopController.Instance.Init();
        MoneyMaker.Instance.Init();
		GooglePlayController.Instance.StartupSignIn ();

		for(int i = 0; i < 3 ; ++i)
		{
			yield return new WaitForSeconds(1f);
		}

		Application.LoadLevelAdditive("Main");
		Destroy (transform.parent.gameObject);
	}
}
