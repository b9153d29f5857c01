// The fight rules that the jobs rest on: damage table, hits on a fighter, rage and skills, combos, the stick.
using UnityEngine;
using Xunit;

public class FightRuleTests : GameTest
{
    /// <summary>
    /// The rows pin the table on the enemy's PlayerParameters: plain hits give 50, the spin kick
    /// 100, frost and hook 200, and a take-damage action 0. A count of 3 on the struck limb's own
    /// counter gives 0, while a high count on the other counter does not: hang 5 with a leg hit
    /// still gives 50.
    /// </summary>
    [Theory]
    [InlineData(StateAnimatorAction.StayHitHang, 0, 0, 50f)]
    [InlineData(StateAnimatorAction.StayHitHang, 2, 0, 50f)]
    [InlineData(StateAnimatorAction.StayHitHang, 3, 0, 0f)]
    [InlineData(StateAnimatorAction.StayHitLeg, 5, 1, 50f)]
    [InlineData(StateAnimatorAction.StayHitLeg, 0, 3, 0f)]
    [InlineData(StateAnimatorAction.StayHitVertushka, 0, 0, 100f)]
    [InlineData(StateAnimatorAction.SitHitLeg, 0, 0, 50f)]
    [InlineData(StateAnimatorAction.JumpHitHang, 0, 0, 50f)]
    [InlineData(StateAnimatorAction.SkillFrost, 0, 0, 200f)]
    [InlineData(StateAnimatorAction.SkillHook, 0, 0, 200f)]
    [InlineData(StateAnimatorAction.TakeDamageStay, 0, 0, 0f)]
    public void GetDamage_by_action_and_combo_count(StateAnimatorAction action, int hang, int leg, float damage)
    {
        Fight();
        Assert.Equal(damage, Enemy.GetComponent<PlayerParameters>().GetDamage(action, hang, leg));
    }

