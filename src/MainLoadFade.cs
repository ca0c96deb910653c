/*
 * Plays the "Fade" animation at start; RemovePanel hides the panel.
 */
using UnityEngine;

public class MainLoadFade : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GetComponent<Animator>().SetTrigger("Fade");
	}

    public void RemovePanel()
    {
        gameObject.SetActive(false);
    }
}
