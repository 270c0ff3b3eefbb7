/*
 * Holds a column's width, which AddTargetCol sets equal to its x scale.
 */
using UnityEngine;

public class StickColCtrl : MonoBehaviour
{
    public float width;
}
