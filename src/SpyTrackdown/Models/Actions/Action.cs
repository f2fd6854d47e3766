using UnityEngine;

namespace SpyTrackdown.Models.Actions
{
    /// <summary>
    /// One of the sixteen actions a four-symbol code picks.
    /// </summary>
    public abstract class Action : ScriptableObject
    {
        public Sprite image;
        public AudioClip clip;

        public abstract bool IsValid(Player player, out string message);

        public virtual bool IsValidBasic(Player player, out string reason)
        {
            return IsValid(player, out reason);
        }

        public virtual void Execute(Player player)
        {
        }
    }
}
