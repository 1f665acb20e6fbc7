/*
 * Gives a UI element a short press effect. On pointer down it shrinks by 15% of its current x
 * scale, waits 0.1 seconds, then grows back by the same amount. Presses are ignored while the
 * effect is running.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonEx : Base, IPointerDownHandler
{

    float firstScale;
    bool isInTouchAnim;
    float decreaseCount;
    private void Start()
    {
        firstScale = transform.localScale.x;
    }
    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        if(!isInTouchAnim)
            StartCoroutine(ITouch());
    }
    

    public IEnumerator ITouch()
    {
        isInTouchAnim = true;
        // Example: an x scale of 1 gives a step of 0.15, so every axis drops by 0.15 and is then
        // restored.
        decreaseCount = transform.localScale.x * 0.15f;
        transform.localScale = transform.localScale - Vector3.one * decreaseCount;
        yield return new WaitForSeconds(0.1f);
        transform.localScale = transform.localScale + Vector3.one * decreaseCount;
        isInTouchAnim = false;
    }
}
