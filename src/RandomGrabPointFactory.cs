/*
 * Builds the level's chain of grab points from two fixed-size object pools, placing each new point
 * relative to the last one. Start seeds Unity's random generator, fills a short pool and a long
 * pool with inactive instances, then generates m_poolSize points after the scene's start grab.
 * Each point is FORWARD, UP, DOWN or JUMP, and non-forward points come from the long pool. When a
 * point is released through DestoryElement, it is swapped out of the active range and one new
 * point is generated. The point one past the stored high score also gets the crown line.
 */
using UnityEngine;
using System;


/// <summary>
/// Placement kind of a grab point relative to the previous one. Values 0..3 are in the order
/// Enum.GetValues returns, which the random pick indexes into.
/// </summary>
public enum GrabberTransformType
{
	FORWARD = 0,
	UP = 1,
	DOWN = 2,
	JUMP = 3
}
 
/// <summary>
/// Which pool an element belongs to: FORWARD points use SHORT_GRAB and all other kinds use
/// LONG_GRAB.
/// </summary>
public enum PoolType
{
	SHORT_GRAB = 0,
	LONG_GRAB = 1,
}
 

public class RandomGrabPointFactory : MonoBehaviour
{
    /// <summary>
    /// Must equal the number of GrabberTransformType values, because it bounds the random index
    /// into Enum.GetValues.
    /// </summary>
    private const int NoTransformTypes = 4;
 
    public GameObject m_grab;
    public GameObject m_longGrab;
    public GameObject m_startGrab;
    /// <summary>
    /// Size of each pool, and also the number of points generated at Start, which are split between
    /// the two pools.
    /// </summary>
    public int m_poolSize;

 
    public float m_forwardDistance;
    public float m_upDistance;
    public float m_downDistance;
    public float m_jumpDistance;
    public float m_upDownArcDegrees;
 
    public int m_seed;
 
    /// <summary>
    /// The number of points after the start grab that are forced FORWARD; m_startForwardCount
    /// counts them.
    /// </summary>
    public int m_startForwardGrabs;
    public Transform m_highScoreLine;

    private GrabberPoolElement[] m_grabPool;
    private GrabberPoolElement[] m_longGrabPool;
    private Transform            m_lastGrabPoint;
    private GrabberPoolElement   m_lastCreatedElement;
 
    /// <summary>
    /// Number of active elements at the front of each pool: slots [0, count) are in use and the
    /// rest are free.
    /// </summary>
    private int                  m_currentGrabAlloactedSize;
    private int                  m_currentLongGrabAlloactedSize;
 
    private int                  m_startForwardCount;

    private int                  m_grabberCount;
    
    void Start ()
    {
        // The same m_seed gives the same sequence of random draws, and so the same sequence of
        // point kinds.
        UnityEngine.Random.seed = m_seed;

        m_grabPool = new GrabberPoolElement[m_poolSize];
        m_longGrabPool = new GrabberPoolElement[m_poolSize];

        m_startForwardCount = 0;

        for (int i = 0; i < m_poolSize; i++)
        {
            // Every instance starts inactive under this factory, tagged with its slot index, its
            // pool type and a reference to the factory.
            m_grabPool[i] = Instantiate(m_grab).GetComponent<GrabberPoolElement>();
            m_grabPool[i].gameObject.SetActive(false);
            m_grabPool[i].transform.parent = this.transform;
            m_grabPool[i].PoolIndex = i;
            m_grabPool[i].PoolType = PoolType.SHORT_GRAB;
            m_grabPool[i].Factory = this;

            m_longGrabPool[i] = Instantiate(m_longGrab).GetComponent<GrabberPoolElement>();
            m_longGrabPool[i].gameObject.SetActive(false);
            m_longGrabPool[i].transform.parent = this.transform;
            m_longGrabPool[i].PoolIndex = i;
            m_longGrabPool[i].PoolType = PoolType.LONG_GRAB;
            m_longGrabPool[i].Factory = this;
            
        }

        // The start grab is not pooled; it anchors the chain, so the first generated point is
        // placed after it.
        m_lastGrabPoint = m_startGrab.transform;
        m_lastCreatedElement = m_startGrab.GetComponent<GrabberPoolElement>();
        
        for (int i = 0; i < m_poolSize; i++)
        {
            GenerateNextGrabber ();
        }
    }

