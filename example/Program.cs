// The console host: it does the Unity engine's part for the game's scripts. It lays out each scene's objects as
// the Inspector would wire them, runs 60 frames a second, turns typed commands into keys and button clicks, and
// prints what the screen would show that changed. Sprites are blank placeholders and dialogue sentences only name
// their dialogue.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the game's scripts from typed commands. Scenes are laid out here, frames run through
/// Engine, and after each command only the screen lines that differ from the snapshot in shown are
/// printed.
/// </summary>
public static class Game
{
    /// <summary>
    /// One frame's length. Run turns seconds into frames with it, so 0.5 seconds is 30 frames and 2
    /// seconds is 120.
    /// </summary>
    public const float Step = 1f / 60;
    /// <summary>
    /// Printed for any line that matches no command; such a line runs no frames and prints no
    /// report.
    /// </summary>
    const string Usage = "commands: left S | right S | wait S | e | w | space | click NAME";
    /// <summary>
    /// The current scene's clickable buttons. A null panel means the button is always offered;
    /// otherwise it is offered only while its panel is active in the hierarchy.
    /// </summary>
    static readonly List<(GameObject panel, string name, Action click)> buttons = new List<(GameObject, string, Action)>();
    /// <summary>
    /// The objects Place laid out in the current scene, in order, for the scene line that a load
    /// prints.
    /// </summary>
    static readonly List<GameObject> placed = new List<GameObject>();
    /// <summary>
    /// The screen as last reported, keyed as Snapshot keys it; Report prints only entries that are
    /// new or that differ from it.
    /// </summary>
    static Dictionary<string, string> shown = new Dictionary<string, string>();
    static readonly Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode> { ["e"] = KeyCode.E, ["w"] = KeyCode.W, ["space"] = KeyCode.Space };
    /// <summary>
    /// Every line the host prints goes here; Start replaces it with the writer it is given.
    /// </summary>
    static TextWriter output = Console.Out;

    public static void Main()
    {
        Start(Console.Out);
        string line;
        // Quit is checked before each read, so a QuitGame click ends the loop without waiting for
        // more input; the end of input ends it too.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    /// <summary>Lists the scenes in build order and loads the main menu.</summary>
    public static void Start(TextWriter writer)
    {
        output = writer;
        // Numbers then print with a point on any machine, as in "x 1.5".
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Cleared so that Start can run again after a quit.
        Application.quitRequested = false;
        // Report runs as the old scene unloads. With shown equal to the screen as it stands, that
        // first Report prints nothing.
        shown = Snapshot();
        // Report is the unload hook, so whatever changed in a scene's last frames is printed
        // before the next scene's line.
        Engine.Setup(Report,
            Scene("1_MainMenuScene", MainMenu), Scene("2_GameScene1", GameScene1), Scene("3_TunnelScene", Tunnel),
            Scene("4_CourtyardScene", Courtyard), Scene("5_ChurchScene", Church), Scene("6_CorridorScene", Corridor),
            Scene("7_EntityScene", EntityScene), Scene("8_Ending", Ending));
        // Called between frames, so the load happens at once and prints the menu's scene line.
        SceneManager.LoadScene("1_MainMenuScene");
    }

    public static void Command(string line)
    {
        // Extra spaces are dropped, so "left   2" still gives two words.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A list of tuples yields a default tuple when nothing matches, and its click is null. An
        // unknown name, or a button whose panel is hidden, therefore falls through to the error
        // line.
        var click = words.Length == 2 && words[0] == "click" ? buttons.FirstOrDefault(b => b.name == words[1] && Shown(b.panel)).click : null;
        // Negative seconds and NaN fail this check and fall through to the usage line.
        if (words.Length == 2 && (words[0] == "left" || words[0] == "right" || words[0] == "wait")
            && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) && seconds >= 0)
        {
            Input.SetAxis("Horizontal", words[0] == "left" ? -1 : words[0] == "right" ? 1 : 0);
            Run(seconds);
            // Releasing the axis and running one more frame lets the scripts see the stop, so
            // "right 1" runs 61 frames in all.
            Input.SetAxis("Horizontal", 0);
            Run(Step);
        }
        else if (words.Length == 1 && keys.TryGetValue(words[0], out var key))
        {
            // GetKeyDown is true only in the next frame, because each frame clears the pressed
            // keys at its end.
            Input.PressKey(key);
            Run(Step);
            // Then half a second, 30 frames, so that what the key started can play out before the
            // report.
            Run(0.5f);
        }
        else if (click != null)
        {
            // The click runs between frames, so a scene load that it asks for happens at once.
            click();
            Run(0.5f);
        }
        else
        {
            // Returns before Report, so a bad line leaves the screen as it was.
            output.WriteLine(words.Length == 2 && words[0] == "click" ? $"no button {words[1]} is shown" : Usage);
            return;
        }
        Report();
    }

