using UnityEngine;

/// <summary>
/// The tutorial's pointing hand: still at a position, or dragging from one point to another over
/// and over.
/// </summary>
public class PointerScript : MonoBehaviour
{
    bool isDragging;
    Vector3 dragFrom;
    Vector3 dragTo;
    float dragTime;
    float elapsed;

    public void EnablePointer(Vector3 position)
    {
        isDragging = false;
        gameObject.SetActive(true);
        transform.position = position;
    }

    public void DisablePointer()
    {
        gameObject.SetActive(false);
    }

    public void EnableDrag(Vector3 from, Vector3 to, float time)
    {
        gameObject.SetActive(true);
        transform.position = from;
        dragFrom = from;
        dragTo = to;
        dragTime = time;
        elapsed = 0;
        isDragging = true;
    }

    void Update()
    {
        if (!isDragging)
        {
            return;
        }
        if (dragTime <= 0)
        {
            transform.position = dragTo;
            return;
        }
        elapsed += Time.deltaTime;
        float t = Mathf.Clamp(elapsed / dragTime, 0f, 1f);
        transform.position = dragFrom + (dragTo - dragFrom) * t;
        // The frame that reaches the end shows it; the next one starts over from the beginning.
        if (elapsed >= dragTime)
        {
            elapsed = 0;
        }
    }
}
