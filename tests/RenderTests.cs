using System.Collections.Generic;
using Assets.Plugins.MaterialSet;
using Assets.Plugins.MobaEditor.Scripts.Lightmap;
using Assets.Target.App.Game.Utils;
using Plugins.MobaEditor.Scripts.Controller.Render;
using UnityEngine;
using Xunit;

public class RenderTests
{
    public RenderTests()
    {
        Host.Reset();
    }

    [Fact]
    public void MaterialControllerSwapsTheSlotShaderAtOnceAndThroughUpdate()
    {
        var model = new GameObject("model", typeof(MeshRenderer));
        var renderer = model.GetComponent<MeshRenderer>();
        renderer.sharedMaterials = new[] { Util.Mat("Std"), Util.Mat("Std") };
        var controller = new GameObject("controller").AddComponent<MaterialController>();
        controller.OriginalMat = Util.Mat("Std");
        controller.ReplaceMat = Util.Mat("Flash");
        controller.ReplaceMat.SetColor("_FlareColor", Color.white);
        controller.ReplacePos = 5;

        controller.ReplaceMaterial(model.transform);
        Assert.Equal(1, controller.ReplacePos);
        Assert.Same(controller.ReplaceMat.shader, renderer.materials[1].shader);
        Assert.Equal(Color.white, renderer.materials[1].GetColor("_FlareColor"));
        Assert.Equal(3f, renderer.materials[1].GetFloat("_Speed"));
        Assert.Same(controller.OriginalMat.shader, renderer.materials[0].shader);
        controller.RevertMaterial(model.transform);
        Assert.Same(controller.OriginalMat.shader, renderer.materials[1].shader);

        controller.AddReplaceTransform(model.transform);
        Host.Frame(0.1f);
        Assert.Same(controller.ReplaceMat.shader, renderer.materials[1].shader);
        controller.AddRevertTransform(model.transform);
        Host.Frame(0.1f);
        Assert.Same(controller.OriginalMat.shader, renderer.materials[1].shader);
    }

    [Fact]
    public void LightmapsLoadOnceOntoMatchingRenderersAndClear()
    {
        var scene = new GameObject("scene");
        scene.Child("a", typeof(MeshRenderer));
        scene.Child("b", typeof(MeshRenderer)).SetActive(false);
        var controller = scene.AddComponent<LightmapDataController>();
        controller.LightmapTextureList = new List<Texture2D> { new Texture2D(4, 4), new Texture2D(4, 4) };
        controller.LightmapSettingDataList = new List<LightmapSettingData> { new LightmapSettingData { LightmapIndex = 1 } };
        Assert.NotEmpty(controller.Load());
        Assert.Equal(2, LightmapSettings.lightmaps.Length);

        controller.LightmapSettingDataList.Add(new LightmapSettingData { LightmapIndex = 0, LightmapOffsetScale = new Vector4(0.5f, 0.5f, 0, 0) });
        Assert.Equal(string.Empty, controller.Load());
        var renderers = scene.GetComponentsInChildren<Renderer>(true);
        Assert.Equal(1, renderers[0].lightmapIndex);
        Assert.Equal(0.5f, renderers[1].lightmapScaleOffset.x);
        Assert.Same(controller.LightmapTextureList[1], LightmapSettings.lightmaps[1].lightmapColor);
        LightmapSettings.lightmaps = new LightmapData[0];
        Assert.Equal(string.Empty, controller.Load());
        Assert.Empty(LightmapSettings.lightmaps);

        LightmapManager.Instance.CurrentController = controller;
        LightmapManager.Instance.Clear();
        Assert.Null(LightmapManager.Instance.CurrentController);
    }

    [Fact]
    public void LoadSkyBoxSetsItsMaterialOnly()
    {
        var sky = Util.Mat("Skybox");
        var loader = new GameObject("sky").AddComponent<LoadSkyBox>();
        loader.Load();
        Assert.Null(RenderSettings.skybox);
        loader.With("m_Skybox", sky).Load();
        Assert.Same(sky, RenderSettings.skybox);
    }

    [Fact]
    public void RenderControllersCollectInTheEditorUpdateAndReset()
    {
        var projectile = new GameObject("projectile");
        var mesh = projectile.Child("mesh", typeof(MeshRenderer)).GetComponent<MeshRenderer>();
        var trail = projectile.Child("trail", typeof(TrailRenderer)).GetComponent<TrailRenderer>();
        var delayed = projectile.Child("delayed", typeof(ParticleSystem));
        delayed.tag = "DelayHide";
        var controller = projectile.AddComponent<ProjectileRenderController>();
        Host.Frame(0.1f);
        Host.Frame(0.1f);
        Assert.Equal(new[] { mesh }, controller.MeshRendererList);
        Assert.Equal(new[] { trail }, controller.TrailRendererList);
        Assert.Empty(controller.ParticleSystemList);
        Assert.Single(controller.DelayParticleSystemList);

        controller.ResetAllDelayRenderComponent(true);
        controller.ResetAllRenderComponent(false);
        Assert.False(mesh.enabled);
        Assert.False(trail.enabled);
        Assert.True(delayed.GetComponent<ParticleSystem>().isPlaying);

        var plain = delayed.AddComponent<BaseRenderController>();
        Host.Frame(0.1f);
        Assert.Single(plain.ParticleSystemList);
        Assert.Empty(plain.MeshRendererList);
    }

    [Fact]
    public void PerformenceLevelsShowTheirRenderers()
    {
        var controller = new GameObject("fx").AddComponent<PerformenceController>();
        var high = new GameObject("high", typeof(MeshRenderer)).GetComponent<MeshRenderer>();
        var all = new GameObject("all", typeof(MeshRenderer)).GetComponent<MeshRenderer>();
        controller.effectObjList.Add(new EffectObject { renderer = high, bMedium = false, bLow = false });
        controller.effectObjList.Add(new EffectObject { renderer = all });
        controller.ChangePerformenceType(2);
        Assert.False(high.enabled);
        Assert.True(all.enabled);
        controller.ChangePerformenceType(0);
        Assert.True(high.enabled);
        controller.ChangePerformenceType(1);
        controller.ChangePerformenceType(7);
        Assert.False(high.enabled);
    }
}
