/*
 * Celebrates a new high score by playing two confetti systems at the crown's position minus
 * m_offset and sliding the crown onto a point on the player. On arrival the loose crown hides and
 * the player's worn crown appears; when the player dies, the worn crown is released to physics and
 * spun.
 */
using UnityEngine;
using System.Collections;

public class Crown : MonoBehaviour {

    public float m_speed;
    public ParticleSystem m_confetti;
    public ParticleSystem m_confetti2;
    public Vector3 m_offset;
    public Animator m_ani;
    public GameObject m_playerWornCrown;

    private SpriteRenderer m_spriteRenderer;
    private SpriteRenderer m_wornCrownRenderer;
    private Rigidbody2D m_rigidbody;
    private Rigidbody2D m_wornCrownRigidBody;
	// Use this for initialization
	void Start () {
        m_wornCrownRenderer = m_playerWornCrown.GetComponent<SpriteRenderer>();
        m_wornCrownRigidBody = m_playerWornCrown.GetComponent<Rigidbody2D>();
        m_spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        m_rigidbody = gameObject.GetComponent<Rigidbody2D>();
        // Replaces any Animator assigned in the inspector with this object's own.
        m_ani = gameObject.GetComponent<Animator>();
	}
	
    public void OnPlayerReached(Player p)
    {
        Vector3 confettiPos = transform.position - m_offset;
        m_confetti.transform.position = confettiPos;
        m_confetti2.transform.position = confettiPos;
        m_confetti.Play();
        m_confetti2.Play();
        // The crown heads for the player's fifth child, so the player's hierarchy needs at least
        // five children.
        StartCoroutine(MoveToPlayersHead(p.transform.GetChild(4)));
    }

    IEnumerator MoveToPlayersHead(Transform target)
    {
        // The crown moves m_speed × fixedDeltaTime per physics step, e.g. 5 × 0.02 = 0.1 units,
        // and stops once it is closer than one step so it cannot overshoot.
        while ((transform.position - target.position).magnitude > m_speed * Time.fixedDeltaTime)
        {
            m_ani.applyRootMotion = true;
            Vector3 dir = (target.position - transform.position).normalized * m_speed * Time.fixedDeltaTime;
            transform.position += dir;
            transform.rotation = target.rotation;
            yield return new WaitForFixedUpdate();
        }
        m_wornCrownRenderer.enabled = true;
        m_spriteRenderer.enabled = false; 
    }

    public void OnPlayerDead(Player p)
    {
        // Turning kinematic off lets gravity take the worn crown, and the torque makes it tumble.
        m_wornCrownRigidBody.isKinematic = false;
        m_wornCrownRigidBody.AddTorque(200.0f);
    }

}
