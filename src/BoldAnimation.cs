/*
 * Pulses the object's x and y scale back and forth around firstScale while isInBolding is set.
 * Update moves the scale by speed per second and reverses at firstScale ± limit.
 * EnableBoldAnimation starts the pulse and DisableBolding stops it, and both first reset the scale
 * to firstScale.
 */
using UnityEngine;

public class BoldAnimation : MonoBehaviour {

    public bool isBulletScale;
    public float firstScale;
    public float limit;
    public bool isInBolding;
    public float speed;

    private bool _isInGrowing;
    private Vector3 _scale;

    void Awake () {
    }

	void Start () {
	    // Replaces any value set in the Inspector, so the pulse centres on scale 1.
	    firstScale = 1f;
	}
	
	void Update () {
	    if (isInBolding)
	    {
	        if (_isInGrowing)
	        {
	            _scale = transform.localScale;
	            _scale.x += speed*Time.deltaTime;
	            _scale.y += speed * Time.deltaTime;
	            // Only x is tested and y follows it. For example, with firstScale 1, limit 0.2 and
	            // speed 0.4, growing from 1 to 1.2 takes 0.5 s before the direction flips.
	            if (_scale.x >= firstScale + limit)
	            {
	                _scale.x = firstScale + limit;
	                _scale.y = firstScale + limit;
                    _isInGrowing = false;
                }
	            transform.localScale = _scale;
	        }
	        else
	        {
	            _scale = transform.localScale;
	            _scale.x -= speed * Time.deltaTime;
	            _scale.y -= speed * Time.deltaTime;
	            if (_scale.x <= firstScale - limit)
	            {
	                _scale.x = firstScale - limit;
	                _scale.y = firstScale - limit;
                    _isInGrowing = true;
	            }
	            transform.localScale = _scale;
	        }

	    }
	}

    public void EnableBoldAnimation()
    {
        isInBolding = true;
        _scale = transform.localScale;
        _scale.x = firstScale;
        _scale.y = firstScale;
	    transform.localScale = _scale;
        // The pulse begins by growing from the centre.
        _isInGrowing = true;
    }

    public void DisableBolding() {
        isInBolding = false;
        _scale = transform.localScale;
        _scale.x = firstScale;
        _scale.y = firstScale;
        transform.localScale = _scale;
    }
}
