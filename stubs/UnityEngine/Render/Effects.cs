// Stand-in for Unity's Animator, ParticleSystem and Handheld: they keep and log what they are told
// (triggers set, systems playing, vibrations); nothing is animated, emitted or felt.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Triggers set and not yet used; no controller runs here to consume them.
        readonly HashSet<string> m_Triggers = new HashSet<string>();

        public void SetTrigger(string name)
        {
            m_Triggers.Add(name);
            Debug.Log("[Animator] " + gameObject.name + " trigger " + name);
        }
    }

    public sealed class ParticleSystem : Component
    {
        [System.NonSerialized] bool m_Playing;

        /// Plays this system and, by default, those under it; a system on an inactive object does not play.
        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in Family(withChildren))
            {
                if (p.gameObject.activeInHierarchy) p.m_Playing = true;
            }
        }

        IEnumerable<ParticleSystem> Family(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }
    }

    public sealed class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("[Handheld] Vibrate");
        }
    }
}
