/*
 * Checks how EffectBind places and times an effect, both when EffectPlay plays it for a hero's
 * attack clip and when it is played directly. It also checks that its tinting reaches particles
 * and trails, and how the FiniteTime timer counts. Time passes only through Host.Frame and
 * Host.Run, so every delay below is counted in those steps.
 */
using UnityEditor.Animations;
using UnityEngine;
using UT_Core;
using UT_Utility;
using Xunit;

public class EffectTests
{
    public EffectTests()
    {
        Host.Reset();
    }

    /// <summary>A hero whose "attack" plays a follow effect bound to its hand, 1 above it.</summary>
    static EffectPlay Hero(out GameObject hand, out EffectBind bind, out ParticleSystem particles)
    {
        var root = new GameObject("hero");
        // The bone is named Hand but the bind asks for hand, so bone can only come out equal to
        // this transform if the lookup ignores case.
        hand = root.Child("model").Child("Hand");
        var controller = new AnimatorController();
        controller.AddMotion(new AnimationClip { name = "attack" });
        root.transform.Find("model").gameObject.AddComponent<Animator>().runtimeAnimatorController = controller;
        var play = root.AddComponent<EffectPlay>();

        var fx = new GameObject("fx");
        particles = fx.Child("spark", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        bind = fx.AddComponent<EffectBind>();
        bind.bindType = BindType.follow;
        bind.boneName = "hand";
        bind.positionOffset = new Vector3(0, 1, 0);
        bind.delay = 0.2f;
        bind.duration = 0.5f;
        // Registers fx under the attack clip, so that Play("attack") starts both the animation and
        // this effect.
        play["attack"] = fx.transform;
        return play;
    }

    [Fact]
    public void PlayedEffectWaitsItsDelayThenFollowsTheBoneForItsDuration()
    {
        var play = Hero(out var hand, out var bind, out var particles);
        var fx = bind.gameObject;

        play.Play("attack");
        Assert.True(play.animator.GetCurrentAnimatorStateInfo(0).IsName("attack"));
        Assert.Same(hand.transform, bind.bone);
        // At 0.1s the run is inside the 0.2s delay, so the particles are still off. 0.15s more
        // reaches 0.25s, which is past the delay.
        Host.Run(0.1f, 0.05f);
        Assert.False(particles.isPlaying);
        Host.Run(0.15f, 0.05f);
        Assert.True(particles.isPlaying);

        // Following adds positionOffset to the bone each frame, so the hand at (3,0,4) puts fx at
        // (3,1,4).
        hand.transform.position = new Vector3(3, 0, 4);
        Host.Frame(0.05f);
        Assert.Equal(new Vector3(3, 1, 4), fx.transform.position);
        // The run reaches 0.8s, beyond 0.2s of delay plus 0.5s of duration, so the bind has ended.
        // Moving the hand afterwards leaves fx where it was.
        Host.Run(0.5f, 0.05f);
        Assert.True(bind.isEnd);
        hand.transform.position = Vector3.zero;
        Host.Frame(0.05f);
        Assert.Equal(new Vector3(3, 1, 4), fx.transform.position);
    }

    [Fact]
    public void EffectPlayedAgainAfterItsEndWaitsItsDelayAndFollowsAgain()
    {
        var play = Hero(out var hand, out var bind, out var particles);
        play.Play("attack");
        Host.Run(1f, 0.05f);
        Assert.True(bind.isEnd);
        // Stopping the particles here means the later isPlaying check can only pass if the second
        // play starts them again.
        particles.Stop();

        play.Play("attack");
        // The hand moves while the second delay is still running. Once that delay is over at 0.3s
        // the bind follows the hand again, giving (2,1,0).
        hand.transform.position = new Vector3(2, 0, 0);
        Host.Run(0.1f, 0.05f);
        Assert.False(bind.isEnd);
        Assert.False(particles.isPlaying);
        Host.Run(0.2f, 0.05f);
        Assert.True(particles.isPlaying);
        Assert.Equal(new Vector3(2, 1, 0), bind.transform.position);
    }

    [Fact]
    public void PositionBindIsPlacedOnceAtTheTarget()
    {
        var target = new GameObject("target").transform;
        target.position = new Vector3(1, 2, 3);
        target.eulerAngles = new Vector3(0, 90, 0);
        var bind = new GameObject("fx").AddComponent<EffectBind>();
        bind.bindType = BindType.position;
        bind.rotateOffset = new Vector3(0, 10, 0);
        bind.Play(target);
        Assert.Equal(new Vector3(1, 2, 3), bind.transform.position);
        // The target's yaw of 90 plus rotateOffset of 10 gives 100. positionOffset is left at
        // zero, so the position equals the target's.
        Assert.Equal(100, bind.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void SetColorTintsParticlesAndTrails()
    {
        var fx = new GameObject("fx");
        var spark = fx.Child("spark", typeof(ParticleSystem));
        // The spark gets a Particle material, so the tint can be read back through its renderer's
        // material.
        spark.GetComponent<Renderer>().sharedMaterial = Util.Mat("Particle");
        var trail = fx.Child("trail", typeof(TrailRenderer)).GetComponent<TrailRenderer>();
        var red = new Color(1, 0, 0);
        fx.AddComponent<EffectBind>().SetColor(red);
        Assert.Equal(red, spark.GetComponent<ParticleSystem>().main.startColor.color);
        Assert.Equal(red, spark.GetComponent<Renderer>().material.color);
        Assert.Equal(red, trail.startColor);
        Assert.Equal(red, trail.endColor);
    }

    [Fact]
    public void FiniteTimeCountsOnlyWhileRunning()
    {
        var timer = new FiniteTime();
        Assert.True(timer.isEnd);
        // With a 1s limit, counting 0.4s and then pausing for 1s leaves 0.6s of rest. After
        // Resume, 0.5s more makes progress 0.9, and 0.2s more ends the timer.
        timer.Start(1, 0, false);
        Host.Run(0.4f, 0.1f);
        timer.Pause();
        Host.Run(1f, 0.1f);
        Assert.Equal(0.6f, timer.restTime, 3);
        Assert.False(timer.isEnd);
        timer.Resume();
        Host.Run(0.5f, 0.1f);
        Assert.Equal(0.9f, timer.progress, 3);
        Host.Run(0.2f, 0.1f);
        Assert.True(timer.isEnd);

        // Without a limit the run time is not capped, from the start or through a pause.
        timer.Start(-1, 2, false);
        Host.Run(5f, 1f);
        Assert.False(timer.isEnd);
        Assert.Equal(-1, timer.restTime);
        // The second argument counts as time already passed, so 2 + 5 = 7.
        Assert.Equal(7, timer.passTime, 3);
        timer.Pause();
        Host.Run(1f, 1f);
        timer.Resume();
        Host.Run(1f, 1f);
        // The paused second adds nothing, so 7 + 1 = 8.
        Assert.Equal(8, timer.passTime, 3);
        timer.Stop();
        Assert.True(timer.isEnd);
        Assert.Equal(0, timer.progress);
    }
}
