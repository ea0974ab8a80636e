/*
 * Small checks on three utilities: the per-type cache behind ToStringEx for enums and types,
 * record reuse in EdgeDataCache, and the vertex span of a text Line.
 */
using System.Collections.Generic;
using Assets.Plugins.FieldOfView.Scripts;
using Assets.Plugins.MobaEditor.Scripts.BasicExtension;
using Assets.Plugins.MobaEditor.Scripts.Config;
using Plugins.MobaEditor.Scripts.AssetBundle;
using Plugins.MobaEditor.Scripts.UIExtensions;
using Xunit;

public class BasicTests
{
    [Fact]
    public void ToStringExCachesPerTypeAndValue()
    {
        Assert.Equal("hero", ManifestType.hero.ToStringEx());
        Assert.Same(ManifestType.hero.ToStringEx(), ManifestType.hero.ToStringEx());
        Assert.Equal("audiosource", ManifestType.audiosource.ToStringEx());
        Assert.Equal("Default", HeroConfig.WeaponConfigName.Default.ToStringEx()); // same value 1, other type
        Assert.Equal(typeof(List<int>).ToString(), typeof(List<int>).ToStringEx());
        Assert.Same(typeof(List<int>).ToStringEx(), typeof(List<int>).ToStringEx());
    }

    [Fact]
    public void EdgeDataCacheHandsBackTheSameRecordsAfterRecycle()
    {
        var cache = new EdgeDataCache();
        var first = new HashSet<EdgeData> { cache.getAEdgeData(), cache.getAEdgeData() };
        // One recycle call for each record handed out puts both back. The next two gets return the
        // same pair, and a third get must make a new record.
        cache.recycleEdgeData();
        cache.recycleEdgeData();
        var again = new HashSet<EdgeData> { cache.getAEdgeData(), cache.getAEdgeData() };
        Assert.Equal(2, first.Count);
        Assert.True(first.SetEquals(again));
        Assert.DoesNotContain(cache.getAEdgeData(), first);
    }

    [Fact]
    public void LineSpansSixVerticesPerCharacter()
    {
        var line = new Line(12, 3);
        // Three characters at six vertices each make 18 vertices, so the range runs from 12 to 12
        // + 18 - 1 = 29.
        Assert.Equal((12, 29, 18), (line.StartVertexIndex, line.EndVertexIndex, line.VertexCount));
    }
}
