/*
 * Tests an ActorController on a hero GameObject. The hero's Animator runs a controller with a
 * fixed set of float, int, trigger and bool parameters. The tests check which parameters the
 * actions write, how animation messages become C# events, the delayed win and lose flags, and how
 * the fat factors reach the materials. xUnit builds a new instance for each test, so the
 * constructor resets the host and rebuilds the hero every time.
 */
using System.Collections.Generic;
using Assets.Plugins.MobaEditor.Scripts.Controller;
using UnityEditor.Animations;
using UnityEngine;
using Xunit;

public class ActorControllerTests
{
    private readonly Animator mAnimator;
    private readonly ActorController mActor;

    public ActorControllerTests()
    {
        Host.Reset();
        var controller = new AnimatorController();
        foreach (var name in new[] { "ForwardVelocity", "StrafeVelocity", "MoveSpeed" })
        {
            controller.AddParameter(name, AnimatorControllerParameterType.Float);
        }
        controller.AddParameter("DeadType", AnimatorControllerParameterType.Int);
        controller.AddParameter("IsDead", AnimatorControllerParameterType.Trigger);
        controller.AddParameter("IsBattleEnd", AnimatorControllerParameterType.Trigger);
        controller.AddParameter("IsWin", AnimatorControllerParameterType.Bool);
        controller.AddParameter("IsLose", AnimatorControllerParameterType.Bool);
        var hero = new GameObject("hero");
        // The body child shares one material built by Util.Mat. The fat factor test reads this
        // renderer back through BodyRenderers.
        hero.Child("body", typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterial = Util.Mat("Hero", "_Obesity");
        mAnimator = hero.AddComponent<Animator>();
        mAnimator.runtimeAnimatorController = controller;
        mActor = hero.AddComponent<ActorController>();
    }

    [Fact]
    public void ActionsSetOnlyTheParametersTheControllerHasAndOnlyWhileActive()
    {
        var warnings = new List<string>();
        Application.LogCallback log = (text, stack, type) => warnings.Add(text);
        Application.logMessageReceived += log;
        // From the asserts below, the arguments (-1, 0.5) come out as ForwardVelocity -1 and
        // StrafeVelocity -0.5, with the strafe sign flipped, and MoveSpeed 1.
        mActor.PushMoveParameter(-1, 0.5f);
        mActor.Dead((DeadType)2);
        mActor.Build((BuildType)1);
        // The handler is removed before asserting, so that logging from later steps cannot reach
        // the list. The empty list checks that none of the three calls logged anything.
        Application.logMessageReceived -= log;

        Assert.Equal(-1f, mAnimator.GetFloat("ForwardVelocity"));
        Assert.Equal(-0.5f, mAnimator.GetFloat("StrafeVelocity"));
        Assert.Equal(1f, mAnimator.GetFloat("MoveSpeed"));
        Assert.Equal(2, mAnimator.GetInteger("DeadType"));
        Assert.True(mAnimator.GetBool("IsDead"));
        Assert.Empty(warnings);

        // Once the hero is inactive, a push must leave ForwardVelocity at the -1 written above.
        mActor.gameObject.SetActive(false);
        mActor.PushMoveParameter(1, 1);
        Assert.Equal(-1f, mAnimator.GetFloat("ForwardVelocity"));
    }

    [Fact]
    public void AnimationEventsBecomeTypedEvents()
    {
        DeadType dead = 0;
        int wins = 0;
        mActor.OnDeathBeginEvent += type => dead = type;
        mActor.OnWinEndEvent += () => wins++;
        // The argument 3 reaches the OnDeathBegin message handler, which raises OnDeathBeginEvent
        // with (DeadType)3.
        mActor.SendMessage("OnDeathBegin", 3);
        mActor.SendMessage("OnWinEnd");
        Assert.Equal((DeadType)3, dead);
        Assert.Equal(1, wins);
    }

    [Fact]
    public void WinAndLoseFlipAfterTheirDelayUnlessReset()
    {
        mActor.Win(0.5f);
        Assert.True(mAnimator.GetBool("IsBattleEnd"));
        // Runs of 0.4 and then 0.2 put the total at 0.6, so IsWin is checked once before and once
        // after the 0.5 delay.
        Host.Run(0.4f, 0.1f);
        Assert.False(mAnimator.GetBool("IsWin"));
        Host.Run(0.2f, 0.1f);
        Assert.True(mAnimator.GetBool("IsWin"));

        mActor.Lose(0.5f);
        // Reset comes before the delay ends. The pending Lose must never set IsLose, and IsWin and
        // IsBattleEnd from the earlier Win must be cleared too.
        mActor.Reset();
        Host.Run(1f, 0.1f);
        Assert.False(mAnimator.GetBool("IsLose"));
        Assert.False(mAnimator.GetBool("IsWin"));
        Assert.False(mAnimator.GetBool("IsBattleEnd"));
    }

    [Fact]
    public void FatFactorsReachBodyAndWeaponOnTheirOwnMaterials()
    {
        mActor.With("m_GameFatFactor", 0.7f).With("m_UIFatFactor", 0.3f);
        var weapon = new GameObject("weapon", typeof(MeshRenderer));
        var shared = Util.Mat("Weapon", "_Obesity");
        weapon.GetComponent<MeshRenderer>().sharedMaterial = shared;
        var body = mActor.BodyRenderers[0];

        mActor.setHeroState_Game();
        mActor.SwitchModelState_Game(weapon);
        Assert.Equal(0.7f, body.material.GetFloat("_Obesity"));
        Assert.Equal(0.7f, weapon.GetComponent<MeshRenderer>().material.GetFloat("_Obesity"));
        // The fat factor was written through renderer.material, so it went to a per-renderer copy
        // and the shared weapon material keeps 0.
        Assert.Equal(0f, shared.GetFloat("_Obesity"));

        mActor.SwitchModelState_UI(weapon);
        Assert.Equal(0.3f, body.material.GetFloat("_Obesity"));
        Assert.Equal(0.3f, weapon.GetComponent<MeshRenderer>().material.GetFloat("_Obesity"));
    }
}