    static void Run(float seconds)
    {
        // Rounds to whole frames: 0.01 seconds is 0.6 frames and rounds to 1, while 0.005 is 0.3
        // frames and runs none. The loop also stops early once the game quits.
        for (int frames = (int)Math.Round(seconds / Step); frames > 0 && !Application.quitRequested; frames--)
        {
            Engine.Frame(Step);
        }
    }

    static bool Shown(GameObject panel) => panel == null || panel.activeInHierarchy;

    /// <summary>Lays a scene out and prints its name and where its objects stand; what its scripts change shows later.</summary>
    static (string, Action) Scene(string name, Action layout) => (name, () =>
    {
        // The old scene's buttons and placed objects are dropped before the layout adds the new
        // scene's.
        buttons.Clear();
        placed.Clear();
        layout();
        // Prints, for example, "scene 3_TunnelScene: Player 0, EndZone 20". The format "0.#" drops
        // a zero fraction, and objects that are off get "(off)".
        output.WriteLine($"scene {name}" + string.Concat(placed.Select((o, i) => (i == 0 ? ": " : ", ") + $"{o.name} {o.transform.position.x:0.#}" + (o.activeSelf ? "" : " (off)"))));
        // The laid-out scene becomes the baseline, so the next report shows only what the scripts
        // change, apart from the entries set below, which are always reported once.
        shown = Snapshot();
        // Without this entry the next report prints the player's full line.
        shown.Remove("player");
        // An empty list makes the next report print the buttons on offer.
        shown["buttons"] = "buttons:";
        // Music started during layout would match the baseline. Marking every source as stopped
        // makes the first report print, for example, "CalmMusic plays".
        foreach (var music in Engine.Objects.Where(o => o.GetComponent<AudioSource>() != null))
        {
            shown["music " + music.name] = music.name + " stops";
        }
    });

    /// <summary>What the screen shows, a line a thing, keyed by what it is.</summary>
    static Dictionary<string, string> Snapshot()
    {
        var now = new Dictionary<string, string>();
        // Find skips inactive objects, so a player that is switched off gets no line. Player
        // always adds an Animator, so a is set here.
        if (GameObject.Find("Player") is GameObject player)
        {
            var t = player.transform;
            var a = player.GetComponent<Animator>();
            // A clip set by Play wins over the bools; otherwise jumping beats walking, which beats
            // idle. A negative scale x, such as -1, reads as facing left.
            now["player"] = $"Player x {t.position.x:0.0} y {t.position.y:0.0} facing {(t.localScale.x > 0 ? "right" : "left")} health {GlobalInfo.health} "
                + (a.state ?? (a.GetBool("IsJumping") ? "jumping" : a.GetBool("IsWalking") ? "walking" : "idle"));
        }
        foreach (var o in Engine.Objects)
        {
            // Keys join kind and name, so each line is compared with its own earlier value.
            // Objects that share a name share a key, and the later one wins.
            now["on " + o.name] = o.name + (o.activeSelf ? " on" : " off");
            if (o.GetComponent<Text>() is Text text)
            {
                // Text on a hidden object, such as the dialogue inside a closed box, prints as
                // empty quotes.
                now["text " + o.name] = $"{o.name}: \"{(o.activeInHierarchy ? text.text : "")}\"";
            }
            if (o.GetComponent<SpriteRenderer>() is SpriteRenderer sprite)
            {
                now["sprite " + o.name] = $"{o.name} shows {sprite.sprite?.name}";
            }
            if (o.GetComponent<AudioSource>() is AudioSource music)
            {
                now["music " + o.name] = o.name + (music.isPlaying ? " plays" : " stops");
            }
            // The player's clip already shows in its own line.
            if (o.name != "Player" && o.GetComponent<Animator>()?.state is string state)
            {
                now["anim " + o.name] = $"{o.name} plays {state}";
            }
            // Only entities get a position line, so their movement shows up in reports.
            if (o.GetComponent<EntityScript>() != null)
            {
                now["x " + o.name] = $"{o.name} x {o.transform.position.x:0.0}";
            }
        }
        now["buttons"] = "buttons:" + string.Concat(buttons.Where(b => Shown(b.panel)).Select(b => " " + b.name));
        return now;
    }

