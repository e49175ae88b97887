/*
 * Loops the clip playing on an Animator's base layer, restarting it from the beginning once its
 * state has played through.
 */
using UnityEngine;

namespace Game.Core.Common
{
    public class ClipAutoReplay : MonoBehaviour
    {
        private Animator _anim;

        private void Awake()
        {
            _anim = GetComponent<Animator>();
        }

        private void Update()
        {
            if (_anim != null)
            {
                AnimatorStateInfo info = _anim.GetCurrentAnimatorStateInfo(0);

                // Restarts only when the state's name matches the first clip's name, using an
                // instant cross-fade at time 0.
                if (info.normalizedTime >= 1f)
                {
                    AnimationInfo ai = _anim.GetCurrentAnimationClipState(0)[0];
                    if (info.IsName(ai.clip.name))
                    {
                        _anim.CrossFade(ai.clip.name, 0f, -1, 0f);
                    }
                }
            }
        }
    }
}
