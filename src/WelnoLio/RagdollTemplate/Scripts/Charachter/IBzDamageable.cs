/*
 * Damage contract: settable health, ray-based shots with impact and range, and health-state
 * checks.
 */
using UnityEngine;

namespace WelnoLio.RagdollTemplate.Scripts.Charachter
{
    public interface IBzDamageable
    {
        float Health { get; set; }
        void Shot(Ray ray, float impact, float maxDistance);
        bool IsDead();
        bool IsFullHealth();
    }
}
