using System.Collections.Generic;
using System.Linq;
using Plugins.MobaEditor.Scripts.UIExtensions;
using UnityEngine;
using Xunit;

public class LoopScrollerViewTests
{
    public LoopScrollerViewTests()
    {
        Host.Reset();
    }

    [Fact]
    public void ItemsAreNamedPlacedFilledAndReindexedOnScroll()
    {
        var list = new GameObject("list", typeof(RectTransform));
        ((RectTransform)list.transform).sizeDelta = new Vector2(200, 120);
        var template = new GameObject("template", typeof(RectTransform), typeof(LoopScrollItem));
        template.SetActive(false);
        template.transform.SetParent(list.transform);
        var view = list.AddComponent<LoopScrollerView>();
        view.Template = template.GetComponent<LoopScrollItem>();
        var fills = new List<int>();
        view.OnUpdateItem = (item, index) => fills.Add(index);

        view.ItemCount = 20;
        var items = list.GetComponentsInChildren<LoopScrollItem>(true).Skip(1).ToArray();
        Assert.Equal(Enumerable.Range(0, 6).Select(i => "Item_00" + i), items.Select(i => i.name));
        Assert.All(items, i => Assert.Same(list.transform, i.transform.parent));
        Assert.Equal(new Vector3(-100, -20, 0), items[2].transform.localPosition);
        Assert.Equal(Enumerable.Range(0, 6), fills);

        fills.Clear();
        view.ScrollPosition = 90;
        Assert.Equal(new[] { 6, 7, 2, 3, 4, 5 }, items.Select(i => i.Index));
        Assert.Equal(new[] { 6, 7 }, fills);
        Assert.Equal("Item_006", items[0].name);
        Assert.Equal(new Vector3(-100, -90, 0), items[0].transform.localPosition);
        Assert.Equal(new Vector3(-100, 70, 0), items[2].transform.localPosition);

        fills.Clear();
        view.ItemCount = 3;
        Assert.Equal(new[] { true, true, true, false, false, false }, items.Select(i => i.gameObject.activeSelf));
        Assert.Equal(new[] { 0, 1, 2 }, fills);
    }

    [Fact]
    public void HiddenRowsAreShownBeforeTheyAreFilled()
    {
        var list = new GameObject("list", typeof(RectTransform));
        var template = new GameObject("template", typeof(RectTransform), typeof(LoopScrollItem));
        template.Child("label", typeof(UnityEngine.UI.Text));
        var view = list.AddComponent<LoopScrollerView>();
        view.Template = template.GetComponent<LoopScrollItem>();
        view.PoolSize = 5;
        view.OnUpdateItem = (item, index) => item.GetComponentInChildren<UnityEngine.UI.Text>().text = "entry " + index;

        view.ItemCount = 3;
        view.ItemCount = 9;
        var labels = list.GetComponentsInChildren<UnityEngine.UI.Text>();
        Assert.Equal(Enumerable.Range(0, 5).Select(i => "entry " + i), labels.Select(t => t.text));
    }
}
