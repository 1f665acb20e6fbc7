using UnityEngine;

/// <summary>
/// The tutorial's see-through cut-out over the object it points at.
/// </summary>
public class Transparenter : MonoBehaviour
{
    public float width;
    public float height;
    public bool isEnabled;

    public void EnableTransparent(Vector3 position, float width, float height)
    {
        gameObject.SetActive(true);
        transform.position = position;
        this.width = width;
        this.height = height;
        isEnabled = true;
    }

    public void DisableTransparent()
    {
        isEnabled = false;
        gameObject.SetActive(false);
    }
}
