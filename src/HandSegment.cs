/*
 * Reacts to collisions of the hand at the end of an arm. Touching an object whose tag matches the
 * one passed to Init attaches the arm at the first contact point with that object's score, tints
 * it to the hand's colour, starts its countdown and registers this hand for release. Leaving such
 * an object disables its collider so it cannot be grabbed again. Release detaches the arm only if
 * the object is the one grabbed last.
 */
using UnityEngine;

public class HandSegment : MonoBehaviour {

    private string m_grabObjectTag;
    private ArmSegment m_armSegment;
    private Collision2D m_lastAttached;

    public void Init(ArmSegment arm, string tag)
    {
        m_armSegment = arm;
        m_grabObjectTag = tag;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (m_grabObjectTag.Equals(collision.gameObject.tag) && collision != m_lastAttached)
        {
            m_armSegment.AttachHand(collision.collider.attachedRigidbody, collision.contacts[0].point, collision.gameObject.GetComponent<GrabberPoolElement>().ScoreAmount);
            collision.gameObject.GetComponent<SpriteRenderer>().color = gameObject.GetComponent<SpriteRenderer>().color;
            collision.gameObject.GetComponent<AutoDisable>().StartCountDown();
            collision.gameObject.GetComponent<AutoDisable>().SetConnectedHand(this);
            m_lastAttached = collision;
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (m_grabObjectTag.Equals(collision.gameObject.tag))
        {
            collision.collider.enabled = false;
        }
    }

    public void Release(GameObject go)
    {
        if (m_lastAttached.gameObject == go)
        {
            m_armSegment.Detach();
        }
    }
}
