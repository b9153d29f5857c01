/*
 * Third-person movement contract taking a move vector plus crouch and jump flags.
 */
using UnityEngine;

namespace WelnoLio.RagdollTemplate.Scripts.Charachter
{
    public interface IBzThirdPerson
    {
        void Move(Vector3 move, bool crouch, bool jump);
    }
}
