// What the game's scene files do: makes each scene's objects, sets inspector values and references,
// and wires buttons and controls to their handlers. Art and sound are blank placeholders.
using System;
using System.Linq;
using System.Reflection;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each scene is a method passed to Engine.AddScene. The builders make objects with Go, attach
/// components with Add, and wire button and control listeners directly.
/// </summary>
public static class Scenes
{
    /// <summary>The build order: 0 Loading, 1 MainMenu, 2 Game, 3 Credits.</summary>
    public static void Register()
    {
        // Program.Start loads build index 0, so Loading must stay the first scene added.
        Engine.AddScene("Loading", Loading);
        Engine.AddScene("MainMenu", MainMenu);
        Engine.AddScene("Game", Game);
        Engine.AddScene("Credits", Credits);
    }

    /// <summary>
    /// The parent is set with worldPositionStays false, so the new object keeps its local placement
    /// under the parent. Active is set last; objects made inactive can still be given components
    /// and children afterwards, as the panels are.
    /// </summary>
    static GameObject Go(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null)
            g.transform.SetParent(parent.transform, false);
        g.SetActive(active);
        return g;
    }

    // Kept outside the scene until something clones it.
    static GameObject Prefab(string name)
    {
        // Built like any other object, then handed on through a field such as ButtonPrefab,
        // PlayerListEntryPrefab or uiElement.
        var g = new GameObject(name) { IsPrefab = true };
        return g;
    }

    /// <summary>
    /// init runs on the new component before it is returned, so the caller's later lines see those
    /// values already in place.
    /// </summary>
    static T Add<T>(GameObject g, Action<T> init = null) where T : Component
    {
        var c = g.AddComponent<T>();
        init?.Invoke(c);
        return c;
    }

    static Text Label(string name, GameObject parent, string text = "") => Add<Text>(Go(name, parent), t => t.text = text);

    /// <summary>
    /// Listeners are added, and run on a click, in argument order; TrainingButton, for example,
    /// sets training before it shows the stage panel.
    /// </summary>
    static Button Btn(string name, GameObject parent, params UnityAction[] onClick)
    {
        var b = Go(name, parent).AddComponent<Button>();
        foreach (var a in onClick)
            b.onClick.AddListener(a);
        return b;
    }

    /// <summary>
    /// Sets instance fields by name on the exact runtime type, including non-public ones; a
    /// misspelled name makes GetField return null, and the call then throws.
    /// </summary>
    static void Field(object target, string name, object value) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Clips are numbered from 1: Clips("jump", 2) gives "jump 1" and "jump 2".
    /// </summary>
    static AudioClip[] Clips(string name, int count) => Enumerable.Range(1, count).Select(i => new AudioClip(name + " " + i)).ToArray();

    static void Music(string name)
    {
        // The music object loops a clip named after it, with MusicVolume on the same object as the
        // AudioSource.
        var music = Go(name);
        Add<AudioSource>(music, a => { a.clip = new AudioClip(name); a.loop = true; });
        Add<MusicVolume>(music);
    }

    static void Loading()
    {
        // Each scene has its own EventSystem, which Program's Show and its event-data conversion
        // read through EventSystem.current.
        Add<EventSystem>(Go("EventSystem"));
        var screen = Go("LoadingScreen");
        // The bar starts empty and is named LoadingBar; Program.Start finds it by that name to log
        // its fill.
        Add<LoadingScreen>(screen).LoadingImage = Add<Image>(Go("LoadingBar", screen), i => i.fillAmount = 0f);
    }

    static void Credits()
    {
        Add<EventSystem>(Go("EventSystem"));
        var credits = Go("Credits");
        // The back button returns to the menu through the MenuLoader on the same object.
        var loader = Add<MenuLoader>(credits);
        Label("CreditsText", credits, "Credits");
        Btn("BackButton", credits, loader.LoadMenu);
    }

    static void MainMenu()
    {
        Add<EventSystem>(Go("EventSystem"));
        Add<StageHolder>(Go("StageHolder"));
        Add<CampaignHolder>(Go("CampaignHolder"));
        Music("Music");

        var menu = Go("Menu");
        // The menu's five components all sit on the Menu object.
        var manager = Add<MenuManager>(menu);
        var loader = Add<MenuLoader>(menu);
        var options = Add<OptionsMenu>(menu);
        var config = Add<PlayerConfigMenu>(menu);
        var language = Add<LanguageChanger>(menu);

        // Of the panels under Menu, only MainPanel starts active.
        var main = Go("MainPanel", menu);
        var competition = Go("CompetitionPanel", menu, false);
        var stage = Go("StagePanel", menu, false);
        var play = Go("PlayPanel", menu, false);
        var popup = Go("CampaignPopup", menu, false);
        manager.MainPanel = main;
        manager.CompetitionPanel = competition;
        manager.StagePanel = stage;
        manager.PlayPanel = play;
        manager.CampaignPopup = popup;
        // Closing the popup only hides it; no manager method runs.
        Btn("CloseButton", popup, () => popup.SetActive(false));

        // show hides the main and competition panels, then shows the given one; it does not hide
        // the stage or play panels.
        UnityAction show(GameObject panel) => () => { main.SetActive(false); competition.SetActive(false); panel.SetActive(true); };
        Btn("PlayButton", main, show(competition));
        Btn("TrainingButton", main, () => manager.SetTraining(true), show(stage));
        // The tutorials set their flag and stage, then skip the stage panel and open the play
        // panel.
        Btn("NormalTutorialButton", main, () => manager.SetNormalTutorial(true), manager.SetStage, show(play));
        Btn("RealisticTutorialButton", main, () => manager.SetRealisticTutorial(true), manager.SetStage, show(play));
        Btn("DemoButton", main, manager.PlayDemo);
        Btn("PlayerConfigButton", main, config.MainMenuToConfigPanel);
        Btn("OptionsButton", main, options.SwitchPanels);
        Btn("CreditsButton", main, loader.LoadCredits);
        Btn("ExitButton", main, manager.ExitGame);
        // The profile's four labels start empty.
        var profile = Add<ProfilePanel>(Go("Profile", main));
        profile.PlayerName = Label("PlayerName", profile.gameObject);
        profile.LongestJump = Label("LongestJump", profile.gameObject);
        profile.FavouriteHill = Label("FavouriteHill", profile.gameObject);
        profile.WonMatches = Label("WonMatches", profile.gameObject);
        Add<NickText>(Label("Nick", main).gameObject);
        Add<RandomRecord>(Label("RandomRecord", main).gameObject);

        // Normal play sets no mode flag and goes straight to hill selection.
        Btn("NormalButton", competition, show(stage));
        Btn("TournamentButton", competition, () => manager.SetTournament(true), show(stage));
        Btn("FullWeekendButton", competition, () => manager.SetFullWeekend(true), show(stage));
        Btn("CampaignButton", competition, () => manager.SetCampaign(true), show(stage));
        Btn("BackButton", competition, () => { competition.SetActive(false); main.SetActive(true); });

        // A single hill-button prefab: a click runs StageButton.Select, and a RecordPanel shows
        // the hill's image, name, record and holder. HillSelect spawns its buttons from it, and
        // Lobby reuses it for the map vote.
        var hill = Prefab("HillButton");
        var hillButton = Add<Button>(hill);
        hillButton.onClick.AddListener(Add<StageButton>(hill).Select);
        var record = Add<RecordPanel>(Go("RecordPanel", hill));
        record.HillImage = Add<Image>(Go("HillImage", record.gameObject));
        record.HillName = Label("HillName", record.gameObject);
        record.Record = Label("Record", record.gameObject);
        record.NameOfHolder = Label("NameOfHolder", record.gameObject);
        Add<StageButtonSpawner>(Go("HillSelect", stage)).ButtonPrefab = hill;
        Btn("PlayButton", stage, manager.OpenPlayPanel);

        var players = Add<PlayersText>(Label("PlayersText", play).gameObject);
        players.AIPlayers = Label("AIPlayersText", play);
        // The slider runs from 1 to 50 in whole steps. The value 1 is set inside init, before
        // SetPlayers is added as a listener, so setting it calls nothing.
        players.slider = Add<Slider>(Go("PlayersSlider", play), s => { s.minValue = 1; s.maxValue = 50; s.wholeNumbers = true; s.value = 1; });
        players.slider.onValueChanged.AddListener(players.SetPlayers);
        var difficulty = Add<Dropdown>(Go("Difficulty", play));
        // Five difficulty levels; the chosen index, 0 to 4, reaches SetAIDiff.
        difficulty.AddOptions(new[] { "Easy", "Normal", "Hard", "Expert", "Tough" }.Select(e => new Dropdown.OptionData(e, null)).ToList());
        difficulty.onValueChanged.AddListener(players.SetAIDiff);
        Btn("ResetButton", play, players.ResetPlayers);
        Btn("StartButton", play, manager.LoadGame);

        var optionsPanel = Go("OptionsPanel", menu, false);
        var graphics = Go("GraphicsOptions", menu, false);
        // OptionsMenu's fields are set through Field, so these names must match the declared
        // fields exactly.
        Field(options, "menuPanel", main);
        Field(options, "optionsPanel", optionsPanel);
        Field(options, "graphicsOptions", graphics);
        language.LanguageDropdown = Add<Dropdown>(Go("LanguageDropdown", optionsPanel));
        language.LanguageDropdown.onValueChanged.AddListener(language.SetLanguage);
        // Back from options calls GoBack, while the options button on the main panel calls
        // SwitchPanels.
        Btn("BackButton", optionsPanel, options.GoBack);

        // Player config and the lobby are built last under the same Menu; the lobby gets the hill
        // prefab for its map vote.
        PlayerConfig(menu, main, config);
        Lobby(menu, main, hill);
    }

    static void PlayerConfig(GameObject menu, GameObject main, PlayerConfigMenu config)
    {
        // The config panel starts hidden. Inside it the player lists show, and the configuration
        // section stays hidden until a row is clicked.
        var panel = Go("PlayerConfig", menu, false);
        var lists = Go("ScrollsViews", panel);
        var section = Go("Configuration", panel, false);
        var configPanel = Add<PlayerConfigPanel>(panel);
        // PlayerConfigPanel and PlayerConfigMenu get the same two sections, so both switch the
        // same pair of objects.
        configPanel.scrollsViewsSection = config.scrollsViewsSection = lists;
        configPanel.configurationSection = config.configurationSection = section;
        config.mainMenu = main;
        config.playerConfigPanel = panel;
        // This back button and the main panel's PlayerConfigButton both call
        // MainMenuToConfigPanel.
        Btn("BackButton", panel, config.MainMenuToConfigPanel);

        // One error label serves both name inputs in the section.
        var error = Label("ErrorText", section);
        var nameField = Go("NameField", section);
        Label("Text", nameField);
        var nameInput = Add<PlayerNameInput>(nameField, p => p.ErrorText = error);
        // A name reaches SetName when editing ends, not on each keystroke.
        Add<InputFieldOnClick>(nameField).onEndEdit.AddListener(nameInput.SetName);
        var buttonField = Go("ButtonField", section);
        Add<Button>(buttonField);
        Label("Text", buttonField);
        Add<PlayerNameInput>(buttonField, p => p.ErrorText = error);

        var style = Add<JumpingStyle>(Go("Style", section));
        // Each style button passes its enum value as an int.
        Btn("ClassicButton", style.gameObject, () => style.SetStyle((int)JumpingStyle.Style.Classic));
        Btn("RealisticButton", style.gameObject, () => style.SetStyle((int)JumpingStyle.Style.Realistic));
        var flag = Add<FlagSelect>(Go("Flag", section));
        flag.FlagImage = Add<Image>(flag.gameObject);
        Btn("NextFlagButton", flag.gameObject, flag.NextFlag);

        var preview = Go("Preview", section);
        // The preview renderer starts with four default materials.
        Add<SkinnedMeshRenderer>(preview).materials = Enumerable.Range(0, 4).Select(i => new Material("Default")).ToArray();
        // Makes one editor part per distinct equipment type in CustomizableObject.Items, each with
        // a MaterialSwapper on the preview and a Next button. ToArray runs the Select at once, so
        // these objects exist before the row prefab takes the array.
        var types = CustomizableObject.Items.Select(e => e.Type).Distinct().ToList();
        var parts = types.Select(t =>
        {
            Add<MaterialSwapper>(preview).Type = t;
            var part = Add<SelectEquipmentPart>(Go(t.name, section), p => { p.Type = t; p.Preview = preview; });
            Btn("Next" + t.name + "Button", part.gameObject, part.NextItem);
            return part;
        }).ToArray();
        Btn("DoneButton", section, config.BackToConfigPanel);

        // PlayerRow prefab: its PlayerConfigButton points at the section's shared name field,
        // button field, style, flag and equipment parts, all set through Field.
        var row = Prefab("PlayerRow");
        var pcb = Add<PlayerConfigButton>(row);
        Field(pcb, "inputField", nameField);
        Field(pcb, "buttonField", buttonField);
        Field(pcb, "jumpStyle", style);
        Field(pcb, "flagSelect", flag);
        Field(pcb, "equipmentParts", parts);
        var rowButton = Add<Button>(row);
        // The four setters run first and the panel switch last, so the section is filled before it
        // shows.
        foreach (var a in new UnityAction[] { pcb.SetInputField, pcb.SetJumpStyle, pcb.SetFlagSelect, pcb.SetEquipmentSelect })
            rowButton.onClick.AddListener(a);
        rowButton.onClick.AddListener(() => { lists.SetActive(false); section.SetActive(true); });
        Label("Name", row);
        // The human list clones PlayerRow and shares the section's name field and style.
        var humans = Add<PlayerNamesEdit>(Go("Humans", lists), e => { e.uiElement = row; e.input = nameField; e.style = style; });

        // AI rows have their own error label and a name input with a flag image and a next-flag
        // button; their list gets Count 75 and AI set.
        var aiError = Label("AIErrorText", lists);
        var aiRow = Prefab("AIRow");
        Label("Name", aiRow);
        var aiInput = Add<PlayerNameInput>(aiRow, p => p.ErrorText = aiError);
        aiInput.FlagImage = Add<Image>(Go("Flag", aiRow));
        Add<InputFieldOnClick>(aiRow).onEndEdit.AddListener(aiInput.SetName);
        Btn("NextFlagButton", aiRow, aiInput.NextFlag);
        Add<PlayerNamesEdit>(Go("AIs", lists), e => { e.uiElement = aiRow; e.Count = 75; e.AI = true; e.style = style; });
    }

    static void Lobby(GameObject menu, GameObject main, GameObject hill)
    {
        // The lobby stays active under Menu with a PhotonView, while its four panels start hidden.
        var lobbyObject = Go("Lobby", menu);
        Add<PhotonView>(lobbyObject);
        var lobby = Add<LobbyMainPanel>(lobbyObject);
        lobby.MainMenu = main;
        lobby.Fade = Go("Fade", lobbyObject, false);
        lobby.PlayPanel = Go("OnlinePanel", lobbyObject, false);
        lobby.LoginPanel = Go("LoginPanel", lobbyObject, false);
        lobby.InsideRoomPanel = Go("InsideRoomPanel", lobbyObject, false);
        // OnlineButton sits on the main panel but is built here with the lobby, and it opens the
        // online panel directly.
        Btn("OnlineButton", main, () => { main.SetActive(false); lobby.PlayPanel.SetActive(true); });

        // Each mode button passes its mode name to OnLoginButtonClicked.
        Btn("NormalOnlineButton", lobby.PlayPanel, () => lobby.OnLoginButtonClicked("Normal"));
        Btn("TournamentOnlineButton", lobby.PlayPanel, () => lobby.OnLoginButtonClicked("Tournament"));
        Btn("BackButton", lobby.PlayPanel, () => { lobby.PlayPanel.SetActive(false); main.SetActive(true); });

        Btn("JoinNormalButton", lobby.LoginPanel, () => lobby.JoinGame("Normal"));
        Btn("JoinTournamentButton", lobby.LoginPanel, () => lobby.JoinGame("Tournament"));
        // The leave button runs the lobby's handler before swapping back to the online panel.
        Btn("LeaveOnlineButton", lobby.LoginPanel, lobby.OnLeaveOnlineButtonClicked, () => { lobby.LoginPanel.SetActive(false); lobby.PlayPanel.SetActive(true); });
        Add<OnlineCounter>(Label("OnlineCounter", lobby.LoginPanel).gameObject);

        var room = lobby.InsideRoomPanel;
        Btn("LeaveButton", room, lobby.OnLeaveGameButtonClicked);
        // The lobby keeps StartGameButton and ReadyText; the text starts as "Not everyone is
        // ready".
        lobby.StartGameButton = Btn("StartGameButton", room, lobby.OnStartGameButtonClicked);
        lobby.ReadyText = Label("ReadyText", room, "Not everyone is ready").gameObject;
        lobby.PlayersPanel = Go("PlayersPanel", room);
        // The map vote reuses the menu's hill prefab, and the count vote spawns CountButtons for
        // 1, 3 and 5; both panels start hidden.
        lobby.MapVotePanel = Add<StageButtonSpawner>(Go("MapVotePanel", room, false), s => s.ButtonPrefab = hill);
        var count = Prefab("CountButton");
        Add<Button>(count).onClick.AddListener(Add<CountButton>(count).Select);
        lobby.MapCountVotePanel = Add<CountButtonSpawner>(Go("MapCountVotePanel", room, false), s => { s.ButtonPrefab = count; s.Counts = new System.Collections.Generic.List<int> { 1, 3, 5 }; });

        var entry = Prefab("PlayerListEntry");
        var listEntry = Add<PlayerListEntry>(entry);
        listEntry.HostText = Label("HostText", entry);
        listEntry.PlayerNameText = Label("PlayerNameText", entry);
        // The ready button is built without listeners, and the ready image starts disabled.
        listEntry.PlayerReadyButton = Btn("PlayerReadyButton", entry);
        Label("Text", listEntry.PlayerReadyButton.gameObject);
        listEntry.PlayerReadyImage = Add<Image>(Go("PlayerReadyImage", entry), i => i.enabled = false);
        lobby.PlayerListEntryPrefab = entry;

        // The popup starts hidden, and its close button is built without listeners.
        var popup = Add<OnlinePopup>(Go("OnlinePopup", lobbyObject, false));
        popup.Text = Label("Text", popup.gameObject);
        popup.CloseButton = Btn("CloseButton", popup.gameObject);
        lobby.OnlinePopup = popup;
    }

    static void Game()
    {
        Add<EventSystem>(Go("EventSystem"));
        // The camera carries the MainCamera tag.
        var camera = Go("Main Camera");
        camera.tag = "MainCamera";
        Add<Camera>(camera);
        Music("Music");

        var canvasObject = Go("Canvas");
        var canvas = Add<CanvasManager>(canvasObject);
        var loader = Add<MenuLoader>(canvasObject);
        // Of the canvas panels, only JudgeScore starts active.
        canvas.PlayerPanel = Go("PlayerPanel", canvasObject, false);
        canvas.ScorePanel = Go("ScorePanel", canvasObject, false);
        canvas.TournamentScorePanel = Go("TournamentScorePanel", canvasObject, false);
        canvas.OnlineWaitPanel = Go("OnlineWaitPanel", canvasObject, false);
        canvas.JudgeScore = Go("JudgeScore", canvasObject);
        canvas.PlayerMoveText = Go("PlayerMoveText", canvasObject, false);
        canvas.PauseMenu = Go("PauseMenu", canvasObject, false);
        canvas.winPopup = Go("WinPopup", canvasObject, false);

        // next makes a button with a NextButton on it. Each handler factory receives that
        // NextButton so its methods can be bound, and the listeners run in the order given.
        NextButton next(string name, GameObject panel, params Func<NextButton, UnityAction>[] handlers)
        {
            var b = Btn(name, panel);
            var n = Add<NextButton>(b.gameObject);
            foreach (var h in handlers)
                b.onClick.AddListener(h(n));
            return n;
        }
        next("NextButton", canvas.PlayerPanel, n => n.ShowPanel);
        // Hill select runs SetHillSelect first, then loads the menu.
        next("HillSelectButton", canvas.ScorePanel, n => n.SetHillSelect, n => loader.LoadMenu);
        next("NextButton", canvas.ScorePanel, n => n.NextPlayer);
        Add<NextHillText>(Label("NextHillText", canvas.TournamentScorePanel).gameObject);
        next("NextStageButton", canvas.TournamentScorePanel, n => n.NextStage);
        // The wait panel's time label is named WaitTime.
        Add<OnlineJumpCheck>(canvas.OnlineWaitPanel).Time = Label("WaitTime", canvas.OnlineWaitPanel);
        // PlayerMoveText gets a Text, a PlayerTextMove and an animated Signaller child.
        Add<Text>(canvas.PlayerMoveText);
        Add<Animator>(Go("Signaller", canvas.PlayerMoveText));
        Add<PlayerTextMove>(canvas.PlayerMoveText);

        var pause = Add<PauseMenu>(canvas.PauseMenu);
        // Each pause-menu button gets an Outline and an OutlineChange.
        foreach (var b in new[] { Btn("ResumeButton", canvas.PauseMenu, pause.Resume), Btn("RestartButton", canvas.PauseMenu, pause.Restart), Btn("MenuButton", canvas.PauseMenu, () => pause.LoadScene("MainMenu")) })
        {
            Add<Outline>(b.gameObject);
            Add<OutlineChange>(b.gameObject);
        }
        // The pause button shows the pause menu directly, without going through PauseMenu.
        Btn("PauseButton", canvasObject, () => canvas.PauseMenu.SetActive(true));
        Add<RecordScoreText>(Label("RecordText", canvasObject).gameObject);
        Add<OnlineTimeText>(Label("OnlineTime", canvasObject).gameObject);
        var tutorial = Go("Tutorial", canvasObject, false);
        Add<RealisticTutorialTexts>(Label("TutorialText", tutorial).gameObject);
        // GameManager gets a PhotonView; its tutorial panels are listed as TutorialPanel, then
        // TutorialEndPanel.
        var manager = Add<GameManager>(Go("GameManager"));
        Add<PhotonView>(manager.gameObject);
        manager.Tutorial = tutorial;
        manager.TutorialPanels.Add(Go("TutorialPanel", canvasObject, false));
        manager.TutorialPanels.Add(Go("TutorialEndPanel", canvasObject, false));

        var effects = Go("Effects");
        var effectsAnimator = Add<Animator>(Go("JumpEffects", effects));
        var hillEffects = Add<Animator>(Go("HillEffects", effects));
        var point = Go("EffectPoint", effects);

        // The player starts at height 10, above the ground.
        var player = Go("Player");
        player.transform.position = new Vector3(0f, 10f, 0f);
        Add<Collider2D>(player);
        var controller = Add<PlayerController>(player);
        var model = Add<Animator>(Go("JumperModel", player));
        // The jumper's animator starts with FallCount 3, and a RemoveFallCount behaviour is
        // attached to its Fall state.
        model.SetInteger("FallCount", 3);
        model.AddBehaviour("Fall", ScriptableObject.CreateInstance<RemoveFallCount>());
        controller.Animators.Add(model);
        // The start, jump and landing sounds get two clips each, and sliding gets three.
        Add<PlayerSounds>(player, s =>
        {
            s.start = Clips("start", 2);
            s.slidingSound = Clips("slide", 3);
            s.jump = Clips("jump", 2);
            s.landGood = Clips("land good", 2);
            s.landBad = Clips("land bad", 2);
        });
        // Effects gets both effect animators, the effect point and a PlayerPosition child of the
        // player.
        Add<Effects>(player, e => { e.AnimatorEffects = effectsAnimator; e.AnimatorHillEffects = hillEffects; e.point = point; e.playerPosition = Go("PlayerPosition", player); });
        Add<RecordCheck>(player);
        Add<JumperEnd>(Go("JumperEnd", player));
        // The shadow sits one unit below the player.
        Add<PlayerShadow>(Go("Shadow", player)).transform.localPosition = new Vector3(0f, -1f, 0f);

        var ground = Go("Ground");
        // Ground is on the Ground layer, with a collider 400 wide and 2 high.
        ground.layer = LayerMask.NameToLayer("Ground");
        Add<Collider2D>(ground).size = new Vector2(400f, 2f);
        Add<JumpZone>(Go("HSZone"), z => z.Zone = PlayerController.Zone.HS);
        var finish = Go("FinishZone");
        // The finish and respawn zones are told apart by their tags.
        finish.tag = "Finish";
        Add<Collider2D>(finish);
        var respawn = Go("RespawnZone");
        respawn.tag = "Respawn";
        Add<Collider2D>(respawn);
        var crowd = Go("Crowd");
        Add<AudioSource>(crowd);
        Add<Collider2D>(crowd);
        // The crowd plays from three cheer clips.
        Add<RandomAudioPlayer>(crowd).audioClips = Clips("cheer", 3);

        var background = Go("Background");
        Add<Parallax>(Go("Mountains", background), p => { p.x = true; p.xOffset = 2f; p.magnitude = 0.5f; });
        Add<Parallax>(Go("Clouds", background), p => { p.x = true; p.y = true; p.magnitude = 0.2f; p.magnitude2 = 0.1f; });
        // Two objects share the name Tree, so Program.Find reaches the second one as Tree#2.
        Add<ActivatorHue>(Go("Tree", background));
        Add<ActivatorHue>(Go("Tree", background));
        Add<ActivatorHue>(Go("Snowman", background));
    }
}
