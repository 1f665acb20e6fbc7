using UnityEngine;

/// <summary>
/// Pulses x and y scale between firstScale - limit and firstScale + limit; z is never changed.
/// </summary>
public class BoldAnimation : MonoBehaviour {

    public bool isBulletScale;
    public float firstScale;
    public float limit;
    public bool isInBolding;
    public float speed;

    private bool _isInGrowing;
    private Vector3 _v;

    void Awake () {
    }

	void Start () {
	    // Overrides any inspector value, so the pulse always centres on 1; with limit 0.1 the
	    // scale swings between 0.9 and 1.1.
	    firstScale = 1f;
	}
	
	void Update () {
	    if (isInBolding)
	    {
	        if (_isInGrowing)
	        {
	            _v = transform.localScale;
	            _v.x += speed*Time.deltaTime;
	            _v.y += speed * Time.deltaTime;
	            // Only x is tested; y moves in step with x and is clamped with it.
	            if (_v.x >= firstScale + limit)
	            {
	                _v.x = firstScale + limit;
	                _v.y = firstScale + limit;
                    _isInGrowing = false;
                }
	            transform.localScale = _v;
	        }
	        else
	        {
	            _v = transform.localScale;
	            _v.x -= speed * Time.deltaTime;
	            _v.y -= speed * Time.deltaTime;
	            if (_v.x <= firstScale - limit)
	            {
	                _v.x = firstScale - limit;
	                _v.y = firstScale - limit;
                    _isInGrowing = true;
	            }
	            transform.localScale = _v;
	        }

	    }
	}

    public void EnableBoldAnimation()
    {
        isInBolding = true;
        _v = transform.localScale;
        _v.x = firstScale;
        _v.y = firstScale;
	    transform.localScale = _v;
        _isInGrowing = true;
    }

    public void DisableBolding() {
        isInBolding = false;
        _v = transform.localScale;
        _v.x = firstScale;
        _v.y = firstScale;
        transform.localScale = _v;
    }
}
