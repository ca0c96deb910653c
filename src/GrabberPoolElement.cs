/*
 * Records which factory, pool slot and pool type a grab point belongs to, so Destory can hand it
 * back to the factory. Reset re-enables its collider and first child when it is reused.
 */
using UnityEngine;

public class GrabberPoolElement : MonoBehaviour {

    public RandomGrabPointFactory Factory { get; set; }
    public int PoolIndex { get; set; }
    public PoolType PoolType { get; set; }
    public GrabberTransformType GrabberType { get; set; }
    public int ScoreAmount { get; set; }
    private CircleCollider2D m_grabCollider;

	// Use this for initialization
	void Start () 
    {
        m_grabCollider = GetComponent<CircleCollider2D>();
	}

    public void Reset()
    {
        // HandSegment turns this collider off when the hand lets go, so it must be switched back
        // on before the point is reused.
        m_grabCollider.enabled = true;
        if (m_grabCollider.transform.childCount > 0)
        {
            m_grabCollider.transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    public void Destory()
    {
        Factory.DestoryElement(PoolIndex, PoolType);
    }
}
