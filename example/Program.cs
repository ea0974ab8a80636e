/*
 * Wires a hero for animation, effects and shadow together with a shaking main camera, then steps
 * sixty frames. The objects share state only through references set here: EffectPlay maps "attack"
 * to the muzzle, EffectBind names the hero's hand, and ShadowGenerator holds the quad's renderer
 * and mesh. All wiring comes before the loop, and each game call comes before that frame's step.
 */
using System;
using Assets.Plugins.MobaEditor.Scripts.Controller;
using UnityEditor.Animations;
using UnityEngine;
using UnityEngine.Rendering;
using UT_Core;
using UT_Utility;

/// <summary>
/// Plays the host's part: builds one small scene in code, as a Unity scene would hold the scripts,
/// runs the frame loop while game code calls a few of the scripts, and prints what they did.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Seeding Unity's random generator makes any random draws during the run come out the same
        // on every run.
        UnityEngine.Random.InitState(1);

        // A main camera that the CameraShaker shakes.
        var mainCamera = new GameObject("Main Camera", typeof(Camera), typeof(CameraShaker)) { tag = "MainCamera" };
        mainCamera.transform.position = new Vector3(0, 10, -10);
        mainCamera.transform.forward = new Vector3(0, -1, 1);

        // A hero: its model, its animator with the controller's parameters and clips, its controller.
        var controller = new AnimatorController();
        // Unity's Animator keeps only parameters declared on its controller, so every name the
        // game calls set or the printout reads must be added here.
        foreach (var name in new[] { "ForwardVelocity", "StrafeVelocity", "MoveSpeed" })
        {
            controller.AddParameter(name, AnimatorControllerParameterType.Float);
        }
        controller.AddParameter("WeaponType", AnimatorControllerParameterType.Int);
        controller.AddParameter("WeaponFire", AnimatorControllerParameterType.Trigger);
        controller.AddParameter("IsBattleEnd", AnimatorControllerParameterType.Trigger);
        controller.AddParameter("IsWin", AnimatorControllerParameterType.Bool);
        controller.AddMotion(new AnimationClip { name = "attack", length = 0.8f });
        var hero = new GameObject("hero");
        var body = Child(hero, "body", typeof(MeshRenderer)).GetComponent<MeshRenderer>();
        body.sharedMaterial = new Material(Shader.Find("Hero/Body", "_Obesity", "_Opacity"));
        body.sharedMaterial.SetFloat("_Opacity", 1);
        var hand = Child(hero, "Hand");
        hand.transform.localPosition = new Vector3(0.5f, 1, 0);
        var animator = hero.AddComponent<Animator>();
        animator.runtimeAnimatorController = controller;
        var actor = hero.AddComponent<ActorController>();
        hero.AddComponent<EffectPlay>();

        // A muzzle effect that follows the hand.
        var muzzle = new GameObject("muzzle");
        var spark = Child(muzzle, "spark", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        var bind = muzzle.AddComponent<EffectBind>();
        bind.bindType = BindType.follow;
        bind.boneName = "hand";
        // Play runs at frame 1 before that frame's step, so the frame 5 check comes after four
        // steps, 4/30 ≈ 0.133 s, and the final check after 59 steps, about 1.97 s, well past this
        // delay plus the 0.6 duration, 0.7 s.
        bind.delay = 0.1f;
        bind.duration = 0.6f;
        // Indexing EffectPlay by name binds "attack" to the muzzle; the Play("attack") call at
        // frame 1 uses this key.
        hero.GetComponent<EffectPlay>()["attack"] = muzzle.transform;

        // The shadow generator with its shadow camera and quad.
        var quad = new GameObject("ShadowQuad", typeof(MeshFilter), typeof(MeshRenderer));
        quad.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Effect/ShadowOrth_Blurv3"));
        var shadow = new GameObject("ShadowGenerator").AddComponent<ShadowGenerator>();
        shadow.shadowCamera = new GameObject("ShadowCamera", typeof(Camera)).GetComponent<Camera>();
        shadow.shadowQuadObj = quad;
        shadow.shadowQuad = quad.GetComponent<MeshRenderer>();
        shadow.shadowMesh = quad.GetComponent<MeshFilter>();
        shadow.shadowMat = new Material(Shader.Find("Effect/Shadow"));

        // Subscribed before the loop, so the weapon-begin message sent at frame 5 can be printed.
        actor.OnWeaponBeginEvent += type => Console.WriteLine("  animation event: weapon begin, type " + (int)type);

        // Game code over two seconds of frames.
        ShadowGenerator.AddRenderObject(hero);
        for (int frame = 0; frame < 60; frame++)
        {
            if (frame == 1)
            {
                actor.PushMoveParameter(1, 0.5f);
                // HeroWeaponType declares no named values, so the kind goes in as a cast int; the
                // printout reads WeaponType back as an int.
                actor.WeaponFire((HeroWeaponType)2);
                hero.GetComponent<EffectPlay>().Play("attack");
                mainCamera.GetComponent<CameraShaker>().ShakeCameraByLevel(CameraShaker.ShakeLevel.L3);
            }
            if (frame == 2)
            {
                Console.WriteLine("frame 2: camera shaken to " + mainCamera.transform.position);
            }
            if (frame == 5)
            {
                // SendMessage calls any method named OnWeaponBegin on the hero's components with
                // the argument 2, as an animation event would.
                hero.SendMessage("OnWeaponBegin", 2);
                Console.WriteLine("frame 5: spark playing: " + spark.isPlaying + ", muzzle at " + muzzle.transform.position);
            }
            if (frame == 10)
            {
                hero.transform.position = new Vector3(2, 0, 1);
                actor.Win(0.5f);
            }
            // Each step advances 1/30 s, so the 60 steps make two seconds.
            Host.Frame(1f / 30);
        }

        Console.WriteLine("after 2 s:");
        Console.WriteLine("  animator: ForwardVelocity " + animator.GetFloat("ForwardVelocity") + ", StrafeVelocity " + animator.GetFloat("StrafeVelocity")
            + ", WeaponType " + animator.GetInteger("WeaponType") + ", IsWin " + animator.GetBool("IsWin")
            + ", state attack: " + animator.GetCurrentAnimatorStateInfo(0).IsName("attack"));
        Console.WriteLine("  camera back at " + mainCamera.transform.position);
        Console.WriteLine("  muzzle effect ended: " + bind.isEnd + ", spark playing: " + spark.isPlaying);
        Console.WriteLine("  shadow quad at " + quad.transform.position + ", " + shadow.shadowMesh.mesh.vertices.Length + " vertices, first " + shadow.shadowMesh.mesh.vertices[0]);
        // Index 0 is the first command buffer each camera holds at AfterForwardOpaque; the
        // printout counts its recorded draws.
        Console.WriteLine("  shadow draws: " + shadow.shadowCamera.GetCommandBuffers(CameraEvent.AfterForwardOpaque)[0].draws.Count
            + " caster renderer(s), main camera draws the quad: " + (mainCamera.GetComponent<Camera>().GetCommandBuffers(CameraEvent.AfterForwardOpaque)[0].draws.Count == 1));
        Host.Reset();
    }

    /// <summary>
    /// Parenting with worldPositionStays false keeps the new child's local pose, so it starts at
    /// its parent's origin.
    /// </summary>
    private static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var child = new GameObject(name, components);
        child.transform.SetParent(parent.transform, false);
        return child;
    }
}
