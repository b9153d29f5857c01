/// <summary>
/// Shared game enums: play mode, skill types, separate move and action animation states, attack
/// states and attack trigger kinds. None of them set explicit values, so each member's integer is
/// its position in the list, and reordering members changes those integers.
/// </summary>
public enum ModePlay {
    Tournament,
    QuickGame,
}

public enum SkillType {
    Spikes,
    Hook,
    Freeze,
    Laser,
    Rage,
    Empty,
}

public enum StateAnimatorMove {
    Unknown,

    Stay,
    WalkFront,
    WalkBack,

    JumpFront,
    SitDown,
    JumpBack,

}

public enum StateAnimatorAction {
    Unknown,

    SitHitHang,
    SitHitLeg,

    SitBlock,

    HitHang,
    HitLeg,

    StayHitHang,
    StayHitLeg,

    JumpHitHang,
    JumpHitLeg,

    StayBlock,

    TakeDamageStay,
    TakeDamageJump,
    TakeDamageJumpEnd,
    TakeDamagePondozhka,

    StayHitVertushka,

    SkillSpikes,
    SkillLaser,
    SkillFrost,
    SkillHook,
    SkillHookEnd,
    FlyOnHook,
    Stun,
    EndHook,

    HookOnMe,

    EndStun

    
}

/// <summary>
/// None comes first, so an unassigned StateAttack field reads as None.
/// </summary>
public enum StateAttack {
    None,

    HitHang,
    HitLeg,

    Block,
    EndBlock,

    TakeDamage,

    SkillSpikes,
    SkillLaser,
    SkillFreeze,
    SkillHook,

    Skill1,
    Skill2,
}

public enum TriggerAttackType {
    LeftLeg,
    RightLeg,
    LeftHang,
    RightHang,
    All,

    Spikes,
    Laser,
    Frost,
    Hook,
}