    /// <summary>Prints what changed since the last report; a one-shot animation ends once shown.</summary>
    static void Report()
    {
        // Only entries present now are compared, so an entry that has vanished prints nothing.
        foreach (var line in Snapshot().Where(s => !shown.TryGetValue(s.Key, out var old) || old != s.Value))
        {
            output.WriteLine(line.Value);
        }
        // Clearing the played state lets the same clip print again when it is played again;
        // otherwise a repeat would match the old line.
        foreach (var animator in Engine.Objects.Select(o => o.GetComponent<Animator>()).Where(a => a != null))
        {
            animator.state = null;
        }
        // Taken after the clearing, so the baseline holds no one-shot states.
        shown = Snapshot();
    }

    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    static GameObject Place(string name, float x, float radius, string layer = "Default", bool on = true)
    {
        // NameToLayer adds a layer name it has not seen, so "Player" and "Enemies" each get a
        // layer on first use.
        var o = new GameObject(name) { layer = LayerMask.NameToLayer(layer) };
        o.transform.position = new Vector3(x, 0, 0);
        // A radius of 0 adds no collider, so the object never touches anything. The courtyard
        // gates are placed this way.
        if (radius > 0)
        {
            o.AddComponent<Collider2D>().radius = radius;
        }
        o.SetActive(on);
        placed.Add(o);
        return o;
    }

