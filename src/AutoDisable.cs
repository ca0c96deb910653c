/*
 * Fades a grabbed point and turns it off after a countdown. HandSegment calls StartCountDown on a
 * grab; the same countdown then starts on each child, a coroutine counts whole seconds, and Update
 * lowers the sprite's alpha in the meantime. When the countdown ends, the top-level object
 * restores its colour, has its hand release it, and is then handed back to the pool, or simply
 * deactivated if it is a starting grab.
 */
using UnityEngine;
using System.Collections;

public class AutoDisable : MonoBehaviour {

    public float m_aliveTime;
    public bool m_isStartingGrab;

    private int m_count;
    private SpriteRenderer m_spriteRenderer;
    private Color m_fadeColor;
    private Color m_startingColor;
    private float m_startDisableTime;
    private bool m_selfDisabling;
    private bool m_isChild;
    private HandSegment m_connectedHand;
    private GrabberPoolElement m_poolElement;
    private Color m_resetColor;

	// Use this for initialization
	void Start () 
    {
        m_poolElement = GetComponent<GrabberPoolElement>();
        m_spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        m_resetColor = m_spriteRenderer.color;
        // Each child must carry its own AutoDisable, since it is flagged here and driven from
        // StartCountDown.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<AutoDisable>().m_isChild = true;
        }
	}

    public void StartCountDown()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<AutoDisable>().StartCountDown();
        }
        StartCoroutine(SelfDestruct());
        m_startDisableTime = Time.time;
        m_selfDisabling = true;
    }

    private void EndCountDown()
    {
        m_selfDisabling = false;
        m_spriteRenderer.color = m_resetColor;
        if (!m_isChild)
        {
            // Only the top-level object releases the hand, so SetConnectedHand must be called
            // before the countdown runs out.
            m_connectedHand.Release(gameObject);
        }
    }


    IEnumerator SelfDestruct()
    {
        if (!m_isChild)
        {
            m_startingColor = m_spriteRenderer.color;
            m_fadeColor = m_startingColor;
        }
        else
        {
            m_startingColor = transform.parent.GetComponent<SpriteRenderer>().color;
            m_fadeColor = m_startingColor;
            // A child fades from its parent's colour in half the parent's time, e.g. 3 seconds for
            // a parent set to 6.
            m_aliveTime = transform.parent.GetComponent<AutoDisable>().m_aliveTime / 2;
        }
        // Counts whole seconds: an alive time of 2.5 loops three times, because 2 is still below
        // 2.5.
        while (m_count < m_aliveTime)
        {
            m_count++;
            yield return new WaitForSeconds(1.0f);
        }
        EndCountDown();
        m_count = 0;
        if (!m_isChild && !m_isStartingGrab)
        {
            m_poolElement.Destory();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (m_selfDisabling)
        {
            // Alpha eases from 0.9 down to 0.1 over m_aliveTime and stays at 0.1 afterwards
            // because SmoothStep clamps; halfway through it is 0.5.
            m_fadeColor.a = Mathf.SmoothStep(0.9f, 0.1f, (Time.time - m_startDisableTime) / m_aliveTime);
            m_spriteRenderer.color = m_fadeColor;
        }
    }

    public void SetConnectedHand(HandSegment hand)
    {
        m_connectedHand = hand;
    }
}
