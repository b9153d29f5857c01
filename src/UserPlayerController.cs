using UnityEngine;

/// <summary>
/// Human-driven fighter. MoveJoystick sends its input, and Update adds nothing to the base.
/// </summary>
public class UserPlayerController : BasePlayerController
{
    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }
}