    public void GenerateNextGrabber()
    {
        // Counts every attempt, including those that find no free element, and becomes the next
        // point's ScoreAmount; the first point scores 1.
        m_grabberCount++;

        bool           forceLongGrab    = false;
        GrabberPoolElement nextElement  = null;
        GrabberTransformType grabType   = GrabberTransformType.FORWARD;

        // The first point after the start grab is FORWARD, and so is each later one while
        // m_startForwardCount is below m_startForwardGrabs. Example: a value of 3 forces points 1
        // to 3, and a value of 0 still forces point 1.
        if(m_lastCreatedElement.gameObject == m_startGrab.gameObject  || m_startForwardGrabs > m_startForwardCount)
        {
            grabType = GrabberTransformType.FORWARD;
            m_startForwardCount++;
        }
        else if(m_lastCreatedElement.PoolType == PoolType.SHORT_GRAB)
        {
            // A short element holds only FORWARD points, so this draws the next kind uniformly
            // from all four, each with a 25% chance.
            if(m_lastCreatedElement.GrabberType == GrabberTransformType.FORWARD)
                grabType =  (GrabberTransformType)Enum.GetValues(typeof(GrabberTransformType)).GetValue(UnityEngine.Random.Range(0,NoTransformTypes));

            else if(m_lastCreatedElement.GrabberType == GrabberTransformType.UP)
                grabType = GrabberTransformType.FORWARD;

            else if(m_lastCreatedElement.GrabberType == GrabberTransformType.DOWN)
                grabType = GrabberTransformType.FORWARD;
        }
        else if(m_lastCreatedElement.PoolType == PoolType.LONG_GRAB)
        {
            // Every kind stored in a long element leaves grabType at FORWARD, so two non-forward
            // points never follow each other.
            if(m_lastCreatedElement.GrabberType == GrabberTransformType.FORWARD
               || m_lastCreatedElement.GrabberType == GrabberTransformType.UP
               || m_lastCreatedElement.GrabberType == GrabberTransformType.DOWN)
            {
            }
            else if(m_lastCreatedElement.GrabberType == GrabberTransformType.JUMP)
                grabType = GrabberTransformType.FORWARD;
        }
        
        // Any non-forward kind must come from the long pool.
        if (grabType != GrabberTransformType.FORWARD)
            forceLongGrab = true;

        if (!forceLongGrab)
            nextElement = NextFreeElement(PoolType.SHORT_GRAB);
        else
            nextElement = NextFreeElement(PoolType.LONG_GRAB);

        // When the chosen pool is full, nothing is placed and m_lastGrabPoint stays the same, but
        // the counter above has still advanced.
        if (nextElement)
        {
            // FORWARD and JUMP keep the previous height and move right by their configured
            // distance. DOWN moves right by 6 and UP by 4, with m_downDistance or m_upDistance
            // setting the change in height. The pooled object's z is kept.
            if (grabType == GrabberTransformType.FORWARD)
                nextElement.transform.position = new Vector3(m_lastGrabPoint.position.x + m_forwardDistance,
                                                             m_lastGrabPoint.transform.position.y, 
                                                             nextElement.transform.position.z);

            else if (grabType == GrabberTransformType.DOWN)
                nextElement.transform.position = new Vector3(m_lastGrabPoint.position.x + 6,
                                                             m_lastGrabPoint.transform.position.y + m_downDistance, 
                                                             nextElement.transform.position.z);

            else if (grabType == GrabberTransformType.UP)
                nextElement.transform.position = new Vector3(m_lastGrabPoint.position.x + 4,
                                                             m_lastGrabPoint.transform.position.y + m_upDistance, 
                                                             nextElement.transform.position.z);

            else if (grabType == GrabberTransformType.JUMP)
                nextElement.transform.position = new Vector3(m_lastGrabPoint.position.x + m_jumpDistance,
                                                             m_lastGrabPoint.transform.position.y, 
                                                             nextElement.transform.position.z);

            
            nextElement.GrabberType = grabType;
            nextElement.gameObject.SetActive(true);
            nextElement.ScoreAmount = m_grabberCount;
            m_lastGrabPoint = nextElement.transform;
            m_lastCreatedElement = nextElement;

            // The point numbered one past the stored high score is where a new best begins, so the
            // crown line is shown there, raised by the Crown offset. Example: a high score of 12
            // puts it on point 13.
            if(m_grabberCount == PlayerDataController.PlayerData.GetHighScore() + 1)
            {
                m_highScoreLine.GetComponent<SpriteRenderer>().enabled = true;
                m_highScoreLine.transform.position = new Vector3(nextElement.transform.position.x, nextElement.transform.position.y
                                                                                                 + m_highScoreLine.GetComponent<Crown>().m_offset.y);
            }
        }
    }

