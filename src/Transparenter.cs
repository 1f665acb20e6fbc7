using UnityEngine;

/// <summary>
/// The tutorial's see-through cut-out over the object it points at.
/// </summary>
public class Transparenter : MonoBehaviour
{
    /// <summary>
    /// The cut-out's size is art only; here it is shown at the position.
    /// </summary>
    public void EnableTransparent(Vector3 position, float width, float height)
    {
        gameObject.SetActive(true);
        transform.position = position;
    }

    public void DisableTransparent()
    {
        gameObject.SetActive(false);
    }
}
