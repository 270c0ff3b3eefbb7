/*
 * Moves a saw back and forth between two points without end, swapping the endpoints after each
 * pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClassicSawCtrl : MonoBehaviour {
    const float MoveSpeed = 1f;
    /// <summary>
    /// 一秒旋轉 360 度
    /// </summary>
    const float RotateSpeed = 360;

    float rotateSign = 1f;

	public void StartAnimate(Vector3 fromPos, Vector3 toPos)
    {
        StartCoroutine(CoroutineMove(fromPos, toPos));
    }

    IEnumerator CoroutineMove(Vector3 fromPos, Vector3 toPos)
    {
        transform.position = fromPos;
        // Duration equals distance, so the saw travels 1 unit per second: a 5-unit track takes 5
        // seconds each way.
        float duration = Vector3.Distance(fromPos, toPos);
        while (true)
        {
            float t = 0;
            rotateSign = MathUtil.GetSign(fromPos.x - toPos.x);
            while (t < duration)
            {
                t += Time.deltaTime;
                transform.position = Vector3.Lerp(fromPos, toPos, t / duration);
                yield return null;
            }

            MathUtil.Swap(ref fromPos, ref toPos);
        }
    }
}
