/*
 * Turns UI pointer events into the down/up pair that PlayerSegment reads every frame. The first
 * press also stops the store's background service and starts the menu slide and text fade.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UI_TouchArea : MonoBehaviour , IPointerDownHandler , IPointerUpHandler
{
    public PlayerSegment m_playerSegment;

    public Animator      m_menuAnimator;
    public Animator      m_textFadeAnimator;

    private bool         m_isPointerDown;
    private bool         m_isPointerUp;

    private bool         m_firstTouch = true;
       
    public void OnPointerDown(PointerEventData eventData)
    {
        if(m_firstTouch)
        {
            SoomlaShopController.Instance.StopBackgroundService();
            m_menuAnimator.SetTrigger("SlideMenu");
            m_textFadeAnimator.SetTrigger("FadeText");
            m_firstTouch = false;
        }
        m_isPointerDown = true;
        m_isPointerUp = false;
    }
    
    public void OnPointerUp(PointerEventData eventData)
    {
        m_isPointerUp = true;
        m_isPointerDown = false;
    }

    void Update()
    {
        m_playerSegment.UpdatePlayerInput(m_isPointerDown, m_isPointerUp);
        // Up lasts for one frame, while down stays set until release, so PlayerSegment sees each
        // release exactly once.
        m_isPointerUp = false;
    }
}
