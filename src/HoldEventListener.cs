/*
 * Sits on a button and raises onHoldTimeEnough once the button has been held down for a while
 * (the spin buttons start auto spin this way). The pointer press and release arrive through
 * OnPointerDown and OnPointerUp; a button that is not interactable ignores the press.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HoldEventListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public UnityEvent onHoldTimeEnough = new UnityEvent();

	private float m_HoldTime = 1f;		//按住多久算长按
	private float m_NowHoldTime = 0f;
	private bool m_IsHolding = false;

	public void OnPointerDown(PointerEventData eventData)
	{
		Button button = GetComponent<Button>();
		if (button != null && !button.interactable)
		{
			return;
		}
		m_IsHolding = true;
		m_NowHoldTime = 0f;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		m_IsHolding = false;
	}

	private void OnDisable()
	{
		m_IsHolding = false;
	}

	private void Update()
	{
		if (!m_IsHolding)
		{
			return;
		}
		m_NowHoldTime += Time.deltaTime;
		if (m_NowHoldTime >= m_HoldTime)
		{
			// 只触发一次，松开后重新按下才会再次触发
			m_IsHolding = false;
			onHoldTimeEnough.Invoke();
		}
	}
}
