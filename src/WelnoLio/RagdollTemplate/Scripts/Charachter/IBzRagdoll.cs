/*
 * Ragdoll contract: a ragdolled flag, raycasting against the body, and extra movement input.
 */
using UnityEngine;

namespace WelnoLio.RagdollTemplate.Scripts.Charachter
{
    public interface IBzRagdoll
    {
        bool IsRagdolled { get; set; }

        bool Raycast(Ray ray, out RaycastHit hit, float distance);
        void AddExtraMove(Vector3 move);
    }
}
