/*
 * Keeps a fixed-point 2D position in a serialized field exposed through Position, plus a shadow
 * Transform reference.
 */
using System;
using UnityEngine;
[Serializable]
public class GemMineController : MonoBehaviour
{
    [SerializeField] private SC.Basic.FixNum.FixVec2 position;

    public SC.Basic.FixNum.FixVec2 Position { get { return position; } set { this.position = value; } }

    public Transform ShadowTrans;
}