    static Text Label(string name, string text = "")
    {
        var label = Add<Text>(name);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Snapshot prints sprite names, so a swap shows as, for example, "Bandit shows BanditDead".
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    static SpriteRenderer Look(GameObject o)
    {
        var renderer = o.AddComponent<SpriteRenderer>();
        renderer.sprite = Art(o.name);
        return renderer;
    }

    static Transform AttackPoint(GameObject o, float x)
    {
        var point = new GameObject(o.name + "AttackPoint").transform;
        point.parent = o.transform;
        // The offset is multiplied by the parent's scale. With the parent at x 3 and an offset of
        // 1, the point sits at 4, and at 2 once the scale x is flipped to -1.
        point.localPosition = new Vector3(x, 0, 0);
        return point;
    }

    /// <summary>
    /// Say("leader first") gives "[leader first 1/2]" and "[leader first 2/2]".
    /// </summary>
    static Dialogue Say(string what) => new Dialogue { sentences = new[] { $"[{what} 1/2]", $"[{what} 2/2]" } };

    static GameObject Panel(string name, params (string name, Action click)[] clicks)
    {
        var panel = new GameObject(name);
        // Panels start hidden, so their buttons are neither listed nor clickable until a script
        // turns the panel on.
        panel.SetActive(false);
        buttons.AddRange(clicks.Select(c => (panel, c.name, c.click)));
        return panel;
    }

    static void Player(float x, Text upper)
    {
        // A radius of 0.5 against an NPC's 2 makes triggers fire within 2.5. With the Helper at 8,
        // contact starts once the player reaches 5.5.
        var o = Place("Player", x, 0.5f, "Player");
        o.tag = "Player";
        // The body takes impulses and falls to y 0 in each frame.
        o.AddComponent<Rigidbody2D>();
        var player = o.AddComponent<PlayerMovement>();
        player.HealthBar = Add<Image>("HealthBar");
        player.animator = o.AddComponent<Animator>();
        player.spriteRenderer = Look(o);
        player.deadSprite = Art("PlayerDead");
        player.attackPoint = AttackPoint(o, 1);
        player.upperText = upper;
    }

    /// <summary>Created before its NPC, so that the E that opens a talk neither skips its first sentence nor
    /// reopens a talk that just closed.</summary>
    static DialogueManager Talk(Text upper)
    {
        var manager = Add<DialogueManager>("DialogueManager");
        manager.upperText = upper;
        // The text is the box's child, so hiding the box also empties the text in the snapshot.
        manager.image = new GameObject("DialogueBox");
        manager.dialogueText = Label("DialogueText");
        manager.dialogueText.transform.parent = manager.image.transform;
        manager.image.SetActive(false);
        return manager;
    }

    static GameObject Npc(DialogueManager manager, string name, float x, Text upper)
    {
        var o = Place(name, x, 2f);
        o.AddComponent<NPCScript>().UIElement = upper;
        // The manager keeps a single NPC, the last one made for it.
        manager.NPC = o;
        return o;
    }

    static void Helper(DialogueManager manager, float x, Text upper)
    {
        var helper = Npc(manager, "Helper", x, upper).AddComponent<HelperDialogue>();
        helper.startDialogue = Say("helper start");
        helper.hurtDialogue = Say("helper hurt");
        helper.combatDialogue = Say("helper combat");
        helper.optionsDialogue = Say("helper options");
        helper.leaveDialogue = Say("helper leave");
        helper.loreDialogue = Say("helper lore");
        helper.truthDialogue = Say("helper truth");
        helper.sadDialogue = Say("helper sad");
        // These three buttons call the helper's methods and are offered only while its panel is
        // on.
        helper.UIElement = Panel("HelperOptions", ("TriggerCombatDialogue", helper.TriggerCombatDialogue),
            ("TriggerLoreDialogue", helper.TriggerLoreDialogue), ("TriggerLeaveDialogue", helper.TriggerLeaveDialogue));
    }

    /// <summary>The first source plays as the scene starts.</summary>
    static GameObject Music()
    {
        var music = Add<MusicScript>("Music");
        music.source1 = Add<AudioSource>("CalmMusic");
        music.source2 = Add<AudioSource>("CombatMusic");
        music.source1.Play();
        return music.gameObject;
    }

    static GameObject Enemy(string name, float x, bool on)
    {
        // Enemies use the "Enemies" layer and a trigger radius of 2.
        var o = Place(name, x, 2f, "Enemies", on);
        o.AddComponent<EnemyScript>();
        return o;
    }

    /// <summary>Its name's first letter picks how hard it hits.</summary>
    static GameObject Bandit(string name, float x)
    {
        var o = Enemy(name, x, false);
        var bandit = o.AddComponent<AttackEnemyScript>();
        // An offset of -1 puts the attack point on the bandit's left until its scale is flipped.
        bandit.attackPoint = AttackPoint(o, -1);
        bandit.animator = o.AddComponent<Animator>();
        bandit.spriteRenderer = Look(o);
        bandit.deadSprite = Art(name + "Dead");
        return o;
    }

    static void MainMenu()
    {
        var menu = Add<MainMenuScript>("MainMenu");
        // With a null panel, both menu buttons are always offered.
        buttons.Add((null, "PlayGame", menu.PlayGame));
        buttons.Add((null, "QuitGame", menu.QuitGame));
    }

    static void GameScene1()
    {
        var upper = Label("UpperText");
        Player(0, upper);
        Helper(Talk(upper), 8, upper);
        // Laid out along x: player 0, helper 8, first enemy 25, bandits 40, 55 and 70, well 100,
        // gates 130 and the way on at 140.
        var first = Enemy("FirstDocileEnemy", 25, true);
        var docile = first.AddComponent<FirstDocileEnemyScript>();
        var spawn = Add<SpawnEnemiesScene1>("SpawnEnemies");
        spawn.enemies = new[] { Bandit("Bandit", 40), Bandit("ClubBandit", 55), Bandit("AxeBandit", 70) };
        // The spawner starts off; the docile enemy and the revisit script both hold it.
        spawn.gameObject.SetActive(false);
        var well = Place("Well", 100, 2f);
        well.AddComponent<WellScript>().UIElement = upper;
        // The closed and open gates stand at the same spot, and the closed ones start off.
        var closed = Place("ClosedGates", 130, 2f, on: false);
        var closedGate = closed.AddComponent<ClosedGateScene>();
        closedGate.UIElement = upper;
        closedGate.well = well;
        var open = Place("OpenGates", 130, 2f);
        open.AddComponent<OpenGatesScript>().UIElement = upper;
        Place("WayOn", 140, 2f).AddComponent<ToEntityScript>().UIElement = upper;
        docile.UIElement = upper;
        docile.spriteRenderer = Look(first);
        docile.deadSprite = Art("FirstDocileEnemyDead");
        docile.spawnEnemies = spawn.gameObject;
        docile.music = Music();
        docile.openGates = open;
        docile.closedGates = closed;
        var revisit = Add<RevisitFirstSceneScript>("Revisit");
        revisit.firstEnemy = first;
        revisit.openGates = open;
        revisit.spawnEnemies = spawn.gameObject;
        revisit.closedGates = closed;
    }

    static void Tunnel()
    {
        Player(0, Label("UpperText"));
        // Starting at 0, the player touches the EndZone at 20 once x reaches 17.5, since the radii
        // add up to 2.5.
        Place("EndZone", 20, 2f).AddComponent<EndZoneScript>();
    }

    static void Courtyard()
    {
        var upper = Label("UpperText");
        // Starting at 10, the player is 6 from OldSoldier and 10 from the exit, so no trigger
        // fires at first.
        Player(10, upper);
        var soldier = Npc(Talk(upper), "OldSoldier", 16, upper).AddComponent<OldSoldierDialogue>();
        soldier.firstDialogue = Say("old soldier first");
        soldier.secondDialogue = Say("old soldier second");
        var gates = Add<GateControllerScript>("GateController");
        // A radius of 0 gives the gates no collider.
        gates.closedGate = Place("ClosedGate", 0, 0);
        gates.openGate = Place("OpenGate", 0, 0);
        Place("ChurchDoor", 30, 2f).AddComponent<ChurchDoorScript>().UIElement = upper;
        Place("CourtyardExit", 0, 2f).AddComponent<ExitCourtyardScript>().UIElement = upper;
        Music();
    }

    static void Church()
    {
        var upper = Label("UpperText");
        Player(0, upper);
        var leader = Npc(Talk(upper), "townLeader", 10, upper).AddComponent<VillageLeaderDialogue>();
        leader.firstDialogue = Say("leader first");
        leader.secondDialogue = Say("leader second");
        leader.optionDialogue = Say("leader options");
        leader.UIElement = Panel("LeaderOptions", ("TriggerSecondDialogue", leader.TriggerSecondDialogue), ("BadEnding", leader.BadEnding));
        // The exit is 4 from the player's start, more than 2.5, so it does not fire at once.
        Place("ChurchExit", -4, 2f).AddComponent<ExitChurchScript>().UIElement = upper;
    }

    static void Corridor()
    {
        var upper = Label("UpperText");
        Player(0, upper);
        Place("CorridorEnd", 20, 2f).AddComponent<CorridorEndzoneScript>().UIElement = upper;
    }

    static void EntityScene()
    {
        var upper = Label("UpperText");
        Player(0, upper);
        Helper(Talk(upper), -8, upper);
        var endGame = Add<EndGameScript>("EndGame").gameObject;
        for (int i = 1; i <= 5; i++)
        {
            // The entities stand at 5, 15, 25, 35 and 45, and all share one EndGame object.
            var entity = Enemy("Entity" + i, i * 10 - 5, true).AddComponent<EntityScript>();
            entity.endGame = endGame;
            entity.animator = entity.gameObject.AddComponent<Animator>();
            entity.spriteRenderer = Look(entity.gameObject);
            entity.deadSprite = Art(entity.name + "Dead");
        }
    }

    static void Ending()
    {
        var end = Add<EndScript>("Ending");
        end.GoodEnding = Label("GoodEnding", "The good ending.").gameObject;
        end.BadEnding = Label("BadEnding", "The bad ending.").gameObject;
        end.Credits = Label("Credits", "The credits.").gameObject;
        // All three start off, so their texts print empty until a script switches one on.
        foreach (var o in new[] { end.GoodEnding, end.BadEnding, end.Credits })
        {
            o.SetActive(false);
        }
    }
}
