/*
 * Shakes the position of the Camera on this object with DOTween, using one of three presets chosen
 * by ShakeLevel. The presets are built in the constructor and looked up on each call.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
public class CameraShaker : MonoBehaviour
{

    public enum ShakeLevel
    {
        L1,
        L2,
        L3
    }
    private class ShakeConfig
    {
        public float Duration = 0.1f;
        public float PositionStrength = 0.1f;
        public int Vabrato = 100;
        public float Randomness;
        public bool Fadeout = true;
        public ShakeConfig(float duration, float positionStrength, int vabrato, float randomness, bool fadeout)
        {
            Duration = duration;
            PositionStrength = positionStrength;
            Vabrato = vabrato;
            Randomness = randomness;
            Fadeout = fadeout;
        }
    }

    Dictionary<ShakeLevel, ShakeConfig> mShakeConfigs;

    /// <summary>
    /// Presets rise from L1 to L3 in duration, strength and vibrato; for example, L3 shakes for
    /// 0.13 seconds at strength 0.15 with vibrato 50, no randomness and a fade-out.
    /// </summary>
    public CameraShaker()
    {
        mShakeConfigs = new Dictionary<ShakeLevel, ShakeConfig>();

        mShakeConfigs.Add(ShakeLevel.L1, new ShakeConfig(0.1f, 0.07f, 30, 0, true));
        mShakeConfigs.Add(ShakeLevel.L2, new ShakeConfig(0.1f, 0.1f, 40, 0, true));
        mShakeConfigs.Add(ShakeLevel.L3, new ShakeConfig(0.13f, 0.15f, 50, 0, true));
    }

    public void ShakeCameraByLevel(ShakeLevel level)
    {
        ShakeConfig config = null;
        if (mShakeConfigs.TryGetValue(level, out config))
        {
            this.GetComponent<Camera>().DOShakePosition(config.Duration, config.PositionStrength, config.Vabrato, config.Randomness, config.Fadeout);
        }
    }
}
