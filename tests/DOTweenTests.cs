/*
 * Runs the camera shake, the gold-coin burst and the resource-collection effect frame by frame
 * through Host, then checks where their transforms end up and when their callbacks fire. Each test
 * starts from Host.Reset and a fixed Random seed, so every test builds its own scene and any
 * random offsets are the same from run to run.
 */
using System.Collections.Generic;
using System.Linq;
using Plugins.MobaEditor.Scripts.UIExtensions.Effect;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DOTweenTests
{
    public DOTweenTests()
    {
        Host.Reset();
        // The fixed seed makes any use of Random by the effects give the same values in every run,
        // so the range checks below do not flake.
        Random.InitState(7);
    }

    [Fact]
    public void ShakeCameraMovesTheCameraWithinStrengthAndPutsItBack()
    {
        var start = new Vector3(1, 2, 3);
        var camera = new GameObject("camera", typeof(Camera), typeof(CameraShaker));
        camera.transform.position = start;
        camera.GetComponent<CameraShaker>().ShakeCameraByLevel(CameraShaker.ShakeLevel.L3);
        float farthest = 0;
        // Six frames of 0.02s sample the shake while it runs. The farthest offset must pass 0.01
        // to show the camera moved and stay within 0.15, with 1e-5 of slack for float error.
        for (int i = 0; i < 6; i++)
        {
            Host.Frame(0.02f);
            farthest = Mathf.Max(farthest, Vector3.Distance(camera.transform.position, start));
        }
        Assert.InRange(farthest, 0.01f, 0.15f + 1e-5f);
        // Another 0.1s in 0.02s steps lets the shake finish, and then the camera must be back
        // exactly at its start.
        Host.Run(0.1f, 0.02f);
        Assert.Equal(start, camera.transform.position);
    }

    [Fact]
    public void GoldCoinsJumpOntoTheDiscAndResetHidesThem()
    {
        var origin = new Vector3(10, 2, -5);
        var gold = new GameObject("gold", typeof(GoldCoinExplodeAnimation)).GetComponent<GoldCoinExplodeAnimation>();
        gold.transform.position = origin;
        // The coins are parented under the effect and given to it through animators, which is how
        // ResetAnimation and Play reach them.
        gold.animators = Enumerable.Range(0, 5).Select(i =>
        {
            var coin = new GameObject("coin", typeof(Animator));
            coin.transform.SetParent(gold.transform);
            return coin.GetComponent<Animator>();
        }).ToArray();
        // The argument 2 shows up as each coin's local scale of (2,2,2), which is checked together
        // with the coins being hidden.
        gold.ResetAnimation(2);
        Assert.All(gold.animators, a => Assert.False(a.gameObject.activeSelf));
        Assert.All(gold.animators, a => Assert.Equal(Vector3.one * 2, a.transform.localScale));

        gold.Play();
        float highest = origin.y;
        // About 30 frames of 0.03s cover the jump. The highest y seen across all coins must clear
        // the start by 0.5 to prove there was an arc, and each coin must land back at the start
        // height within explodeRadius of the origin.
        for (float t = 0; t < 0.9f; t += 0.03f)
        {
            Host.Frame(0.03f);
            highest = Mathf.Max(highest, gold.animators.Max(a => a.transform.position.y));
        }
        Assert.True(highest > origin.y + 0.5f);
        foreach (var coin in gold.animators)
        {
            var position = coin.transform.position;
            Assert.True(coin.gameObject.activeSelf);
            Assert.Equal(origin.y, position.y, 4);
            Assert.InRange(Vector3.Distance(position, origin), 0.01f, gold.explodeRadius + 1e-4f);
        }
    }

    /// <summary>
    /// Builds an effect whose item template is a RectTransform with an Image child and whose target
    /// sits at (400,-300,0). One 0.01s frame runs before returning, so the effect's start-up work
    /// is done before Play is called.
    /// </summary>
    private static ResourceCollectionEffect MakeEffect(int precount)
    {
        var template = new GameObject("item", typeof(RectTransform));
        new GameObject("icon", typeof(Image)).transform.SetParent(template.transform);
        var target = new GameObject("target");
        target.transform.position = new Vector3(400, -300, 0);
        var effect = new GameObject("effect", typeof(RectTransform), typeof(ResourceCollectionEffect)).GetComponent<ResourceCollectionEffect>();
        effect.ResourceItem = (RectTransform)template.transform;
        effect.Precount = precount;
        effect.TargetTransform = target.transform;
        Host.Frame(0.01f);
        return effect;
    }

    [Theory]
    [InlineData(3)]
    [InlineData(5)]
    public void ResourceCollectionPlaysEveryPooledItemToTheTarget(int count)
    {
        var effect = MakeEffect(3);
        var errors = new List<string>();
        Application.LogCallback onLog = (text, stack, type) => { if (type == LogType.Error) errors.Add(text); };
        Application.logMessageReceived += onLog;
        int begun = 0, completed = 0;
        var finished = new List<int>();
        // With a pool of 3, a count of 5 must log exactly one error while only the 3 pooled items
        // play, as begun, finished and the parked first item show below.
        effect.Play(count, () => begun++, finished.Add, () => completed++);
        Application.logMessageReceived -= onLog;
        Assert.Equal(count > 3 ? 1 : 0, errors.Count);

        // Images go clear at once; each item's fade-in runs with its splash (0.3s), item 2's from 0.1s.
        var first = effect.transform.GetChild(0);
        Host.Frame(1 / 30f);
        Assert.Equal(0f, effect.transform.GetChild(2).GetComponentInChildren<Image>().color.a);
        Host.Run(0.15f);
        Assert.InRange(first.GetComponentInChildren<Image>().color.a, 0.2f, 0.8f);

        // Item 0: splash 0.3s, pause 0.3s, move 0.6s, then the pop.
        Host.Run(1.05f);
        Assert.Equal(effect.TargetTransform.position, first.position);
        Assert.Equal(1f, first.GetComponentInChildren<Image>().color.a, 4);

        // One more second lets the later items and the pop finish. Finished items are parked at
        // (9999,9999,9999) with zero scale.
        Host.Run(1f);
        Assert.Equal(3, begun);
        Assert.Equal(new[] { 0, 1, 2 }, finished);
        Assert.Equal(1, completed);
        Assert.Equal(new Vector3(9999, 9999, 9999), first.position);
        Assert.Equal(Vector3.zero, first.localScale);
    }

    [Fact]
    public void ResourceCollectionResetKillsTheSequencesAndParksItems()
    {
        var effect = MakeEffect(3);
        int calls = 0;
        // Every callback increments calls, so any callback that still fired after Reset would
        // leave a non-zero count.
        effect.Play(3, null, i => calls++, () => calls++);
        Host.Run(0.5f);
        effect.Reset();
        // Two seconds is well past the 1.2s one item takes, so a sequence that Reset missed would
        // have had time to call back.
        Host.Run(2f);
        Assert.Equal(0, calls);
        foreach (Transform item in effect.transform)
        {
            Assert.Equal(new Vector3(9999, 9999, 9999), item.position);
        }
    }
}
