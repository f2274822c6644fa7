/*
 * Extension methods for the legacy Animation component that play a clip from its start, play it
 * backward from its end, or stop it with an optional reset to the first frame. Each resolves the
 * named clip, or the component's default clip when the name is empty. Each returns silently when
 * the component, the default clip or the state is missing.
 */
using UnityEngine;

/// <summary>
/// 动画扩展方法
/// </summary>
public static class AnimationExtent
{
    /// <summary>
    /// 播放一次动画，播放前 动画重置，播放前，需要配置动画完成时重置动画状态
    /// </summary>
    public static void OrderPlay(this Animation animation, string clipName = "")
    {
        // Unity's overloaded null check also catches a destroyed component, so passing one is a
        // no-op.
        if(animation == null)
        {
            return;
        }
        AnimationState anim = null;
        if(!string.IsNullOrEmpty(clipName))
        {
            // An unknown clip name yields a null state, which the check below turns into a silent
            // return.
            anim = animation[clipName];
        }
        else
        {
            var glipTemp = animation.clip;
            if(glipTemp == null)
            {
                return;
            }
            anim = animation[glipTemp.name];
        }
        if(anim == null)
        {
            return;
        }
        // Forcing speed 1 and time 0 makes a clip that was paused, reversed or left at its end
        // replay forward from the start.
        anim.speed = 1;
        anim.time = 0;
        if(!string.IsNullOrEmpty(clipName))
        {
            animation.Play(clipName);
        }
        else
        {
            animation.Play();
        }
    }

    #region 动画播放到结束时重置
    /// <summary>
    /// 动画播放到结尾时重置，动画播放时间为动画长度
    /// </summary>
    public static void ReserverPlay(this Animation animation, string clipName = "")
    {
        if (animation == null)
        {
            return;
        }
        AnimationState anim = null;
        if (!string.IsNullOrEmpty(clipName))
        {
            anim = animation[clipName];
        }
        else
        {
            var glipTemp = animation.clip;
            if (glipTemp == null)
            {
                return;
            }
            anim = animation[glipTemp.name];
        }
        if (anim == null)
        {
            return;
        }
        // With speed −1 and time at the clip's length, the clip runs backward to 0. For a 2 s
        // clip, playback runs from 2 s down to 0 over 2 s.
        anim.speed = -1;
        anim.time = anim.length;
        if (!string.IsNullOrEmpty(clipName))
        {
            animation.Play(clipName);
        }
        else
        {
            animation.Play();
        }
    }
    #endregion
    #region 动画停止
    /// <summary>
    /// 动画停止
    /// </summary>
    /// <param name="animation"></param>
    /// <param name="clipName"></param>
    /// <param name="isRest"></param>
    public static void Stop(this Animation animation, string clipName = "", bool isRest = false)
    {
        if(animation == null)
        {
            return;
        }
        AnimationState anim = null;
        if (!string.IsNullOrEmpty(clipName))
        {
            anim = animation[clipName];
            if(anim == null)
            {
                return;
            }
            // With isRest, time is rewound and Sample applies the first-frame pose at once, so the
            // object does not freeze at its current frame when stopped.
            if (isRest)
            {
                anim.time = 0;
                animation.Sample();
            }
            animation.Stop(clipName);
        }
        else
        {
            var glipTemp = animation.clip;
            if (glipTemp == null)
            {
                return;
            }
            anim = animation[glipTemp.name];
            if (anim == null)
            {
                return;
            }
            if (isRest)
            {
                anim.time = 0;
                animation.Sample();
            }
            // With no clip name, the whole component is stopped, not just the default clip.
            animation.Stop();
        }
    }
    #endregion
}
