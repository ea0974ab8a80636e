/*
 * Stores per-map scene configuration on a MonoBehaviour: map id, name and path, rectangles for the
 * scene, the main battle area and the boundary, spawn points for each side, a coin position and a
 * list of intersection points. Each intersection point carries several positions, a list of facing
 * points and neighbour waypoint data, all marked for Unity serialization so the values persist
 * with the scene. Most members are plain get/set wrappers, and the intersection list is reached
 * only through index-based helpers. changeCameraType is the one method that acts on the scene: it
 * switches the main camera between an orthographic view and a top-down perspective view.
 */
using System;
using Assets.Plugins.MobaEditor.Scripts;
using Assets.Plugins.MobaEditor.Scripts.Waypoints;
using Assets.Plugins.SC.Basic.FixNum;
using SC.Basic.FixNum;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A spawn entry pairing a position with a forward direction, both stored as FixVec2 values.
/// </summary>
[Serializable]
public class BornPosition {
    [SerializeField] public FixVec2 Position;
    [SerializeField] public FixVec2 Forward;
}

[Serializable]
public class SceneInfoConfig : MonoBehaviour
{
    public enum CameraType
    {
        Perspective,
        Ortho
    };

    #region Data Field
    [SerializeField]
    public int mMapId;
    [SerializeField]
    public FixRect SceneSize;
    [SerializeField]
    public string mSceneName;
    [SerializeField]
    public string mScenePath;
    [SerializeField]
    private List<BornPosition> mAttackerPositions;
    [SerializeField]
    private List<BornPosition> mDefenderPositions;
    [SerializeField]
    private FixVec2 coinOut;
    [SerializeField]
    private FixRect mSceneMainBattleGround;
    [SerializeField]
    private FixRect mSceneBoundaryRect;
    [SerializeField]
    private List<SceneIntersectionConfig> mIntersetionPtList = new List<SceneIntersectionConfig> { };
    /// <summary>
    /// Not serialized, so the camera mode always resets to Ortho on load, even if the scene camera
    /// was left in perspective; changeCameraType then checks the camera itself.
    /// </summary>
    [NonSerialized]
    public CameraType mCameraType = CameraType.Ortho;

    /// <summary>
    /// Returns and stores the list itself rather than a copy, so editing the returned list edits
    /// this config directly.
    /// </summary>
    public List<BornPosition> AttackerPositions
    {
        get
        {
            return mAttackerPositions;
        }

        set
        {
            mAttackerPositions = value;
        }
    }

    public List<BornPosition> DefenderPositions
    {
        get
        {
            return mDefenderPositions;
        }

        set
        {
            mDefenderPositions = value;
        }
    }

    public FixVec2 CoinOut
    {
        get
        {
            return coinOut;
        }

        set
        {
            coinOut = value;
        }
    }

    public FixRect SceneMainBattleGround
    {
        get
        {
            return mSceneMainBattleGround;
        }

        set
        {
            mSceneMainBattleGround = value;
        }
    }

    public FixRect SceneBoundaryRect
    {
        get
        {
            return mSceneBoundaryRect;
        }

        set
        {
            mSceneBoundaryRect = value;
        }
    }
    #endregion

    #region mIntersetionPtList list control
    /// <summary>
    /// i is a zero-based position in the list; an index below 0, or at or past getDataCount(),
    /// makes List throw ArgumentOutOfRangeException.
    /// </summary>
    public SceneIntersectionConfig getIntersetionPt(int i)
    {
        return mIntersetionPtList[i];
    }

    /// <summary>
    /// Appends without checking for duplicates or null, so the same entry can appear more than
    /// once.
    /// </summary>
    public void addIntersetionPt(SceneIntersectionConfig elem)
    {
        mIntersetionPtList.Add(elem);
    }

    public void clearIntersetionPt()
    {
        mIntersetionPtList.Clear();
    }

    public int getDataCount()
    {
        return mIntersetionPtList.Count;
    }
    #endregion

