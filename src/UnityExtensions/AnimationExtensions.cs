using System.Collections;
using UnityEngine;
using ObriTro;

namespace UnityExtensions
{
    public static class AnimationExtensions
    {
        public static void Reverse(this Animation animation, string name = "")
        {
            if (animation != null)
            {
                // you cant play backwards without first playing forward
                // so first make sure it is at the end and then just play it backwards
                foreach (AnimationState state in animation)
                {
                    state.time = state.length;
                    state.speed = -1f;
                }
                // if clip name is not empty it means we have to play a clip and not the one in the playOnAwake property
                if (name != string.Empty)
                {
                    animation.Play(name);
                }
                else
                {
                    // just play the clip as is from the property in the playOnAwake
                    animation.Play();
                }
            }
        }

        public static void PlayWithSpeedup(this Animation animation, float speedMul, string name = "")
        {
            if (animation != null)
            {
                foreach (AnimationState state in animation)
                {
                    state.speed = 1f * speedMul;
                }

                if (animation.isPlaying)
                {
                    return;
                }

                // if clip name is not empty it means we have to play a clip and not the one in the playOnAwake property
                if (name != string.Empty)
                {
                    animation.Play(name);
                }
                else
                {
                    // just play the clip as is from the property in the playOnAwake
                    animation.Play();
                }
            }
        }

        public static void Reset(this Animation animation)
        {
            if (animation != null)
            {
                foreach (AnimationState state in animation)
                {
                    state.time = 0;
                    state.speed = 1f;
                }
            }
        }

        public static void JumpToEnd(this Animation animation)
        {
            if (animation != null)
            {
                foreach (AnimationState state in animation)
                {
                    state.time = state.length;
                }
            }
        }

        public static void TryPlayClip(this Animation animation, string clipName)
        {
            if (animation != null)
            {
                if (clipName != string.Empty)
                {
                    if (animation[clipName] != null)
                    {
                        animation.Play(clipName);
                    }
                }
                else
                {
                    animation.Play();
                }
            }
        }

        public static void Loop(this Animation animation, string clipName = "")
        {
            if (animation != null)
            {
                // if clip name is not empty it means we have to play a clip and not the one in the playOnAwake property
                if (clipName != string.Empty)
                {
                    //Retrieve AnimationState instance specific to clip "clipName"
                    AnimationState state = animation[clipName];
                    if (state != null)
                    {
                        //set WrapMode to loop for this state
                        state.wrapMode = WrapMode.Loop;
                        animation.Play(clipName);
                    }
                }
                else
                {
                    animation.clip.wrapMode = WrapMode.Loop;
                    animation.Play();
                }
            }
        }

        public static Coroutine PlayAnimationToEnd(this Animation animation, string clipName = "", bool startNow = false, MonoBehaviour monoClass = null)
        {
            return Task.Create(monoClass, PlayTillEnd(animation, clipName, startNow), coroutine: true).UntilDone;
        }

        static IEnumerator PlayTillEnd(Animation animation, string clipName = "", bool starNow = false)
        {
            if (animation == null || animation.gameObject.activeSelf == false)
                yield break;

            // if clip name is not empty it means we have to play a clip and not the one in the playOnAwake property
            if (starNow)
            {
                if (clipName != string.Empty)
                {
                    if (animation[clipName] != null)
                    {
                        animation.Play(clipName);
                    }
                    else
                    {
                        yield break;
                    }
                }
                else
                {
                    animation.Play();
                }
            }

            while (animation != null && animation.isPlaying)
            {
                yield return null;
            }
        }

        public static Coroutine PlaySpeedUpAnimationToEnd(this Animation animation, string clipName = "", bool startNow = false, float speedUp = 1, MonoBehaviour monoClass = null)
        {
            return Task.Create(monoClass, PlaySpeedupTillEnd(animation, clipName, startNow, speedUp), coroutine: true).UntilDone;
        }

        static IEnumerator PlaySpeedupTillEnd(Animation animation, string clipName = "", bool starNow = false, float speedUp = 1)
        {
            if (animation == null || animation.gameObject.activeSelf == false)
                yield break;

            // if clip name is not empty it means we have to play a clip and not the one in the playOnAwake property
            if (starNow)
            {
                if (clipName != string.Empty)
                {
                    AnimationState state = animation[clipName];
                    if (state != null)
                    {
                        state.speed = 1f * speedUp;
                        animation.Play(clipName);
                    }
                    else
                    {
                        yield break;
                    }
                }
                else
                {
                    foreach (AnimationState state in animation)
                    {
                        state.speed = 1f * speedUp;
                    }
                    animation.Play();
                }
            }
            while (animation != null && animation.isPlaying)
            {
                yield return null;
            }
        }
    }
}
