/*
 * Checks three UI components against the shared Input and frame clock. DragableObject scales on
 * press and follows the pointer only vertically. GraphicColorSetter grays its targets through one
 * shared copy of the material. NumTextAnimator eases the number it shows.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class UITests
{
    public UITests()
    {
        Host.Reset();
    }

    [Fact]
    public void DragableObjectFollowsThePointerUpAndDownAndPresses()
    {
        // An overlay canvas centred on an 800x600 screen, at half scale.
        var canvas = new GameObject("canvas", typeof(RectTransform));
        canvas.transform.position = new Vector3(400, 300, 0);
        canvas.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        var handle = canvas.Child("handle").AddComponent<DragableObject>();
        handle.transform.localPosition = new Vector3(5, 0, 0);
        var pointer = new PointerEventData(null);
        handle.GetComponent<IPointerDownHandler>().OnPointerDown(pointer);
        Assert.Equal(new Vector3(0.95f, 0.95f, 0.95f), handle.transform.localScale);
        // Mouse y 120 is 180 below the canvas centre at 300. At scale 0.5 that is -360 in local
        // units, while x stays 5 because only y follows the pointer.
        Input.mousePosition = new Vector3(300, 120, 0);
        handle.GetComponent<IDragHandler>().OnDrag(pointer);
        Assert.Equal(new Vector3(5, -360, 0), handle.transform.localPosition);
        handle.GetComponent<IPointerUpHandler>().OnPointerUp(pointer);
        Assert.Equal(Vector3.one, handle.transform.localScale);
    }

    [Fact]
    public void GraphicColorSetterGraysItsTargetsWithOneCopyOfTheMaterial()
    {
        var asset = Util.Mat("UI/Gray", "_IsGray", "_GrayMulColor");
        var images = new[] { new GameObject("a").AddComponent<Image>(), new GameObject("b").AddComponent<Image>() };
        var setter = new GameObject("setter").AddComponent<GraphicColorSetter>();
        setter.ColorChangeable = asset;
        setter.Targets = images;
        setter.Color = new Color(1, 0, 0);
        Host.Frame(0.1f);

        var copy = images[0].material;
        Assert.NotSame(asset, copy);
        Assert.Same(copy, images[1].material);
        Assert.Equal(1, copy.GetInt("_IsGray"));
        Assert.Equal(new Color(1, 0, 0), copy.GetColor("_GrayMulColor"));
        // The asset may lack _IsGray altogether, so the check accepts either a missing property or
        // a value other than 1.
        Assert.False(asset.HasProperty("_IsGray") && asset.GetInt("_IsGray") == 1);

        setter.enabled = false;
        Assert.Equal(0, copy.GetInt("_IsGray"));
        Assert.Same(copy, images[0].material);
        // Destroying the setter must destroy its copy as well, and the == null check on Object is
        // what detects that.
        Object.Destroy(setter);
        Assert.True(copy == null);
    }

    [Fact]
    public void NumTextAnimatorEasesTheTextToTheNewNumber()
    {
        var animator = new GameObject("num").AddComponent<NumTextAnimator>();
        var text = animator.GetComponent<Text>();
        animator.NewNumber = 100;
        // After three of the seven 0.1s steps the text shows only 6 out of 100, so the climb
        // starts slowly.
        Host.Run(0.3f, 0.1f);
        Assert.Equal("6", text.text);
        Host.Run(0.4f, 0.1f);
        Assert.Equal("100", text.text);
        // The last step lies within Precision of the target, and the target is still shown.
        animator.NewNumber = 2;
        Host.Run(1f);
        Assert.Equal("2", text.text);
    }
}
