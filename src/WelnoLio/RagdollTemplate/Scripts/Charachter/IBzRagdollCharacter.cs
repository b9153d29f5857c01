/*
 * Character side of a ragdoll: exposes velocity and enables or disables the character.
 */
using UnityEngine;

namespace WelnoLio.RagdollTemplate.Scripts.Charachter
{
    public interface IBzRagdollCharacter
    {
        Vector3 CharacterVelocity { get; }
        void CharacterEnable(bool enable);
    }
}
