using System;

namespace Assets.Plugins.MobaEditor.Scripts.Waypoints
{
    /// <summary>
    /// A junction's neighbour list as exported with the scene info.
    /// </summary>
    [Serializable]
    public class WayPointNeighbourInfoExportList
    {
    }
}
