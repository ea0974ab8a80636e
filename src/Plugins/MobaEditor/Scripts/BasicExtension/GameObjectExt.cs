/*
 * Empty MonoBehaviour component with no fields or methods.
 */
using UnityEngine;

namespace Plugins.MobaEditor.Scripts.BasicExtension
{
    public class GameObjectExt : MonoBehaviour
    {
    }

}
