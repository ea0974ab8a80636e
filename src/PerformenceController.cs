/*
 * Turns individual renderers on or off to match a quality tier. Each EffectObject names one
 * renderer and says whether it shows at the high, medium and low tiers. ChangePerformenceType
 * copies the chosen tier's flag into renderer.enabled for every entry.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All three flags default to true, so an entry added without changes stays visible at every tier.
/// </summary>
[System.Serializable]
public class EffectObject
{
    /// <summary>
    /// 控制显示的renderer
    /// </summary>
    public Renderer renderer;
    /// <summary>
    /// 是否在高配置中显示
    /// </summary>
    public bool bHigh = true;
    /// <summary>
    /// 是否在中配置中显示
    /// </summary>
    public bool bMedium = true;
    /// <summary>
    /// 是否在低配置中显示
    /// </summary>
    public bool bLow = true;
}

public class PerformenceController : MonoBehaviour
{
    private enum PerformenceType
    {
        High,
        Medium,
        Low
    }
    [HideInInspector]    
    public List<EffectObject> effectObjList = new List<EffectObject>();
    /// <summary>
    /// pType maps by enum order: 0 is High, 1 is Medium and 2 is Low. Any other integer matches no
    /// case, so every renderer keeps its current state. Example: pType 1 with an entry whose
    /// bMedium is false disables that renderer.
    /// </summary>
    public void ChangePerformenceType(int pType)
    {
        PerformenceType type = (PerformenceType)pType;

        for(int i = 0; i < effectObjList.Count; ++i)
        {
            EffectObject obj = effectObjList[i];
            switch(type)
            {
                case PerformenceType.High:
                    if(obj.bHigh == true)
                    {
                        obj.renderer.enabled = true;
                    }
                    else
                    {
                        obj.renderer.enabled = false;
                    }
                    break;
                case PerformenceType.Medium:
                    if(obj.bMedium == true)
                    {
                        obj.renderer.enabled = true;
                    }
                    else
                    {
                        obj.renderer.enabled = false;
                    }
                    break;
                case PerformenceType.Low:
                    if (obj.bLow == true)
                    {
                        obj.renderer.enabled = true;
                    }
                    else
                    {
                        obj.renderer.enabled = false;
                    }
                    break;
            }
        }
    }
}
