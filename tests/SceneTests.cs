/*
 * Checks three helpers. SceneInfoConfig switches the main camera between orthographic and
 * perspective and keeps a list of junctions. A transform search and a visit walk the hierarchy.
 * GetClipLength reads clip lengths from an Animator.
 */
using System.Collections.Generic;
using Assets.Plugins.MobaEditor.Scripts;
using Plugins.MobaEditor.Scripts.BasicExtension;
using UnityEditor.Animations;
using UnityEngine;
using Xunit;

public class SceneTests
{
    public SceneTests()
    {
        Host.Reset();
    }

    [Fact]
    public void SceneInfoConfigSwitchesTheMainCameraAndKeepsItsJunctions()
    {
        var camera = new GameObject("camera", typeof(Camera)) { tag = "MainCamera" }.GetComponent<Camera>();
        camera.transform.position = new Vector3(2, 30, 4);
        var config = new GameObject("scene").AddComponent<SceneInfoConfig>();

        // The camera starts at height 30. Going perspective must bring it to (2,16,4) looking
        // straight down, keeping its x and z, and going back to ortho sets size 10.
        config.changeCameraType(SceneInfoConfig.CameraType.Ortho);
        Assert.True(camera.orthographic);
        config.changeCameraType(SceneInfoConfig.CameraType.Perspective);
        Assert.False(camera.orthographic);
        Assert.Equal(new Vector3(2, 16, 4), camera.transform.position);
        Assert.Equal(Vector3.down, camera.transform.forward);
        config.changeCameraType(SceneInfoConfig.CameraType.Ortho);
        Assert.True(camera.orthographic);
        Assert.Equal(10, camera.orthographicSize);

        // The list holds the junction by reference, so getIntersetionPt returns the very object
        // that was added.
        var junction = new SceneIntersectionConfig { InterPtName = "mid" };
        config.addIntersetionPt(junction);
        Assert.Equal(1, config.getDataCount());
        Assert.Same(junction, config.getIntersetionPt(0));
        Assert.NotNull(junction.NeighbourList);
        config.clearIntersetionPt();
        Assert.Equal(0, config.getDataCount());
    }

    [Fact]
    public void TransformExtFindsAndVisitsParentsBeforeChildren()
    {
        var root = new GameObject("root");
        root.Child("a").Child("deep");
        root.Child("b");
        Assert.Equal("deep", root.transform.FindChildByName("deep").name);
        Assert.Null(root.transform.FindChildByName("none"));
        var names = new List<string>();
        root.transform.ExecuteActionForAllTransform(t => names.Add(t.name));
        // The order root, a, deep, b shows a depth-first walk: each node is handled before its
        // children, and a's whole branch is finished before b.
        Assert.Equal(new[] { "root", "a", "deep", "b" }, names);
    }

    [Fact]
    public void AnimatorExtReadsClipLengths()
    {
        var controller = new AnimatorController();
        controller.AddMotion(new AnimationClip { name = "run", length = 1.5f });
        var animator = new GameObject("hero").AddComponent<Animator>();
        // -1 stands for no length. It comes back with no controller, for an unknown clip, and for
        // a null animator, which the extension method accepts without throwing.
        Assert.Equal(-1f, animator.GetClipLength("run"));
        animator.runtimeAnimatorController = controller;
        Assert.Equal(1.5f, animator.GetClipLength("run"));
        Assert.Equal(-1f, animator.GetClipLength("jump"));
        Assert.Equal(-1f, ((Animator)null).GetClipLength("run"));
    }
}
