/*
 * Animates an object toward a target position, a uniform x/y scale and a z rotation over a set
 * time. GoToPositionWithScale records the target and works out per-second rates for each quantity,
 * then sets isInGoToPosition. While that flag is on, Update adds each rate times Time.deltaTime
 * and counts down _moveTime. When the countdown ends, it snaps the x/y position and scale to the
 * target. A zero or negative time applies the position and scale at once instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveScript : MonoBehaviour
{
    public bool isInGoToPosition;   //是否进入以某种动画到达位置的状态
    public Vector3 firstPosition;
    public Vector3 targetPosition;
    public Vector3 targetRotation;

    Transform _transform;
    float targetScale;
    /// <summary>
    /// The change in x and y scale per second, so scale grows linearly over the move.
    /// </summary>
    public float co_drawScale;
    public float co_x;
    public float firstScale;
    public float co_y;
    /// <summary>
    /// The time remaining in the current move, reduced every frame by Update.
    /// </summary>
    float _moveTime;

    Vector3 _tempRotation, _tempPos, _tempScale;
    public float co_rotate;

    void Start()
    {
    }

    void Awake()
    {
        _transform = transform;
    }

    void Update()
    {
        if (isInGoToPosition)
        {
            _tempPos = _transform.position;
            _tempScale = _transform.localScale;
            // The countdown runs before the snap check, so the frame that brings it to 0 or below
            // is the one that snaps.
            _moveTime -= Time.deltaTime;

            _tempRotation = _transform.eulerAngles;
            _tempRotation.z += co_rotate * Time.deltaTime;
            _tempPos.x += co_x * Time.deltaTime;
            _tempPos.y += co_y * Time.deltaTime;
            _tempScale.x += co_drawScale * Time.deltaTime;
            _tempScale.y += co_drawScale * Time.deltaTime;
            _tempRotation = _transform.eulerAngles;
            _tempRotation.z += co_rotate * Time.deltaTime;

            // Only the position's x and y and the scale's x and y are forced to the target. The
            // position's z and the rotation keep whatever the rates produced.
            if (_moveTime <= 0)
            {
                _tempPos.x = targetPosition.x;
                _tempPos.y = targetPosition.y;
                _tempScale.x = targetScale;
                _tempScale.y = targetScale;
                isInGoToPosition = false;
            }

            _transform.eulerAngles = _tempRotation;
            _transform.localScale = _tempScale;
            _transform.position = _tempPos;
        }
    }

    /// <summary>
    /// 以指定的最终大小移动到指定的位置
    /// </summary>
    /// <param name="_endPosition">目标位置</param>
    /// <param name="scale">目标尺寸</param>
    /// <param name="moveTime">移动时间</param>
    public IEnumerator GoToPositionWithScale(Vector3 _endPosition, float scale, float moveTime,
        float endRotation = 0, bool isRotationChanged = true)
    {
        // This is an iterator, so nothing here runs until it is started as a coroutine or
        // enumerated.
        if (moveTime > 0)
        {
            isInGoToPosition = true;
            firstPosition = _transform.position;
            targetPosition = _endPosition;
            Vector3 startScale = transform.localScale;
            // A scale of -99 means the current x scale is kept as the target.
            if (scale == -99)
            {
                targetScale = startScale.x;
                scale = startScale.x;
            }

            targetScale = scale;
            // For example, scaling from 1 to 2 over 0.5 seconds gives a rate of 2 per second.
            co_drawScale = (scale - startScale.x) / moveTime;
            _moveTime = moveTime;

            // The position rates use only x and y, so z stays where it was during the move.
            co_x = (targetPosition.x - firstPosition.x) / moveTime;
            co_y = (targetPosition.y - firstPosition.y) / moveTime;

            // Targets above 270 are shifted by -360. For example, 300 becomes -60, so from z 0
            // over 0.5 seconds the rate is -120 degrees per second, a short turn the other way.
            if (endRotation > 270)
            {
                endRotation -= 360;
            }

            co_rotate = (endRotation - _transform.eulerAngles.z) / moveTime;
            if (!isRotationChanged)
            {
                // When the rotation is not meant to change, the rate is zeroed after it is
                // computed, so z stays unchanged.
                co_rotate = 0;
            }

            yield return new WaitForSeconds(moveTime);
            isInGoToPosition = false;
        }
        else
        {
            // With no time to animate, the position and x/y scale are set directly. The rotation
            // is not touched, and the flag is left as it was.
            transform.position = _endPosition;
            targetScale = scale == -99 ? transform.localScale.x : scale;
            _tempScale = transform.localScale;
            _tempScale.x = targetScale;
            _tempScale.y = targetScale;
            transform.localScale = _tempScale;
        }
    }
}
