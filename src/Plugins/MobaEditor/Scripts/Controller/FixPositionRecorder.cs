/*
 * Stores a fixed-point 3D position as three serialized ints so Unity can save it. FixPosition
 * builds each Fix from those ints, and its setter writes back each component's Raw value.
 */
using SC.Basic.FixNum;
using UnityEngine;
namespace Plugins.MobaEditor.Scripts.Controller
{
    public class FixPositionRecorder : MonoBehaviour
    {
        [SerializeField] public int xRaw;
        [SerializeField] public int yRaw;
        [SerializeField] public int zRaw;
        public FixVec3 FixPosition
        {
            get
            {
                return new FixVec3(new Fix(xRaw),new Fix(yRaw),new Fix(zRaw));
            }
            set {
                this.xRaw = value.X.Raw;
                this.yRaw = value.Y.Raw;
                this.zRaw = value.Z.Raw;
            }
        }
    }
}
