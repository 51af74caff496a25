/*
 * Plays a looping cutting sound chosen by part material and blade level, and shows an optional
 * effect. PlayAudioAndEffect loads the clip through ResManager, starts the loop and shows the
 * effect at the blade's position. StopAudioAndEffect stops the sound and hides the effect.
 */
using AssetsName;
using UnityEngine;

/// <summary>
/// 切割音效与特效：按部件材质和刀具等级循环播放切割声，特效跟在刀具上
/// </summary>
public class CuttingEffectController : MMOSingleton<CuttingEffectController>
{
    //切割特效（场景中设置，可为空）
    public GameObject cuttingEffect;

    private AudioSource m_AudioSource;

    private void Awake()
    {
        // The AudioSource is added when the object wakes. It loops, so the sound keeps going until
        // StopAudioAndEffect is called.
        m_AudioSource = gameObject.AddComponent<AudioSource>();
        m_AudioSource.playOnAwake = false;
        m_AudioSource.loop = true;
    }

    /// <summary>
    /// 播放切割音效和特效
    /// </summary>
    /// <param name="matType">被切部件的材质</param>
    /// <param name="audioType">刀具对应的音效等级</param>
    /// <param name="cutObj">当前刀具</param>
    public void PlayAudioAndEffect(AllEnum.MatType matType, AllEnum.CuttingMatAudioType audioType, GameObject cutObj)
    {
        // The clip is loaded again on every call. Calling this while the sound is already playing
        // swaps the clip and restarts it.
        m_AudioSource.clip = Singleton<ResManager>.Instance.GetRes<AudioClip>(GetCutClipPath(matType, audioType));
        m_AudioSource.Play();

        if (cuttingEffect != null && cutObj != null)
        {
            // The effect is placed only once, at the moment of the call. It does not follow the
            // blade after that.
            cuttingEffect.transform.position = cutObj.transform.position;
            cuttingEffect.SetActive(true);
        }
    }

    public void StopAudioAndEffect()
    {
        if (m_AudioSource.isPlaying)
        {
            m_AudioSource.Stop();
        }
        if (cuttingEffect != null)
        {
            cuttingEffect.SetActive(false);
        }
    }

    /// <summary>
    /// 木头用 wood，石头和宝石用 rock，金属用 metal；等级一到三对应 01 到 03
    /// </summary>
    private string GetCutClipPath(AllEnum.MatType matType, AllEnum.CuttingMatAudioType audioType)
    {
        string[] clips;
        // Stone and gem share the rock clips. Every other material, wood included, falls through
        // to the wood clips.
        switch (matType)
        {
            case AllEnum.MatType.metal:
                clips = new string[] { AudioName.CUT_METAL_CLIP_1, AudioName.CUT_METAL_CLIP_2, AudioName.CUT_METAL_CLIP_3 };
                break;
            case AllEnum.MatType.stone:
            case AllEnum.MatType.gem:
                clips = new string[] { AudioName.CUT_ROCK_CLIP_1, AudioName.CUT_ROCK_CLIP_2, AudioName.CUT_ROCK_CLIP_3 };
                break;
            default:
                clips = new string[] { AudioName.CUT_WOOD_CLIP_1, AudioName.CUT_WOOD_CLIP_2, AudioName.CUT_WOOD_CLIP_3 };
                break;
        }
        // The level value is the array index. The round blade (index 1) cutting metal gives
        // CUT_METAL_CLIP_2.
        return clips[(int)audioType];
    }
}