    #region Scene Opetations
    /// <summary>
    /// Does nothing when the mode and the camera are unchanged, so repeated calls do not reset
    /// camera height or zoom. Requires a camera tagged MainCamera.
    /// </summary>
    public void changeCameraType(CameraType type)
    {
        if (mCameraType == type && Camera.main.orthographic == (type == CameraType.Ortho))
        {
            return;
        }
        // Updated before the switch, so later calls compare against the mode just applied.
        mCameraType = type;
        switch (type)
        {
            case CameraType.Perspective:
                Camera.main.orthographic = false;
                // Only the height changes. x and z are kept, so the perspective camera sits 16
                // units up over the same x,z point it was above before.
                Vector3 pos = Camera.main.transform.position;
                pos.y = 16;
                Camera.main.transform.position = pos;
                // Points straight down the negative y axis, which gives a top-down view in both
                // modes.
                Camera.main.transform.forward = new Vector3(0, -1, 0);
                break;
            case CameraType.Ortho:
                Camera.main.orthographic = true;
                // An orthographic size of 10 makes the view 20 world units tall; any earlier zoom
                // is discarded.
                Camera.main.orthographicSize = 10;
                Camera.main.transform.forward = new Vector3(0, -1, 0);
                break;
            default:
                break;
        }
    }
    #endregion
}

namespace Assets.Plugins.MobaEditor.Scripts
{
    /// <summary>
    /// An ordered list of FixVec2 points. The constructor creates an empty list, so points can be
    /// added to a new instance straight away.
    /// </summary>
    [Serializable]
    public class SceneInfoPathConfig
    {
        #region Data Field
        [SerializeField]
        private List<FixVec2> path;

        public SceneInfoPathConfig()
        {
            path = new List<FixVec2>();
        }
        #endregion

        #region path list control
        /// <summary>
        /// i is a zero-based position in the list; out-of-range values make List throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public FixVec2 getPathById(int i)
        {
            return path[i];
        }

        public void addPath(FixVec2 elem)
        {
            path.Add(elem);
        }

        public int getPathCount()
        {
            return path.Count;
        }
        #endregion
    }

    /// <summary>
    /// One intersection point. Each field gets its own new object at construction, so a fresh
    /// instance has non-null members; the property setters can still replace them, including with
    /// null.
    /// </summary>
    [Serializable]
    public class SceneIntersectionConfig
    {
        #region Data Field
        [SerializeField]
        private string mInterPtName;
        [SerializeField]
        private FixVec2 mInterPtPosition = new FixVec2();
        [SerializeField]
        private FixVec2 mInterPtOpenDoorPosition = new FixVec2();
        [SerializeField]
        private FixVec2 mInterPtOpenSkillPosition = new FixVec2();
        [SerializeField]
        private SceneInfoPathConfig mInterPtFaceList = new SceneInfoPathConfig();
        [SerializeField]
        private WayPointNeighbourInfoExportList mNeighbourList = new WayPointNeighbourInfoExportList();

        public string InterPtName
        {
            get
            {
                return mInterPtName;
            }

            set
            {
                mInterPtName = value;
            }
        }

        public FixVec2 InterPtPosition
        {
            get
            {
                return mInterPtPosition;
            }

            set
            {
                mInterPtPosition = value;
            }
        }

        public FixVec2 InterPtOpenDoorPosition
        {
            get
            {
                return mInterPtOpenDoorPosition;
            }

            set
            {
                mInterPtOpenDoorPosition = value;
            }
        }

        public FixVec2 InterPtOpenSkillPosition
        {
            get
            {
                return mInterPtOpenSkillPosition;
            }

            set
            {
                mInterPtOpenSkillPosition = value;
            }
        }

        /// <summary>
        /// Holds a SceneInfoPathConfig, so its points are read through getPathById and
        /// getPathCount.
        /// </summary>
        public SceneInfoPathConfig InterPtFaceList
        {
            get
            {
                return mInterPtFaceList;
            }

            set
            {
                mInterPtFaceList = value;
            }
        }

        public WayPointNeighbourInfoExportList NeighbourList
        {
            get
            {
                return mNeighbourList;
            }

            set
            {
                mNeighbourList = value;
            }
        }
        #endregion
    }

}
