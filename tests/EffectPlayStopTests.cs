using UnityEditor.Animations;
using UnityEngine;
using UT_Core;
using UT_Utility;
using Xunit;

public class EffectPlayStopTests
{
    public EffectPlayStopTests()
    {
        Host.Reset();
    }

    [Fact]
    public void StopStopsTheBoundEffectWhichIsNoLongerRefreshed()
    {
        var hero = new GameObject("hero");
        var model = new GameObject("model", typeof(Animator));
        model.transform.SetParent(hero.transform);
        var controller = new AnimatorController();
        controller.AddMotion(new AnimationClip { name = "attack" });
        model.GetComponent<Animator>().runtimeAnimatorController = controller;
        var play = hero.AddComponent<EffectPlay>();
        var fx = new GameObject("fx");
        var sparks = new GameObject("sparks", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        sparks.transform.SetParent(fx.transform);
        var bind = fx.AddComponent<EffectBind>();
        bind.bindType = BindType.follow;
        // The bone is looked up by name; here it is the model object itself.
        bind.boneName = "model";
        bind.duration = 5;
        // The indexer binds the effect to the clip named "attack".
        play["attack"] = fx.transform;

        play.Play("attack");
        model.transform.position = new Vector3(1, 0, 0);
        Host.Frame(0.1f);
        Assert.True(sparks.isPlaying);
        Assert.Equal(new Vector3(1, 0, 0), fx.transform.position);

        // Stop halts the particles and the following, even though 5 s of duration remain.
        play.Stop("attack");
        model.transform.position = new Vector3(2, 0, 0);
        Host.Run(1);
        Assert.False(sparks.isPlaying);
        Assert.Equal(new Vector3(1, 0, 0), fx.transform.position);
    }
}
