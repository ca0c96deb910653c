/*
 * Caps the frame rate at 60 and counts a session at startup. LoadLevel switches scenes, then
 * restarts the shop background service and resets the arm-attach sound index.
 */
using UnityEngine;
using GooglePlayGames;

public class Main : MonoBehaviour {

    // Use this for initialization
	void Start () 
    {
        PlayerDataController.PlayerData.IncreaseSessionCount();
	}

    void Awake()
    {
        Application.targetFrameRate = 60;
    }

    public void LoadLevel(string scene)
    {
        Application.LoadLevel(scene);
        SoomlaShopController.Instance.StartBackgroundService();
        SoundController.PlayerAudioComponent.ResetArmAttachIndex();
    }
}
