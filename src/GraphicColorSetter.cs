/*
 * Tints a set of UI graphics through a private copy of the ColorChangeable material. While the
 * component is enabled, each frame gives every target that copy, sets its _IsGray flag to 1 and
 * its _GrayMulColor to Color. Disabling sets the flag back to 0 on the same copy, and destroying
 * the component destroys the copy.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicColorSetter : MonoBehaviour {
	public Material ColorChangeable;
	public Graphic[] Targets;
	public Color Color = Color.white;

	bool bUpdateColor;
	Material mColorSetterMaterial;

	private void Start()
	{
	}

	void UpdateGraphicColor(Graphic graphic)
	{
		// This is reached only if the component is disabled before any enabled pass, because
		// nothing resets the flag to false; the targets then drop their custom material.
		if (!bUpdateColor)
		{
			graphic.material = null;
			return;
		}

		if (graphic.material!=mColorSetterMaterial)
		{
			graphic.material = mColorSetterMaterial;
		}
		
		if (null == graphic.material)
		{
			return;
		}

		if(graphic.material.HasProperty("_IsGray"))
		{
			graphic.material.SetInt("_IsGray", enabled ? 1: 0);
		}
		if (enabled && graphic.material.HasProperty("_GrayMulColor"))
		{
		    graphic.material.SetColor("_GrayMulColor", Color);
		}
	}

	void UpdateColor()
	{
		if (Targets == null)
		{
			return;
		}

	    if (enabled&&!bUpdateColor)
	    {
	        bUpdateColor = true;
            if(null == mColorSetterMaterial)
            {
                mColorSetterMaterial = Instantiate(ColorChangeable);                
            }
        }
        foreach (var graphic in Targets)
        {
            UpdateGraphicColor(graphic);
        }

    }

	private void OnDisable()
	{
		UpdateColor();
	}

	void OnDestroy()
	{
		if (null != mColorSetterMaterial)
		{
			DestroyImmediate(mColorSetterMaterial);
		}
	}

	void Update ()
	{
		UpdateColor();
	}
}
