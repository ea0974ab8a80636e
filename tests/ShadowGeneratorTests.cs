/*
 * Builds a scene with a main camera looking down at 45 degrees, a separate shadow camera and a
 * quad, all wired into a ShadowGenerator. It then checks that caster bodies are drawn through the
 * shadow camera's command buffer and the quad through the main camera's. The quad's mesh must lie
 * around the casters, and both buffers must empty when no caster is in view. Each test rebuilds
 * the scene after Host.Reset, and the fields hold it for the helpers.
 */
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

public class ShadowGeneratorTests
{
    private readonly Camera main;
    private readonly Camera shadowCamera;
    private readonly GameObject quad;
    private readonly ShadowGenerator generator;

    public ShadowGeneratorTests()
    {
        Host.Reset();
        main = new GameObject("main", typeof(Camera)) { tag = "MainCamera" }.GetComponent<Camera>();
        main.transform.position = new Vector3(0, 10, -10);
        // From (0,10,-10) along (0,-1,1) the view meets the ground at z 0, where the quad is
        // expected to lie.
        main.transform.forward = new Vector3(0, -1, 1);
        shadowCamera = new GameObject("shadowCamera", typeof(Camera)).GetComponent<Camera>();
        quad = new GameObject("quad", typeof(MeshFilter), typeof(MeshRenderer));
        quad.GetComponent<MeshRenderer>().sharedMaterial = Util.Mat("ShadowOrth");
        generator = new GameObject("shadow").AddComponent<ShadowGenerator>();
        generator.shadowCamera = shadowCamera;
        generator.shadowQuadObj = quad;
        generator.shadowQuad = quad.GetComponent<MeshRenderer>();
        generator.shadowMesh = quad.GetComponent<MeshFilter>();
        generator.shadowMat = Util.Mat("Shadow");
    }

    private static GameObject Caster(string name, Vector3 position)
    {
        var caster = new GameObject(name);
        // Only the body child has a renderer, and its material's shader declares _Opacity. The
        // shadow draws are expected to name this renderer.
        caster.Child("body", typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterial = Util.Mat("Hero", "_Opacity");
        caster.transform.position = position;
        return caster;
    }

    private static MeshRenderer Body(GameObject caster)
    {
        return caster.transform.Find("body").GetComponent<MeshRenderer>();
    }

    private CommandBuffer ShadowBuffer()
    {
        // Index 0 expects the generator to have added exactly one buffer at this event.
        return shadowCamera.GetCommandBuffers(CameraEvent.AfterForwardOpaque)[0];
    }

    [Fact]
    public void CastersInTheBandGetAQuadAndDrawsOutOfItNone()
    {
        var hero = Caster("hero", new Vector3(1, 0, 2));
        ShadowGenerator.AddRenderObject(hero);
        // The first frame turns the shadow camera to the main one's view; the second places the quad.
        Host.Frame(0.04f);
        Host.Frame(0.04f);

        var mainBuffer = main.GetCommandBuffers(CameraEvent.AfterForwardOpaque)[0];
        var shadowBuffer = ShadowBuffer();
        Assert.Single(mainBuffer.draws);
        Assert.Same(generator.shadowQuad, mainBuffer.draws[0].Key);
        Assert.Same(Body(hero), Assert.Single(shadowBuffer.draws).Key);
        Assert.Same(generator.textureOrginal, shadowCamera.targetTexture);
        Assert.Equal(1280, generator.textureOrginal.width);
        // The quad lies where the main camera looks at the ground, and the caster's corners around it.
        Assert.Equal(main.transform.position, shadowCamera.transform.position);
        Assert.Equal(0, quad.transform.position.z, 1);
        var mesh = generator.shadowMesh.mesh;
        Assert.Equal(4, mesh.vertices.Length);
        Assert.Equal(new[] { 1, 0, 2, 1, 2, 3 }, mesh.triangles);
        Assert.Equal(1.33f, mesh.vertices[0].x, 2);
        Assert.Equal(2.1f, mesh.vertices[0].z, 1);
        Assert.True(generator.shadowQuad.enabled);

        // At z 30 the caster is out of the covered area. The quad is then disabled, and both
        // buffers are emptied but kept, since the same references are checked.
        hero.transform.position = new Vector3(1, 0, 30);
        Host.Frame(0.04f);
        Assert.False(generator.shadowQuad.enabled);
        Assert.Empty(mainBuffer.draws);
        Assert.Empty(shadowBuffer.draws);
    }

    [Fact]
    public void EnabledAgainItDrawsIntoItsTextureOnceMore()
    {
        var hero = Caster("hero", new Vector3(1, 0, 2));
        // Adding to DefaultRenderObj instead of calling AddRenderObject covers the other way a
        // caster is registered.
        generator.DefaultRenderObj.Add(hero);
        Host.Frame(0.04f);
        generator.enabled = false;
        Assert.Empty(main.GetCommandBuffers(CameraEvent.AfterForwardOpaque));

        // Two frames again, one to aim the shadow camera and one to place the quad, before the
        // buffers and texture are checked.
        generator.enabled = true;
        Host.Frame(0.04f);
        Host.Frame(0.04f);
        Assert.NotNull(generator.textureOrginal);
        Assert.Same(generator.textureOrginal, shadowCamera.targetTexture);
        var mainBuffer = Assert.Single(main.GetCommandBuffers(CameraEvent.AfterForwardOpaque));
        Assert.Same(generator.shadowQuad, Assert.Single(mainBuffer.draws).Key);
        Assert.Same(Body(hero), Assert.Single(ShadowBuffer().draws).Key);
    }
}