    /// <summary>
    /// Each row presses its keys first, then checks the damage returned and the reaction. P turns a
    /// 50-point hang hit into 5 but not a sitting leg hit, which plays takeDamagePondozhka; S then
    /// P cuts that one to 5 too. Spikes and a third combo hit (hang count 2) lift the fighter.
    /// </summary>
    [Theory]
    [InlineData("P", StateAnimatorAction.StayHitHang, 0, 0, 5f, null)]
    [InlineData("P", StateAnimatorAction.SitHitLeg, 0, 0, 50f, "takeDamagePondozhka")]
    [InlineData("S P", StateAnimatorAction.SitHitLeg, 0, 0, 5f, null)]
    [InlineData("P", StateAnimatorAction.SkillSpikes, 0, 0, 200f, "takeDamageJump")]
    [InlineData("", StateAnimatorAction.StayHitLeg, 0, 1, 50f, "takeDamageStay")]
    [InlineData("", StateAnimatorAction.StayHitHang, 2, 0, 50f, "takeDamageJump")]
    public void SetDamage_block_pondozhka_spikes_and_combo_knockup(string keys, StateAnimatorAction action, int hang, int leg, float damage, string clip)
    {
        Fight();
        // An empty key string gives no presses. Each press gets 0.1 s so it can take effect before
        // the hit.
        foreach (string key in keys.Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
        {
            Run("key " + key, "wait 0.1");
        }
        Assert.Equal(damage, User.SetDamage(action, User.transform.position, hang, leg));
        // Health(true) is read as a fraction of 1000 points: a 50-point hit leaves 0.95, and a
        // 5-point blocked hit leaves 0.995.
        Assert.Equal(1f - damage / 1000f, Health(true), 4);
        Run("wait 0.1");
        // A null clip means the hit plays no reaction, so the fighter must not count as damaged.
        if (clip == null)
        {
            Assert.False(User.IsDamaged());
            return;
        }
        Assert.Equal(clip, Clip(User));
        // After 0.1 s, only the knock-up clip has the fighter above y 0.1.
        Assert.Equal(clip == "takeDamageJump", User.transform.position.y > .1f);
    }

    /// <summary>
    /// Rage fills at 1 per 500 damage dealt and stops at 1: 250 gives 0.5, and 1000 gives 1 rather
    /// than 2. The skill icon shows alpha 1 when rage is full and 0.3 otherwise.
    /// </summary>
    [Theory]
    [InlineData(1, "Spikes", 250f, .5f, false)]
    [InlineData(1, "Spikes", 1000f, 1f, true)]
    [InlineData(2, "Laser", 500f, 1f, true)]
    public void Rage_is_capped_and_skill_slots_need_it_full(int slot, string skill, float dealt, float rage, bool fires)
    {
        SkillsManager.instance.OpenSkillSlot2();
        SkillsManager.instance.SetSkill(skill, slot);
        Fight();
        User.HitToEnemy(dealt);
        Assert.Equal(rage, Rage);
        PlayMenu menu = GamePlayManager.instance.playerUILeft.playMenu;
        Assert.Equal(fires ? 1f : .3f, (slot == 1 ? menu.imageIconSkill1 : menu.imageIconSkill2).color.a);
        Run("call ButtonSkill" + slot + " OnPointerDown", "call ButtonSkill" + slot + " OnPointerUp", "wait 0.8");
        // When the skill fires, rage reads 0.4 and the enemy has lost 200 of 1000 points (0.8);
        // when it does not, rage stays put and the enemy is untouched.
        Assert.Equal(fires ? .4f : rage, Rage, 4);
        Assert.Equal(fires ? .8f : 1f, Health(false), 4);
    }

    [Theory]
    [InlineData("Alpha1", false, .8f, 6f)]
    [InlineData("Alpha2", false, .8f, 6f)]
    [InlineData("Alpha3", true, -1f, 1.2f)]
    [InlineData("Alpha4", false, 1f, 1.5f)]
    public void Skill_keys_cast_spikes_laser_freeze_and_hook(string key, bool walkIn, float health, float gap)
    {
        // Spikes and laser hit from the starting gap for 200 points (health 0.8) and leave the gap
        // at 6. Frost is cast after walking in to 1.2. The hook does no damage but drags the enemy
        // in to a gap of 1.5.
        Fight();
        if (walkIn)
        {
            WalkIn();
        }
        Run("key " + key, "keyup " + key, "wait 1");
        // Frost is not exempt from the block scaling in SetDamage, so only that it hurts is checked (health -1).
        if (health < 0f)
        {
            Assert.True(Health(false) < 1f);
        }
        else
        {
            Assert.Equal(health, Health(false), 4);
        }
        Assert.Equal(gap, Enemy.transform.position.x - User.transform.position.x, 1);
        // Of the four skills, only frost leaves the enemy's Animator disabled.
        Assert.Equal(key == "Alpha3", !Enemy.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void A_hook_on_a_block_comes_back_without_its_target()
    {
        Fight();
        Enemy.SetStateAnimatorAttack(StateAnimatorAction.StayBlock);
        Run("key Alpha4", "keyup Alpha4", "wait 1");
        // Against a block, the hook leaves the gap at 6, the user plays skillHookEnd, and no Hook
        // object is left behind.
        Assert.Equal(6f, Enemy.transform.position.x - User.transform.position.x, 1);
        Assert.Equal("skillHookEnd", Clip(User));
        Assert.Null(Object.FindObjectOfType<Hook>());
    }

    [Theory]
    [InlineData("I", "StayHitHang")]
    [InlineData("O", "StayHitLeg")]
    public void Three_chained_hits_count_up_wrap_and_knock_the_enemy_up(string key, string clip)
    {
        Fight();
        WalkIn();
        string counts = string.Empty;
        for (int hit = 1; hit <= 3; hit++)
        {
            Run("key " + key, "keyup " + key, "wait 0.1");
            Assert.Equal(clip + hit, Clip(User));
            Assert.Equal(hit == 3 ? "takeDamageJump" : "takeDamageStay", Clip(Enemy));
            // The counter is read after each hit and appended, giving "122": 1, then 2, and 2
            // again on the third hit. The third hit also knocks the enemy up (takeDamageJump).
            counts += key == "I" ? User.countHittingHang : User.countHittingLeg;
        }
        Run("wait 0.3");
        Assert.Equal("122", counts);
        Assert.Equal(0, User.countHittingHang + User.countHittingLeg);
        // Three hits of 50 take 150 of 1000 points, leaving 0.85.
        Assert.Equal(.85f, Health(false), 4);
    }

    [Fact]
    public void Combo_counters_reset_on_the_other_limb_and_after_a_pause()
    {
        Fight();
        WalkIn();
        // A leg hit right after a hang hit zeroes the hang counter and starts the leg counter at
        // 1.
        Run("key I", "keyup I", "wait 0.1", "key O", "keyup O", "wait 0.1");
        Assert.Equal(0, User.countHittingHang);
        Assert.Equal(1, User.countHittingLeg);
        // Half a second with no hit zeroes the leg counter too, so the next leg hit plays the
        // first-hit clip again.
        Run("wait 0.5");
        Assert.Equal(0, User.countHittingLeg);
        Run("key O", "keyup O");
        Assert.Equal("StayHitLeg1", Clip(User));
    }

    [Fact]
    public void The_bot_closes_in_and_beats_a_fighter_that_stands_still()
    {
        Fight(bot: true);
        Run("wait 12");
        Assert.True(Health(true) < 1f);
        // The enemy starts at x 3, so any move away from it shows that the bot walked in.
        Assert.NotEqual(3f, Enemy.transform.position.x);
    }

    [Theory]
    [InlineData("250 150", "right")]
    [InlineData("250 50", "right")]
    [InlineData("190 150", "right")]
    [InlineData("250 250", "jump")]
    [InlineData("50 250", "left")]
    [InlineData("50 50", "sit")]
    [InlineData("150 50", "sit")]
    [InlineData("250 150|170 150", "stop")]
    [InlineData("150 50|150 120", "stop")]
    public void Stick_dead_zone_and_four_sectors(string points, string expect)
    {
        Fight();
        string[] p = points.Split('|');
        // The touch alone is enough to steer. Any later drags move the same finger, so a drag back
        // to 170,150 or up to 150,120 lands in the dead zone.
        Run("touch " + p[0]);
        for (int i = 1; i < p.Length; i++)
        {
            Run("drag " + p[i]);
        }
        Vector3 from = User.transform.position;
        Run("wait 0.3");
        Vector3 to = User.transform.position;
        // Walking counts only when it moves more than 0.5 in 0.3 s, and a jump only when it rises
        // above y 0.5.
        Assert.Equal(expect == "right", to.x > from.x + .5f);
        Assert.Equal(expect == "left", to.x < from.x - .5f);
        Assert.Equal(expect == "jump", to.y > .5f);
        // Sitting and stopping both leave the fighter in place, so O tells them apart: a sitting
        // fighter plays sitHitLeg, and a standing one plays the first standing leg hit.
        if (expect == "sit" || expect == "stop")
        {
            Run("key O", "wait 0.1");
            Assert.Equal(expect == "sit" ? "sitHitLeg" : "StayHitLeg1", Clip(User));
        }
    }
}
