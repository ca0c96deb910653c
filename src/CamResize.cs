/*
 * Sets the viewport height to (width / 480) / (height / 320); a 960×640 screen gets 1.
 */
using UnityEngine;

public class CamResize : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        float ortho = Screen.width / 480.0f;
        float res = Screen.height / 320.0f;
        GetComponent<Camera>().rect = new Rect(0, 0, 1, ortho / res);
    }
}
