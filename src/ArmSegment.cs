/*
 * Builds a rope-like arm out of physics bodies when it starts: a first segment at the arm's
 * position, then segments stacked straight up or down from this object, and finally a hand, each
 * linked to the next through its DistanceJoint2D. The hand's distance and spring joints hold a
 * rigidbody, either m_attachedBody at start or whatever HandSegment passes to AttachHand, and
 * Detach switches both joints off. Update draws a line through every link once m_isReady is set.
 * Swing pushes this object's own rigidbody to the right.
 */
using UnityEngine;

public class ArmSegment : MonoBehaviour {

    public float m_armLength;
    public int m_noSegments;
    public GameObject m_segmentPrefab;
    public GameObject m_handPrefab;
    public GameObject m_arm;
    public Rigidbody2D m_attachedBody;
    public bool m_isAttached;
    public float m_speed;
    public Color32 m_handColor;
    public bool m_isReady;
    public Vector2 m_direction;

    private Rigidbody2D m_rigidBody;
    private GameObject m_hand;
    private DistanceJoint2D m_handDistanceJoint;
    private SpringJoint2D m_handSprngJoint;
    private float m_segmentLength;
    private GameObject[] m_segments;
    private LineRenderer m_lineRenderer;
    private PlayerSegment m_player;

	// Use this for initialization
	void Start () 
    {
        m_player = transform.parent.GetComponent<PlayerSegment>();
        // Spacing per joint is the total length split evenly, e.g. length 3 over 6 segments gives
        // 0.5.
        m_segmentLength = m_armLength / m_noSegments;
        // One slot per segment plus one for the hand, so valid indices run from 0 to m_noSegments.
        m_segments = new GameObject[m_noSegments + 1];
        GameObject segment = (GameObject)GameObject.Instantiate(m_segmentPrefab, m_arm.transform.position, new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
        m_segments[0] = segment;
        segment.transform.parent = transform;
        segment.GetComponent<DistanceJoint2D>().distance = m_segmentLength;
        // The arm's own joint anchors the whole chain to the first segment.
        m_arm.GetComponent<DistanceJoint2D>().connectedBody = segment.GetComponent<Rigidbody2D>();
        DistanceJoint2D previousDistanceJoint = segment.GetComponent<DistanceJoint2D>();
        // Adds m_noSegments - 1 more segments, so with the first one the chain has m_noSegments
        // segments before the hand.
        for (int i = 0; i < m_noSegments - 1; i++)
        {
            float offset = 1.0f;
            // Attached arms stack upward and free arms hang downward; with 0.5 spacing, loop pass
            // i = 1 places its segment 1.0 above or below this object.
            if (!m_isAttached)
            {
                offset = -1.0f;
            }
            segment = (GameObject)GameObject.Instantiate(m_segmentPrefab, new Vector3(transform.position.x, transform.position.y + (i + 1) * m_segmentLength * offset), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
            m_segments[i + 1] = segment;
            segment.transform.parent = transform;
            segment.GetComponent<DistanceJoint2D>().distance = m_segmentLength;
            // The previous joint now holds the new segment, and the new segment's joint becomes
            // the one the next link attaches to.
            previousDistanceJoint.connectedBody = segment.GetComponent<Rigidbody2D>();
            previousDistanceJoint = segment.GetComponent<DistanceJoint2D>();
        }
        m_hand = (GameObject)GameObject.Instantiate(m_handPrefab, previousDistanceJoint.transform.position, new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
        m_hand.transform.parent = transform;
        m_segments[m_noSegments] = m_hand;
        m_handDistanceJoint = m_hand.GetComponent<DistanceJoint2D>();
        m_handSprngJoint = m_hand.GetComponent<SpringJoint2D>();
        m_hand.GetComponent<SpriteRenderer>().color = m_handColor;
        previousDistanceJoint.connectedBody = m_hand.GetComponent<Rigidbody2D>();
        // An arm that starts attached grabs m_attachedBody with both hand joints, each anchored
        // 0.1 units from that body's centre.
        if (m_isAttached)
        {
            m_handSprngJoint.connectedBody = m_attachedBody;
            m_handDistanceJoint.connectedBody = m_attachedBody;
            m_handSprngJoint.connectedAnchor = ((Vector3.down - m_attachedBody.transform.position)).normalized * 0.1f;
            m_handDistanceJoint.connectedAnchor = ((Vector3.down - m_attachedBody.transform.position)).normalized * 0.1f;
            m_handSprngJoint.enabled = true;
            m_handDistanceJoint.enabled = true;
        }

        m_handSprngJoint.distance = m_segmentLength;
        m_handDistanceJoint.distance = m_segmentLength;
        // The hand may only grab objects with m_attachedBody's tag, so m_attachedBody must be
        // assigned even when the arm starts free.
        m_hand.GetComponent<HandSegment>().Init(this, m_attachedBody.tag);
        m_rigidBody = gameObject.GetComponent<Rigidbody2D>();
        // The parent PlayerSegment is told the arm is ready only after the chain and hand exist.
        m_arm.transform.parent.GetComponent<PlayerSegment>().ArmInit();
        m_lineRenderer = gameObject.GetComponent<LineRenderer>();
        // One vertex per entry of m_segments, matching the loop in Update.
        m_lineRenderer.SetVertexCount(m_noSegments + 1);
	}

    /// <summary>
    /// Links both hand joints to the grabbed body, anchored 0.1 units along the direction from the
    /// contact point toward the hand, then passes the grab point's score to the player.
    /// </summary>
    public void AttachHand(Rigidbody2D ball, Vector3 connectionPoint, int score)
    {
        m_handDistanceJoint.connectedBody = ball;
        m_handSprngJoint.connectedBody = ball;
        m_handDistanceJoint.connectedAnchor = (m_hand.transform.position - connectionPoint).normalized * 0.1f;
        m_handSprngJoint.connectedAnchor = (m_hand.transform.position - connectionPoint).normalized * 0.1f;
        m_handDistanceJoint.enabled = true;
        m_handSprngJoint.enabled = true;
        m_player.ArmAttached(this, score);
        m_isAttached = true;
    }

    public void Swing()
    {
        m_rigidBody.AddForce(Vector2.right * m_speed);
    }

    /// <summary>
    /// The joints keep their old connected body; the next AttachHand overwrites it.
    /// </summary>
    public void Detach()
    {
        m_isAttached = false;
        m_handDistanceJoint.enabled = false;
        m_handSprngJoint.enabled = false;
    }

    void Update()
    {
        if (m_isReady)
        {
            // The inclusive bound also covers the hand at index m_noSegments.
            for (int i = 0; i <= m_noSegments; i++)
            {
                m_lineRenderer.SetPosition(i, m_segments[i].transform.position);
            }
        }
    }
}
