/*
 * Holds a two-element int array, FixPosotion, editable in the Inspector.
 */
using UnityEngine;

namespace Assets.Plugins.MobaEditor.Scripts.Controller
{
    public class MuzzleContainer : MonoBehaviour
    {
        [SerializeField]
        public int[] FixPosotion = new int[2];
    }
}