    /// <summary>
    /// Hands out the first free slot and grows the active range; returns null once all m_poolSize
    /// elements of that pool are active.
    /// </summary>
    public GrabberPoolElement NextFreeElement(PoolType pt)
    {
        if (pt == PoolType.SHORT_GRAB)
        {
            if (m_currentGrabAlloactedSize + 1 <= m_poolSize)
                return m_grabPool[m_currentGrabAlloactedSize++];
        }
        else if (pt == PoolType.LONG_GRAB)
        {
            if (m_currentLongGrabAlloactedSize + 1 <= m_poolSize)
                return m_longGrabPool[m_currentLongGrabAlloactedSize++];
        }

        return null;
    }
 
    /// <summary>
    /// Swap-remove: the released element trades places with the last active one, both get their
    /// PoolIndex rewritten, and the released one is reset and deactivated just past the active
    /// range. Example: with slots 0..4 active, releasing 1 moves element 4 into slot 1 and drops
    /// the count to 4. index must be an active slot of pool pt.
    /// </summary>
    public void DestoryElement(int index, PoolType pt)
    {
        if(pt == PoolType.SHORT_GRAB)
        {
            GrabberPoolElement temp     = m_grabPool[m_currentGrabAlloactedSize - 1];
            m_grabPool[m_currentGrabAlloactedSize - 1] = m_grabPool[index];
            m_grabPool[index] = temp;

            m_grabPool[index].PoolIndex = index;
            m_grabPool[m_currentGrabAlloactedSize - 1].PoolIndex = (m_currentGrabAlloactedSize - 1);

            m_grabPool[m_currentGrabAlloactedSize - 1].Reset();
            m_grabPool[m_currentGrabAlloactedSize - 1].gameObject.SetActive(false);
            m_currentGrabAlloactedSize --;
        }
        else if(pt == PoolType.LONG_GRAB)
        {
            GrabberPoolElement temp     = m_longGrabPool[m_currentLongGrabAlloactedSize - 1];
            m_longGrabPool[m_currentLongGrabAlloactedSize - 1] = m_longGrabPool[index];
            m_longGrabPool[index] = temp;

            m_longGrabPool[index].PoolIndex = index;
            m_longGrabPool[m_currentLongGrabAlloactedSize - 1].PoolIndex = (m_currentLongGrabAlloactedSize - 1);

            m_longGrabPool[m_currentLongGrabAlloactedSize - 1].Reset();
            m_longGrabPool[m_currentLongGrabAlloactedSize - 1].gameObject.SetActive(false);
            m_currentLongGrabAlloactedSize --;
        }

        // Each release is followed straight away by one generation attempt, which may draw from
        // either pool.
        GenerateNextGrabber ();
    }
}
