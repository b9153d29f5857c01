// The scenes and prefabs that Unity keeps in its scene and prefab files, built in code for the console host.
// Art is blank: every sprite is a named placeholder.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class Scenes
{
    /// <summary>
    /// Function name every busy clip in FighterClips calls at its very end; sharing one constant
    /// keeps all those clips pointing at the same method.
    /// </summary>
    const string End = "EndBusyAttackAnimation";

    public static void Register()
    {
        // Each scene name maps to a builder. Level1 and Level2 share BuildLevel and differ only in
        // the stick: Level1 gets the floating stick, Level2 the fixed one.
        Engine.RegisterScene("MainMenu", BuildMainMenu);
        Engine.RegisterScene("SelectCharacter", BuildSelectCharacter);
        Engine.RegisterScene("SelectTournament", BuildSelectTournament);
        Engine.RegisterScene("Level1", () => BuildLevel(true));
        Engine.RegisterScene("Level2", () => BuildLevel(false));
        // Only same-layer pairs are ignored, so Player does not collide with Player and Enemy does
        // not collide with Enemy, while Player against Enemy still collides.
        foreach (int layer in new[] { LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Enemy") })
        {
            Physics2D.IgnoreLayerCollision(layer, layer);
        }
    }

    static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, bool ui = false)
    {
        // UI objects must get a RectTransform here, because UI casts go.transform to RectTransform
        // and that cast would throw on a plain Transform.
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent)
        {
            // Passing false keeps the local values, so the localPosition set next is relative to
            // the parent, not to the world.
            go.transform.SetParent(parent, false);
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Width and height go into sizeDelta; both left at 0 give a zero-size rect.
    /// </summary>
    static GameObject UI(string name, Transform parent = null, float x = 0, float y = 0, float width = 0, float height = 0)
    {
        GameObject go = Go(name, parent, x, y, true);
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
        return go;
    }

    static GameObject Prefab(string name, bool ui = false) => Engine.Template(name, ui);

    /// <summary>
    /// Creates a bare object named after the component type, so a PlayerManager lives on an object
    /// named "PlayerManager".
    /// </summary>
    static T Manager<T>() where T : Component => Go(typeof(T).Name).AddComponent<T>();

    static Image Img(string name, Transform parent, string sprite = null) => SetImage(UI(name, parent), sprite);

    static Image SetImage(GameObject go, string sprite)
    {
        Image image = go.AddComponent<Image>();
        // A null sprite name leaves the image without a sprite, so Host.Look prints no sprite name
        // for it.
        image.sprite = sprite == null ? null : new Sprite(sprite);
        return image;
    }

    static Text Txt(string name, Transform parent, string text = "")
    {
        Text label = UI(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A button gets a spriteless Image first, so Host.Show lists it as a button and Host.Look can
    /// still judge its colour.
    /// </summary>
    static Button MakeButton(GameObject go)
    {
        SetImage(go, null);
        return go.AddComponent<Button>();
    }

    static Button Btn(string name, Transform parent, bool active = true)
    {
        Button button = MakeButton(UI(name, parent));
        // An inactive button is skipped by Host.Call and Host.Show, both of which only look at
        // objects active in the hierarchy.
        button.gameObject.SetActive(active);
        return button;
    }

    /// <summary>
    /// T is added to the button's own object, so the component and its Button sit together.
    /// </summary>
    static T Btn<T>(string name, Transform parent) where T : Component => Btn(name, parent).gameObject.AddComponent<T>();

    static void Buttons(Transform parent, string names)
    {
        // Splits on single spaces, so "Continue Menu" makes ButtonContinue and ButtonMenu; a
        // double space would add an object named just "Button".
        foreach (string name in names.Split(' '))
        {
            Btn("Button" + name, parent);
        }
    }

    static AnimationClip Clip(string name, float length, params (float time, string function)[] events)
    {
        AnimationClip clip = new AnimationClip { name = name, length = length };
        foreach ((float time, string function) in events)
        {
            // Each event fires the named function at that time into the clip; for example (.3f,
            // "Deactivate") fires at the end of a .3 s clip.
            clip.AddEvent(new AnimationEvent { time = time, functionName = function });
        }
        return clip;
    }

    static Animator Anim(GameObject go, params AnimationClip[] clips)
    {
        Animator animator = go.AddComponent<Animator>();
        // Replaces the animator's clip list with exactly the clips given; Anim(go) with no clips
        // gives an empty list.
        animator.clips = new List<AnimationClip>(clips);
        return animator;
    }

    /// <summary>
    /// The hide clip calls Deactivate at .3 s, its last moment, so a menu plays the whole clip
    /// before Deactivate runs.
    /// </summary>
    static Animator MenuAnimator(GameObject go) => Anim(go, Clip("show", .3f), Clip("hide", .3f, (.3f, "Deactivate")));

    static GameObject Trigger(GameObject go, TriggerAttackType type, float width, float height, float offsetX = 0, float offsetY = 0)
    {
        // The attack type goes on the TriggerAttack and the box is centred at the offset; Trigger
        // returns the same object so calls can chain on a prefab.
        go.AddComponent<TriggerAttack>().type = type;
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(offsetX, offsetY);
        return go;
    }

    static void BuildMainMenu()
    {
        // openTournamentIndex runs 0 to 3 in the list's order: Spikes, Hook, Laser, Freeze.
        Manager<PlayerManager>();
        Manager<SkillsManager>().skills = new[] { Skill(SkillType.Spikes, 0), Skill(SkillType.Hook, 1), Skill(SkillType.Laser, 2), Skill(SkillType.Freeze, 3) };

        TournamentsManager tournaments = Manager<TournamentsManager>();
        // Each slot string is one fight, and its space-separated names are that fight's enemies:
        // in T1, "Robot Monk" is one slot with two enemies. T1 pays 200 coins and T2 pays 300;
        // only T2 marks its skill reward for slot 2.
        tournaments.tournaments = new[]
        {
            Tournament("T1", 200, SkillType.Spikes, false, "Ninja", "Robot Monk", "Monk"),
            Tournament("T2", 300, SkillType.Hook, true, "Robot", "Monk", "Ninja Robot"),
        };
        // Tournament play scenes must match names given to Engine.RegisterScene in Register.
        tournaments.scenesForPlay = new[] { "Level1", "Level2" };

        CharactersManager characters = Manager<CharactersManager>();
        // Boxer and Ninja start open; Robot and Monk start locked, and priceUnlockCharacter sets
        // the unlock price to 100.
        characters.characters = new[] { Character("Boxer", true), Character("Ninja", true), Character("Robot", false), Character("Monk", false) };
        characters.priceUnlockCharacter = 100;

        Manager<ModeManager>();
        Manager<SoundManager>();
        AdmobManager ads = Manager<AdmobManager>();
        ads.bannerId = "banner-test";
        ads.interstitialId = "interstitial-test";
        ads.rewardedVideoId = "rewarded-test";
        Manager<LoadingScreenManager>();

        // Music source: Host.Show finds the music as the first CustomAudioSource whose
        // isSoundSource is false and reports whether its AudioSource is playing.
        GameObject music = Go("Music");
        AudioSource source = music.AddComponent<AudioSource>();
        source.clip = new AudioClip { name = "music" };
        CustomAudioSource custom = music.AddComponent<CustomAudioSource>();
        custom.audioSource = source;
        custom.isSoundSource = false;

        GameObject go = UI("MainMenu");
        MainMenu menu = go.AddComponent<MainMenu>();
        Anim(go, Clip("showButtons", .3f), Clip("showSettings", .3f), Clip("hideSettings", .3f));
        // Eight buttons named ButtonTournament through ButtonReset, all children of the MainMenu
        // object where Host.Call looks them up by name.
        Buttons(go.transform, "Tournament Continue NewTournament QuickGame Settings Sound Music Reset");
        menu.goSoundOn = Img("SoundOn", go.transform, "sound-on").gameObject;
        menu.goSoundOff = Img("SoundOff", go.transform, "sound-off").gameObject;
        menu.goMusicOn = Img("MusicOn", go.transform, "music-on").gameObject;
        menu.goMusicOff = Img("MusicOff", go.transform, "music-off").gameObject;
    }

    /// <summary>
    /// The skill's icon sprite is its lower-cased name, for example "spikes".
    /// </summary>
    static SkillInfo Skill(SkillType type, int openTournamentIndex) =>
        new SkillInfo { type = type, name = type.ToString(), icon = new Sprite(type.ToString().ToLower()), openTournamentIndex = openTournamentIndex };

    /// <summary>
    /// Splits each slot string on spaces into that slot's enemy list; a slot with one name gets a
    /// one-element array.
    /// </summary>
    static TournamentInfo Tournament(string name, int coins, SkillType skill, bool skillSlot2, params string[] slots) => new TournamentInfo
    {
        name = name,
        slots = slots.Select(enemies => new TournamentSlotInfo { enemies = enemies.Split(' ') }).ToArray(),
        coinsReward = coins,
        skillReward = skill,
        isSkillSlot2Reward = skillSlot2,
    };

    /// <summary>
    /// Each character's prefab is a fresh fighter built by Fighter, named after the character, with
    /// an icon named in lower case.
    /// </summary>
    static CharacterInfo Character(string name, bool isOpen) =>
        new CharacterInfo { name = name, icon = new Sprite(name.ToLower()), isOpen = isOpen, prefab = Fighter(name) };

    /// <summary>
    /// A fighter prefab with both controllers; GamePlayManager drops the one it does not need.
    /// </summary>
    static BasePlayerController Fighter(string name)
    {
        GameObject root = Prefab(name);
        Transform t = root.transform;
        // Borders are local corners: left-bottom at (-.5, 0), right-top at (.5, 3), so they bound
        // a box 1 wide and 3 tall from the fighter's feet.
        Transform borderLB = Go("BorderLB", t, -.5f, 0).transform;
        Transform borderRT = Go("BorderRT", t, .5f, 3).transform;
        Transform blockFX = Go("BlockFX", t, .8f, 1.8f).transform;
        Transform blockRightFX = Go("BlockRightFX", t, 1, 1.8f).transform;

        GameObject body = Go("Body", t, 0, 1.5f);
        TriggerBody triggerBody = body.AddComponent<TriggerBody>();
        // Centred at y 1.5 with a height of 3, the body box spans y 0 to 3, the same height as the
        // borders.
        body.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 3);

        List<TriggerAttack> triggers = new List<TriggerAttack>();
        // Four attack triggers, each .6 by .4, all at x .9 in front of the fighter: the hand
        // triggers at y 2.2 and 2, the leg triggers at y .8 and .6. Each object is named after its
        // type, for example "RightLeg".
        foreach ((TriggerAttackType type, float y) in new[] { (TriggerAttackType.LeftHang, 2.2f), (TriggerAttackType.RightHang, 2f), (TriggerAttackType.LeftLeg, .8f), (TriggerAttackType.RightLeg, .6f) })
        {
            triggers.Add(Trigger(Go(type.ToString(), t, .9f, y), type, .6f, .4f).GetComponent<TriggerAttack>());
        }

        // The animator sits on the root next to AttackTriggersController, so the clips' events
        // reach its Enabled and Disabled methods by name.
        Anim(root, FighterClips());
        // Both controllers get the same border and effect spawn points, so whichever one stays
        // works with the same frame.
        foreach (BasePlayerController controller in new BasePlayerController[] { root.AddComponent<UserPlayerController>(), root.AddComponent<BotPlayerController>() })
        {
            controller.borderLeftBottom = borderLB;
            controller.borderRightTop = borderRT;
            controller.spawnerBlockFX = blockFX;
            controller.spawnerBlockRightFX = blockRightFX;
        }

        AttackTriggersController attack = root.AddComponent<AttackTriggersController>();
        attack.triggersBody = new[] { triggerBody };
        attack.triggersAttack = triggers.ToArray();
        root.AddComponent<PlayerParameters>();
        // The UserPlayerController is what CharacterInfo.prefab holds; the BotPlayerController is
        // reached through the same object.
        return root.GetComponent<UserPlayerController>();
    }

    /// <summary>
    /// The clips call what the game's own clips call. Walking, standing, jumping, crouching and blocking have
    /// no clip, so they never read as busy.
    /// </summary>
    static AnimationClip[] FighterClips()
    {
        // startRound lasts 1 s and calls EndStun at its end.
        List<AnimationClip> clips = new List<AnimationClip> { Clip("startRound", 1f, (1f, "EndStun")) };
        // Hand hits, .35 s each: the right hand trigger is on from .1 s to .25 s, and End fires at
        // .35 s.
        foreach (string name in "StayHitHang1 StayHitHang2 StayHitHang3 jumpHitHang sitHitHang".Split(' '))
        {
            clips.Add(Clip(name, .35f, (.1f, "EnabledRightHang"), (.25f, "DisabledRightHang"), (.35f, End)));
        }
        // Leg hits use the same timing as hand hits but switch the right leg trigger.
        foreach (string name in "StayHitLeg1 StayHitLeg2 StayHitLeg3 sitHitLeg jumpHitLeg stayHitVertushka".Split(' '))
        {
            clips.Add(Clip(name, .35f, (.1f, "EnabledRightLeg"), (.25f, "DisabledRightLeg"), (.35f, End)));
        }
        // Skill clips last .6 s and call AddedSpikes, AddedLaser, AddedFreeze or AddedHook at .2
        // s, then End at .6 s.
        foreach (string skill in "Spikes Laser Freeze Hook".Split(' '))
        {
            clips.Add(Clip("skill" + skill, .6f, (.2f, "Added" + skill), (.6f, End)));
        }
        // Each of these clips only calls End, at its own length; for example takeDamageJump fires
        // End at .8 s.
        foreach ((string name, float length) in new[] { ("takeDamageStay", .3f), ("takeDamageJump", .8f), ("endTakeDamageJump", .3f), ("takeDamagePondozhka", .5f),
            ("endStayBlock", .1f), ("endSitBlock", .1f), ("endStun", .1f), ("endHook", .3f), ("skillHookEnd", .3f) })
        {
            clips.Add(Clip(name, length, (length, End)));
        }
        return clips.ToArray();
    }

    static void BuildSelectCharacter()
    {
        GameObject root = UI("SelectCharacterMenu");
        SelectCharacterMenu menu = root.AddComponent<SelectCharacterMenu>();
        // The cell template gets its SelectCharacterCell before MakeButton, so the Button and its
        // Image sit on the same object as the cell.
        GameObject cell = Prefab("CharacterCell", true);
        menu.prefabCell = cell.AddComponent<SelectCharacterCell>();
        MakeButton(cell);
        menu.prefabCell.imageIcon = Img("Icon", cell.transform);
        menu.prefabCell.animatorSelectedP1 = Anim(Img("P1", cell.transform, "p1").gameObject);
        menu.prefabCell.animatorSelectedP2 = Anim(Img("P2", cell.transform, "p2").gameObject);
        // Cells holds the character cells; the prefab above is the cell template.
        menu.parentCells = UI("Cells", root.transform).transform;

        menu.panelSkills = Img("PanelSkills", root.transform, "panel").gameObject;
        foreach (SkillType type in new[] { SkillType.Spikes, SkillType.Hook, SkillType.Laser, SkillType.Freeze })
        {
            ButtonSkillList item = Btn<ButtonSkillList>("Skill" + type, menu.panelSkills.transform);
            item.type = type;
            // The border is the skill button's own Image, not a separate child.
            item.imageBorder = item.GetComponent<Image>();
            item.imageIcon = Img("Icon", item.transform);
            item.textName = Txt("Name", item.transform);
            item.textForUnlock = Txt("ForUnlock", item.transform);
        }

        for (int number = 1; number <= 2; number++)
        {
            // A null parent makes both skill slots root objects, outside SelectCharacterMenu;
            // their skillButtonNumber is 1 and 2.
            ButtonSkillPlayer slot = Btn<ButtonSkillPlayer>("ButtonSkill" + number, null);
            slot.skillButtonNumber = number;
            slot.imageIcon = Img("Icon", slot.transform);
            slot.imageLocked = Img("Locked", slot.transform, "lock");
            slot.textEmpty = Txt("Empty", slot.transform, "EMPTY");
        }

        // The button's own Button component is stored on it, with a Text child for its label.
        ButtonRandomUnlock unlock = Btn<ButtonRandomUnlock>("ButtonRandomUnlock", null);
        unlock.buttonUnlockRandom = unlock.GetComponent<Button>();
        unlock.textUnlockRandom = Txt("Text", unlock.transform);
    }

    static void BuildSelectTournament()
    {
        GameObject root = UI("SelectTournament");
        SelectTournament select = root.AddComponent<SelectTournament>();
        // Anim with no clips gives the tournament screen an animator with an empty clip list; the
        // collect panel and case below get the same.
        Anim(root);
        // The normal cell has no icon sprite and shows all three icon groups; the gift cell uses
        // the "gift" sprite.
        select.prefabTournamentCell = TournamentCellPrefab("TournamentCell", null);
        select.prefabTournamentCellGift = TournamentCellPrefab("GiftCell", "gift");
        select.textTournamentName = Txt("TournamentName", root.transform);
        select.rtParentSlots = (RectTransform)UI("Slots", root.transform).transform;
        select.rtVS = Img("VS", root.transform, "vs").rectTransform;
        select.buttonFight = Btn("ButtonFight", root.transform);
        select.buttonCollect = Btn("ButtonCollect", root.transform);
        // ButtonBack is not stored on SelectTournament; it is reached only by its name.
        Btn("ButtonBack", root.transform);

        Transform panel = Img("PanelCollect", root.transform, "panel").transform;
        select.panelCollect = panel.gameObject;
        select.animatorPanelCollect = Anim(panel.gameObject);
        select.animatorCase = Anim(Img("Case", panel, "case").gameObject);
        select.buttonOpen = Btn("ButtonOpen", panel);
        select.textCoins = Txt("Coins", panel);
        select.imageSkill = Img("Skill", panel);
        select.imageSkill2 = Img("Skill2", panel, "slot2");
        select.textSkill = Txt("SkillText", panel);
        select.textTapToContinue = Txt("TapToContinue", panel, "TAP TO CONTINUE");
        // The panel is switched off after its children are built, so they stay active themselves
        // but are inactive in the hierarchy until the panel is shown.
        panel.gameObject.SetActive(false);
    }

    /// <summary>
    /// go1, go2 and go3 hold 1, 2 and 3 enemy icons. The gift cell shows only its single gift icon.
    /// </summary>
    static TournamentCell TournamentCellPrefab(string name, string sprite)
    {
        // The template is fixed at 200 by 200 right after creation.
        GameObject go = Prefab(name, true);
        ((RectTransform)go.transform).sizeDelta = new Vector2(200, 200);
        TournamentCell cell = go.AddComponent<TournamentCell>();
        // Icons fills the cell's image arrays through out, so imagesIcon1, imagesIcon2 and
        // imagesIcon3 hold 1, 2 and 3 images.
        cell.go1 = Icons(go.transform, "One", 1, sprite, out cell.imagesIcon1);
        cell.go2 = Icons(go.transform, "Two", 2, sprite, out cell.imagesIcon2);
        cell.go3 = Icons(go.transform, "Three", 3, sprite, out cell.imagesIcon3);
        cell.go2.SetActive(sprite == null);
        cell.go3.SetActive(sprite == null);
        return cell;
    }

    static GameObject Icons(Transform parent, string name, int count, string sprite, out Image[] images)
    {
        GameObject group = UI(name, parent);
        // Images are named Icon1 up to IconN under the group, and each uses the same sprite, which
        // may be null.
        images = Enumerable.Range(1, count).Select(i => Img("Icon" + i, group.transform, sprite)).ToArray();
        return group;
    }

    static void BuildLevel(bool floatingStick)
    {
        // Each level scene holds only a camera and an AddedMainGamePrefab that holds the MainGame
        // prefab.
        Go("Main Camera").AddComponent<Camera>();
        Manager<AddedMainGamePrefab>().mainPrefab = MainGame(floatingStick);
    }

    static GameObject MainGame(bool floatingStick)
    {
        GameObject root = Prefab("MainGame");
        Transform t = root.transform;
        // The gameplay camera sits inside the MainGame prefab, apart from the scene's Main Camera.
        GameObject camera = Go("GameCamera", t);
        camera.AddComponent<Camera>();
        camera.AddComponent<GameCamera>();

        GameObject manager = Go("GamePlayManager", t);
        GamePlayerUI uiLeft = PlayerUI("Left", t);
        GamePlayerUI uiRight = PlayerUI("Right", t);
        MenuInGame menu = BuildMenuInGame(t, floatingStick);
        // Only the left player UI is linked to the PlayMenu.
        uiLeft.playMenu = menu.playMenu.GetComponent<PlayMenu>();

        GamePlayManager game = manager.AddComponent<GamePlayManager>();
        // Spawners sit 3 units left and right of the manager.
        game.spawnerLeft = Go("SpawnerLeft", manager.transform, -3).transform;
        game.spawnerRight = Go("SpawnerRight", manager.transform, 3).transform;
        game.playerUILeft = uiLeft;
        game.playerUIRight = uiRight;
        game.menuInGame = menu;
        game.prefabHitBlock = Prefab("HitBlock");
        game.prefabHitBody = Prefab("HitBody");
        game.prefabGroundSmoke = Prefab("GroundSmoke");
        game.skillSpikePrefab1 = Prefab("Spikes1");
        // The box is 1.5 by 2 at offset (0, 1), so it spans y 0 to 2 from the spikes' origin;
        // Spikes1 and Spikes3 get no trigger.
        game.skillSpikePrefab2 = Trigger(Prefab("Spikes2"), TriggerAttackType.Spikes, 1.5f, 2, 0, 1);
        game.skillSpikePrefab3 = Prefab("Spikes3");
        // An 8-long box at x offset 4 spans x 0 to 8, reaching out to one side of the laser's
        // origin.
        game.skillLaserPrefab1 = Trigger(Prefab("Laser"), TriggerAttackType.Laser, 8, .6f, 4, 0);
        // This box spans x -4 to 4 and y 0 to 3, centred on the freeze's origin.
        game.skillFreezePrefab1 = Trigger(Prefab("Freeze1"), TriggerAttackType.Frost, 8, 3, 0, 1.5f);
        game.skillFreezePrefab2 = Prefab("Freeze2");
        game.skillHookPrefab1 = Prefab("Hook");
        // The hook gets its Hook component, then a .6 by .6 trigger of type Hook on the same
        // object.
        game.skillHookPrefab1.AddComponent<Hook>();
        Trigger(game.skillHookPrefab1, TriggerAttackType.Hook, .6f, .6f);
        return root;
    }

    static GamePlayerUI PlayerUI(string side, Transform parent)
    {
        GameObject go = UI("PlayerUI" + side, parent);
        GamePlayerUI ui = go.AddComponent<GamePlayerUI>();
        // Names starting with "Health" and "Rage" make Host.Show print these as bars even when
        // full; the Busy image appears as a bar only while its fill is below 1.
        ui.imageHealth = Img("Health" + side, go.transform, "health");
        ui.imageAngry = Img("Rage" + side, go.transform, "rage");
        ui.imageBusy = Img("Busy" + side, go.transform, "busy");
        ui.textName = Txt("Name" + side, go.transform);
        // The two win markers are named, for example, WinLeft1 and WinLeft2.
        ui.winGames = new[] { Img("Win" + side + "1", go.transform, "win").gameObject, Img("Win" + side + "2", go.transform, "win").gameObject };
        return ui;
    }

    static MenuInGame BuildMenuInGame(Transform parent, bool floatingStick)
    {
        GameObject go = UI("MenuInGame", parent);
        Transform playGo = UI("PlayMenu", go.transform).transform;
        PlayMenu play = playGo.gameObject.AddComponent<PlayMenu>();
        // Each control button carries a StateAttack: the two skills, hand, leg and block.
        play.btnSkill1 = ControlBtn("ButtonSkill1", playGo, StateAttack.Skill1);
        play.imageIconSkill1 = Img("Icon", play.btnSkill1.transform);
        play.btnSkill2 = ControlBtn("ButtonSkill2", playGo, StateAttack.Skill2);
        play.imageIconSkill2 = Img("Icon", play.btnSkill2.transform);
        ControlBtn("ButtonHang", playGo, StateAttack.HitHang);
        ControlBtn("ButtonLeg", playGo, StateAttack.HitLeg);
        ControlBtn("ButtonBlock", playGo, StateAttack.Block);
        // Adds ButtonPause.
        Buttons(playGo, "Pause");
        Joystick(playGo, floatingStick);

        // The game over menu holds the win, lose and end images, the reward and social buttons,
        // two coin texts and ButtonContinue, ButtonMenu and ButtonRestart.
        Transform overGo = UI("GameOverMenu", go.transform).transform;
        GameOverMenu over = overGo.gameObject.AddComponent<GameOverMenu>();
        over.goWin = Img("Win", overGo, "win").gameObject;
        over.goLose = Img("Lose", overGo, "lose").gameObject;
        over.goEnd = Img("End", overGo, "end").gameObject;
        // The game over menu shows the reward or the social buttons only when the match is lost.
        over.buttonReward1 = RewardedBtn("ButtonReward1", overGo);
        over.buttonReward2 = RewardedBtn("ButtonReward2", overGo);
        // Both social buttons start inactive.
        over.buttonInstagram = Btn("ButtonInstagram", overGo, false);
        over.buttonFacebook = Btn("ButtonFacebook", overGo, false);
        over.textRewardCoins = Txt("RewardCoins", overGo);
        over.textRewardCoins2 = Txt("RewardCoins2", overGo);
        Buttons(overGo, "Continue Menu Restart");

        // The pause menu has only ButtonContinue and ButtonMenu.
        GameObject pauseGo = UI("PauseMenu", go.transform);
        pauseGo.AddComponent<PauseMenu>();
        Buttons(pauseGo.transform, "Continue Menu");

        // MenuInGame is added after its child menus exist; each menu field holds the animator
        // whose hide clip calls Deactivate.
        MenuInGame menu = go.AddComponent<MenuInGame>();
        go.AddComponent<CanvasScaler>();
        menu.playMenu = MenuAnimator(playGo.gameObject);
        menu.gameOverMenu = MenuAnimator(overGo.gameObject);
        menu.pauseMenu = MenuAnimator(pauseGo);
        return menu;
    }

    /// <summary>
    /// The ControlButton sits on the same object as the Button that is returned.
    /// </summary>
    static Button ControlBtn(string name, Transform parent, StateAttack type)
    {
        ControlButton button = Btn<ControlButton>(name, parent);
        button.type = type;
        return button.GetComponent<Button>();
    }

    static Button RewardedBtn(string name, Transform parent)
    {
        ButtonRewarded button = Btn<ButtonRewarded>(name, parent);
        // The label "+100" matches AdmobManager's default rewardCoins of 100; images is an empty
        // array rather than null.
        button.texts = new[] { Txt("Text", button.transform, "+100") };
        button.images = new Image[0];
        // Rewarded buttons start inactive.
        button.gameObject.SetActive(false);
        return button.GetComponent<Button>();
    }

    /// <summary>
    /// The stick: a 200 wide base at (150, 150) with its knob. The floating stick moves its base to the
    /// touch, kept within the 600 x 600 StickArea.
    /// </summary>
    static void Joystick(Transform parent, bool floating)
    {
        GameObject go = UI("Joystick", parent, 150, 150, 200, 200);
        Image background = SetImage(go, "stick");
        // The EventTrigger starts with no entries; Host.Stick invokes whichever entries of a given
        // type it holds when called.
        go.AddComponent<EventTrigger>();
        // The fixed and floating sticks both fill centerJoystick with the knob image; only the
        // floating one gets the fields below.
        BaseJoystick stick = floating ? go.AddComponent<MoveJoystickFloat>() : go.AddComponent<MoveJoystick>();
        stick.centerJoystick = Img("Knob", go.transform, "knob");
        // StickArea is a sibling of the stick under PlayMenu, not its child.
        if (floating)
        {
            ((MoveJoystickFloat)stick).bkgJoystick = background;
            ((MoveJoystickFloat)stick).accessMoveRect = (RectTransform)UI("StickArea", parent, 300, 300, 600, 600).transform;
        }
    }
}
