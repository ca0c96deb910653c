/*
 * Coordinates the player's two arms from touch input. A press makes the free arm swing on each
 * physics step while the other arm holds; a release stops swinging and lets go of one arm.
 * UI_TouchArea feeds it every frame through UpdatePlayerInput, and FixedUpdate then calls Swing on
 * the chosen arms while any arm is attached. It also drives the eye animations and the input
 * sounds, and forwards scores from arm grabs to the Player.
 */
using UnityEngine;

public class PlayerSegment : MonoBehaviour
{
    public ArmSegment  m_leftArm;
    public ArmSegment  m_rightArm;
    public Animator    m_leftEye;
    public Animator    m_rightEye;

    private int        m_armInitCount;

    private ArmSegment m_lastSwing;

    private Player     m_player;

    private bool       m_leftArmSwing;
    private bool       m_rightArmSwing;

    #region Unity Code
    void Start()
    {
        m_player = gameObject.GetComponent<Player>();
    }

    public void ArmInit()
    {
        // Each arm reports once. On the second report the body becomes physics-driven and both
        // arms are marked ready; the counter is never reset.
        if (++m_armInitCount >= 2)
        {
            gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
            m_leftArm.m_isReady  = true;
            m_rightArm.m_isReady = true;
        }
    }
    
    public void ArmAttached(ArmSegment arm,int score)
    {
        m_player.Scored (score);
    }

    void FixedUpdate()
    {
        // With no arm attached, the eyes and input sound are set to the released state;
        // PlayerAudio ignores a repeated state, so nothing is replayed on each step.
        if (m_rightArm.m_isAttached || m_leftArm.m_isAttached)
        {
            if(m_rightArmSwing)
                m_rightArm.Swing ();
            if(m_leftArmSwing)
				m_leftArm.Swing ();
        }
        else
        {
        	AnimatePlayerSwingEyes (false);
            PlayInputSound(false);
        }
    }

	public void AnimatePlayerSwingEyes(bool state)
	{
		m_leftEye.SetBool ("SwingEyes"  , state);
		m_rightEye.SetBool("SwingEyes" , state);
	}

    public void PlayInputSound(bool state)
    {
        SoundController.PlayerAudioComponent.PlayInputSound(state);
    }
    #endregion

    public void UpdatePlayerInput(bool isTouchDown, bool isTouchUp)
    {
        // Falling is reported on every frame while neither arm holds.
        if (!m_leftArm.m_isAttached && ! m_rightArm.m_isAttached)
            m_player.Falling ();

		// The eyes and sound follow the touch when the left arm holds, or when the right arm holds
		// and the touch is down.
		if (m_leftArm.m_isAttached || (m_rightArm.m_isAttached && isTouchDown))
		{
			AnimatePlayerSwingEyes (isTouchDown);
			PlayInputSound(isTouchDown);
		}

        // A press swings the arm that is not holding, and m_lastSwing remembers it for the
        // release, also once the swinging arm has grabbed while the press is held.
        if (isTouchDown && !isTouchUp)
        {
            // When both arms hold, the left branch wins unless the left arm is itself the one
            // swinging.
            if (m_leftArm.m_isAttached && !m_leftArmSwing)
            {
                m_rightArmSwing = true;
                m_lastSwing = m_rightArm;
            }
            else if (m_rightArm.m_isAttached)
            {
                m_leftArmSwing = true;
                m_lastSwing = m_leftArm;
            }
        }
        else if (!isTouchDown && isTouchUp)
        {
            m_leftArmSwing = false;
            m_rightArmSwing = false;
            // With both arms holding, the arm that did not swing last lets go, so the player hangs
            // from the newer grab. Example: the left arm holds, a press swings the right arm and
            // it grabs, then the release detaches the left. With one arm holding, that arm lets
            // go.
            if (m_leftArm.m_isAttached && m_rightArm.m_isAttached)
            {
                if (m_lastSwing != m_leftArm)
                    m_leftArm.Detach();
                else if(m_lastSwing != m_rightArm)
                    m_rightArm.Detach();
            }
            else if (m_leftArm.m_isAttached)
                m_leftArm.Detach();
            else if (m_rightArm.m_isAttached)
                m_rightArm.Detach();
        }
    }
}
