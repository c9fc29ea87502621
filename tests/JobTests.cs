// The jobs of the game, played through the host's own scenes with the commands that a player types.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game through typed commands and checks its scenes, named objects and the static
/// GlobalInfo flags after each step. The constructor starts a game on the StringWriter and clicks
/// PlayGame, and Play sends commands to Game.Command and returns only the text they added.
/// GlobalInfo is shared by every test, and the assembly attribute keeps the tests from running in
/// parallel. Distances follow from the first scene's walk of ten units per command unit: right 1
/// from x 0 ends at x 10.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Receives all game output for the whole test and is never cleared.
    /// </summary>
    readonly StringWriter screen = new StringWriter();

    /// <summary>Each test starts a new game from the menu, in 2_GameScene1.</summary>
    public JobTests()
    {
        Game.Start(screen);
        Play("click PlayGame");
    }

    /// <summary>
    /// Records the writer's length before the commands and returns what came after, so earlier
    /// output such as the menu text can't satisfy a Contains check.
    /// </summary>
    string Play(params string[] commands)
    {
        int start = screen.ToString().Length;
        foreach (var command in commands)
        {
            Game.Command(command);
        }
        return screen.ToString().Substring(start);
    }

    /// <summary>
    /// GameObject.Find returns null for an absent or inactive object, which the Assert.Null checks
    /// rely on; Get on such a name throws instead.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name);
    static T Get<T>(string name) => Find(name).GetComponent<T>();
    static Transform Player => Find("Player").transform;
    static string Shown(string name) => Get<Text>(name).text;
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void PlayGameResetsTheRunAndQuitGameEndsTheProgram()
    {
        // Restarting returns the game to the menu, so the flags set next can be shown to be reset
        // by PlayGame.
        Game.Start(screen);
        // Every flag is set opposite to its fresh value and health to 30, so each assert below
        // proves a rewrite.
        GlobalInfo.isAgro = GlobalInfo.playerKnowsTruth = GlobalInfo.atFinalScene = true;
        GlobalInfo.isBadEnding = GlobalInfo.canMove = false;
        GlobalInfo.health = 30;
        Assert.Contains("buttons: PlayGame QuitGame", Play("click PlayGame"));
        Assert.Equal("2_GameScene1", Scene);
        Assert.False(GlobalInfo.isAgro || GlobalInfo.playerKnowsTruth || GlobalInfo.atFinalScene);
        Assert.True(GlobalInfo.isBadEnding && GlobalInfo.canMove);
        Assert.Equal(100, GlobalInfo.health);

        Game.Start(screen);
        Play("click QuitGame");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void WalkingMovesAndTurnsThePlayerUnlessItIsHeld()
    {
        // From x 0, right 1 reaches x 10 and left 0.5 walks back to x 5, turning the player.
        Assert.Contains("Player x 10.0 y 0.0 facing right", Play("right 1"));
        Assert.Contains("Player x 5.0 y 0.0 facing left", Play("left 0.5"));
        GlobalInfo.canMove = false;
        Play("right 1");
        Assert.Equal(5, Player.position.x, 3);

        // In the church scene the same walk still moves the player, to x 6, while canMove is
        // false.
        SceneManager.LoadScene("5_ChurchScene");
        Play("right 1");
        Assert.Equal(6, Player.position.x, 3);
    }

    [Fact]
    public void JumpLandsAndJumpsAgainWithNoAttackInTheAir()
    {
        // Walking 2.3 ends at x 23 beside the first enemy, so an attack landing in the air would
        // set isAgro.
        Play("right 2.3", "w");
        Assert.True(Get<Animator>("Player").GetBool("IsJumping"));
        Assert.True(Player.position.y > 1);
        Assert.DoesNotContain("AttackAnimation", Play("space"));
        Assert.False(GlobalInfo.isAgro);
        // Two seconds are enough to land at y 0; IsJumping is then cleared and w starts a new
        // jump.
        Play("wait 2");
        Assert.Equal(0, Player.position.y);
        Assert.False(Get<Animator>("Player").GetBool("IsJumping"));
        Play("w");
        Assert.True(Get<Animator>("Player").GetBool("IsJumping"));
    }

    [Fact]
    public void SpaceHitsOnlyTheEnemyInFront()
    {
        // At x 27 facing right, space hits nothing and isAgro stays false.
        Play("right 2.7", "space");
        Assert.False(GlobalInfo.isAgro);
        // Stepping left 0.1 to x 26 turns the player left, and this time the hit starts the fight.
        Play("left 0.1", "space");
        Assert.True(GlobalInfo.isAgro);
        // Right 1.2 takes x from 26 to 38, the Bandit's spot, as the damage check below also uses.
        Play("right 1.2", "space");
        Assert.True(Get<AttackEnemyScript>("Bandit").isDead);
        Assert.Equal("BanditDead", Get<SpriteRenderer>("Bandit").sprite.name);
    }

    [Fact]
    public void HitsLowerTheBarAndDeathReloadsTheSceneWithFullHealth()
    {
        // Trace: x 23 and the first hit, right 1.5 to x 38 beside the Bandit, and 2.1 seconds for
        // one strike of 20, leaving 80 and a bar of 80/100 = 0.8.
        Play("right 2.3", "space", "right 1.5", "wait 2.1");
        Assert.Equal(80, GlobalInfo.health);
        Assert.Equal(0.8f, Get<Image>("HealthBar").fillAmount, 3);

        // From 30 health, walking on to x 53 meets the ClubBandit, whose strike of 50 ends at
        // exactly 0.
        GlobalInfo.health = 30;
        Play("right 1.5", "wait 2.1");
        Assert.Equal(0, GlobalInfo.health);
        Assert.Equal(0, Get<Image>("HealthBar").fillAmount);
        Assert.Equal("PlayerDead", Get<SpriteRenderer>("Player").sprite.name);
        Assert.Equal("Current Protector died. The Entity is sending another one.", Shown("UpperText"));
        Assert.False(GlobalInfo.canMove);

        // Two seconds after death 2_GameScene1 reloads with full health and the player back at x
        // 0.
        Assert.Contains("scene 2_GameScene1", Play("wait 2"));
        Assert.Equal(100, GlobalInfo.health);
        Assert.Equal(1, Get<Image>("HealthBar").fillAmount);
        Assert.Equal(0, Player.position.x);
    }

    [Fact]
    public void AnEnemyTurnsToThePlayerAndStrikesOnceThenOnceMoreWhileItStays()
    {
        // Trace: x 23 after the first hit, then right 2.7 to x 50, where nothing strikes in five
        // seconds.
        Play("right 2.3", "space", "right 2.7", "wait 5");
        Assert.Equal(100, GlobalInfo.health);
        // Walking back to x 42 brings the player near the Bandit at x 38 and flips its scale.
        Play("left 0.8");
        Assert.True(Find("Bandit").transform.localScale.x < 0);
        // The waits pin the timing: no strike within 0.3 seconds, one by 2.1, a second within the
        // next 4, none in the 5 after.
        Play("wait 0.3");
        Assert.Equal(100, GlobalInfo.health);
        Play("wait 1.8");
        Assert.Equal(80, GlobalInfo.health);
        Play("wait 4");
        Assert.Equal(60, GlobalInfo.health);
        Play("wait 5");
        Assert.Equal(60, GlobalInfo.health);
    }

    [Fact]
    public void HittingTheFirstEnemyStartsTheFight()
    {
        Assert.Contains("UpperText: \"Press SPACE to attack.\"", Play("right 2.3"));
        Play("space");
        Assert.Equal("FirstDocileEnemyDead", Get<SpriteRenderer>("FirstDocileEnemy").sprite.name);
        Assert.True(Get<AudioSource>("CombatMusic").isPlaying);
        Assert.False(Get<AudioSource>("CalmMusic").isPlaying);
        Assert.True(GlobalInfo.isAgro);
        // Starting the fight brings in three bandits and the closed gates and removes the open
        // ones.
        Assert.All(new[] { "Bandit", "ClubBandit", "AxeBandit", "ClosedGates" }, name => Assert.NotNull(Find(name)));
        Assert.Null(Find("OpenGates"));
    }

    [Fact]
    public void TalkingTurnsBothHoldsThePlayerAndTypesTheSentences()
    {
        SceneManager.LoadScene("4_CourtyardScene");
        Assert.Contains("UpperText: \"Press E to talk.\"", Play("right 2.4"));
        Play("e");
        // Opening a talk turns both the player and the old soldier to a negative x scale.
        Assert.True(Player.localScale.x < 0 && Find("OldSoldier").transform.localScale.x < 0);
        Assert.Equal("[old soldier first 1/2]", Shown("DialogueText"));
        // While the box is open a walk leaves x unchanged; once it closes the same walk moves the
        // player.
        float x = Player.position.x;
        Play("right 1");
        Assert.Equal(x, Player.position.x);
        Play("e");
        Assert.Equal("[old soldier first 2/2]", Shown("DialogueText"));
        Play("e");
        Assert.Null(Find("DialogueBox"));
        Assert.True(GlobalInfo.canMove);
        Play("right 1");
        Assert.NotEqual(x, Player.position.x);
    }

    [Fact]
    public void TheHelperHealsOffersOptionsAndLaterTellsTheTruthOrGrieves()
    {
        GlobalInfo.health = 60;
        // At 60 health the first two e show the start sentences and the third opens the hurt
        // dialogue, which restores health to 100; at full health the same keys stop at start 2/2,
        // as the last method shows.
        Play("right 0.7", "e", "e", "e");
        Assert.Equal("[helper hurt 1/2]", Shown("DialogueText"));
        Assert.Equal(100, GlobalInfo.health);
        // Two more e finish the hurt dialogue and open the options, printing their three buttons.
        Assert.Contains("buttons: TriggerCombatDialogue TriggerLoreDialogue TriggerLeaveDialogue", Play("e", "e"));
        Assert.Equal("[helper options 1/2]", Shown("DialogueText"));
        // Picking lore hides the buttons; after its two sentences the options return.
        Play("click TriggerLoreDialogue");
        Assert.Equal("[helper lore 1/2]", Shown("DialogueText"));
        Assert.Null(Find("HelperOptions"));
        Play("e", "e");
        Assert.Equal("[helper options 1/2]", Shown("DialogueText"));
        Play("click TriggerLeaveDialogue", "e", "e");
        Assert.Null(Find("DialogueBox"));
        Assert.True(GlobalInfo.canMove);

        // With the truth known, talking again starts the truth dialogue; with atFinalScene the
        // entity scene's helper gives the sad one.
        GlobalInfo.playerKnowsTruth = true;
        Play("e");
        Assert.Equal("[helper truth 1/2]", Shown("DialogueText"));

        GlobalInfo.atFinalScene = true;
        SceneManager.LoadScene("7_EntityScene");
        Play("left 0.6", "e");
        Assert.Equal("[helper sad 1/2]", Shown("DialogueText"));
    }

    [Fact]
    public void TheOldSoldierSaysTheFirstDialogueBeforeTheTruthAndTheSecondAfter()
    {
        SceneManager.LoadScene("4_CourtyardScene");
        // x 20 is near enough to talk; two e end the first dialogue before the flag changes.
        Play("right 2", "e");
        Assert.Equal("[old soldier first 1/2]", Shown("DialogueText"));
        Play("e", "e");
        GlobalInfo.playerKnowsTruth = true;
        Play("e");
        Assert.Equal("[old soldier second 1/2]", Shown("DialogueText"));
    }

    [Fact]
    public void TheVillageLeaderRevealsTheTruthAndItsOptionsPickTheEnding()
    {
        SceneManager.LoadScene("5_ChurchScene");
        // The first e of the leader's talk sets playerKnowsTruth at once.
        Play("right 1.5", "e");
        Assert.True(GlobalInfo.playerKnowsTruth);
        Assert.Contains("buttons: TriggerSecondDialogue BadEnding", Play("e", "e"));
        Assert.Equal("[leader options 1/2]", Shown("DialogueText"));
        // More e presses leave the options up and the player held until a button is clicked.
        Play("e", "e");
        Assert.Equal("[leader options 1/2]", Shown("DialogueText"));
        Assert.False(GlobalInfo.canMove);
        Play("click TriggerSecondDialogue");
        Assert.Equal("[leader second 1/2]", Shown("DialogueText"));
        Play("e", "e");
        Assert.Null(Find("DialogueBox"));
        Assert.False(GlobalInfo.isBadEnding);
        Play("e");
        Assert.Equal("[leader second 1/2]", Shown("DialogueText"));

        // Clearing the flag and reloading gives a fresh talk whose BadEnding button loads
        // 8_Ending.
        GlobalInfo.playerKnowsTruth = false;
        SceneManager.LoadScene("5_ChurchScene");
        Play("right 1.5", "e", "e", "e", "click BadEnding");
        Assert.Equal("8_Ending", Scene);
        Assert.True(GlobalInfo.isBadEnding);
        Assert.NotNull(Find("BadEnding"));
    }

    [Fact]
    public void TheExitsLeadFromSceneToScene()
    {
        // Trace: the fight starts at x 23 and right 10.5 reaches x 128, where the closed gates
        // answer e with "Closed."
        Play("right 2.3", "space", "right 10.5", "e");
        Assert.Equal("Closed.", Shown("UpperText"));
        // Left 2.6 to x 102 and e enter the tunnel, whose exit needs only a walk.
        Play("left 2.6", "e");
        Assert.Equal("3_TunnelScene", Scene);
        Play("right 2");
        Assert.Equal("4_CourtyardScene", Scene);
        Play("right 3.2", "e");
        Assert.Equal("5_ChurchScene", Scene);
        // The church's way back to the courtyard needs the truth to be known.
        GlobalInfo.playerKnowsTruth = true;
        Play("left 0.5", "e");
        Assert.Equal("4_CourtyardScene", Scene);
        Play("left 5.2", "e");
        Assert.Equal("2_GameScene1", Scene);
        Play("right 0.5", "e");
        Assert.Equal("6_CorridorScene", Scene);
        Play("right 3", "e");
        Assert.Equal("7_EntityScene", Scene);

        // With no fight and no truth, x 128 in the first scene leads by e to the courtyard.
        GlobalInfo.playerKnowsTruth = GlobalInfo.isAgro = false;
        SceneManager.LoadScene("2_GameScene1");
        Play("right 12.8", "e");
        Assert.Equal("4_CourtyardScene", Scene);
    }

    [Fact]
    public void TheFirstSceneAndTheCourtyardFollowTheStory()
    {
        // Knowing the truth starts the player at x 135 facing left with the open gates' script
        // disabled, so e at x 129 stays in the scene.
        GlobalInfo.playerKnowsTruth = true;
        SceneManager.LoadScene("2_GameScene1");
        Play("wait 0.1");
        Assert.Equal(135, Player.position.x);
        Assert.True(Player.localScale.x < 0);
        Assert.Null(Find("FirstDocileEnemy"));
        Assert.Null(Find("ClosedGates"));
        Assert.False(Get<OpenGatesScript>("OpenGates").enabled);
        Play("left 0.6", "e");
        Assert.Equal("2_GameScene1", Scene);

        // A reload with isAgro set restores the fight, and the courtyard shows its closed gate;
        // clearing isAgro gives the open gate and calm music.
        GlobalInfo.isAgro = true;
        SceneManager.LoadScene("2_GameScene1");
        Play("wait 0.1");
        Assert.All(new[] { "Bandit", "ClubBandit", "AxeBandit", "ClosedGates" }, name => Assert.NotNull(Find(name)));
        Assert.Null(Find("OpenGates"));
        Assert.True(Get<AudioSource>("CombatMusic").isPlaying);
        SceneManager.LoadScene("4_CourtyardScene");
        Play("wait 0.1");
        Assert.NotNull(Find("ClosedGate"));
        Assert.Null(Find("OpenGate"));

        GlobalInfo.isAgro = false;
        SceneManager.LoadScene("4_CourtyardScene");
        Play("wait 0.1");
        Assert.Null(Find("ClosedGate"));
        Assert.NotNull(Find("OpenGate"));
        Assert.True(Get<AudioSource>("CalmMusic").isPlaying);
    }

    [Fact]
    public void EntitiesPaceAtRandomAndKillingAllFiveGivesTheGoodEnding()
    {
        SceneManager.LoadScene("6_CorridorScene");
        Play("right 3", "e");
        Assert.Equal("7_EntityScene", Scene);
        // A sign change between an entity's last two moves counts only when its prior x lies
        // strictly between 0 and 51, so turns at the edges don't count; the zeroed moves mean the
        // first step never counts.
        var entities = Enumerable.Range(1, 5).Select(i => Find("Entity" + i).transform).ToList();
        var last = entities.Select(e => e.position.x).ToList();
        var moves = new float[5];
        int turnsAwayFromTheEdges = 0;
        for (int frame = 0; frame < 1800; frame++)
        {
            Play("wait 0");
            for (int i = 0; i < 5; i++)
            {
                float move = entities[i].position.x - last[i];
                if (move * moves[i] < 0 && last[i] > 0 && last[i] < 51)
                {
                    turnsAwayFromTheEdges++;
                }
                moves[i] = move;
                last[i] = entities[i].position.x;
            }
        }
        Assert.True(turnsAwayFromTheEdges > 0);

        // Up to 400 attacks, stopping once the scene changes; killing all five entities must load
        // the good ending.
        Play("right 2.5");
        for (int tries = 0; tries < 400 && Scene == "7_EntityScene"; tries++)
        {
            Play("space");
        }
        Assert.Equal("8_Ending", Scene);
        Assert.False(GlobalInfo.isBadEnding);
    }

    [Fact]
    public void TheEndingShowsTwelveSecondsThenTheCreditsTenThenTheMenu()
    {
        GlobalInfo.isBadEnding = true;
        SceneManager.LoadScene("8_Ending");
        // At 11.9 seconds the bad ending shows, by 12.1 the credits replace it, at 21.8 the scene
        // is still 8_Ending, and by 22.1 the menu loads: twelve seconds plus ten.
        Play("wait 11.9");
        Assert.Equal("The bad ending.", Shown("BadEnding"));
        Assert.Null(Find("GoodEnding"));
        Assert.Null(Find("Credits"));
        Play("wait 0.2");
        Assert.Null(Find("BadEnding"));
        Assert.NotNull(Find("Credits"));
        Play("wait 9.7");
        Assert.Equal("8_Ending", Scene);
        Play("wait 0.3");
        Assert.Equal("1_MainMenuScene", Scene);
    }

    [Fact]
    public void DamageIsPickedByTheFirstLetterOfTheEnemysName()
    {
        // Each row puts the player at an enemy's x with the fight on and waits 2.1 seconds for one
        // strike: 20, 50 and 100.
        foreach (var (name, x, damage) in new[] { ("Bandit", 38f, 20f), ("ClubBandit", 53f, 50f), ("AxeBandit", 68f, 100f) })
        {
            GlobalInfo.isAgro = true;
            GlobalInfo.health = 100;
            SceneManager.LoadScene("2_GameScene1");
            Player.position = new Vector3(x, 0, 0);
            Play("wait 2.1");
            Assert.Equal(100 - damage, GlobalInfo.health);
        }
    }

    [Fact]
    public void AnEnemyStrikesNoMoreOnceThePlayerHasLeftOrOnceItIsDead()
    {
        // After one strike at x 38, stepping back to x 28 draws no strike in five seconds.
        Play("right 2.3", "space", "right 1.5", "wait 2.1");
        Assert.Equal(80, GlobalInfo.health);
        Play("left 1", "wait 5");
        Assert.Equal(80, GlobalInfo.health);
        // Right 2.5 from x 28 reaches x 53, and the dead ClubBandit strikes no more.
        Play("right 2.5", "space");
        Assert.True(Get<AttackEnemyScript>("ClubBandit").isDead);
        Play("wait 6");
        Assert.Equal(80, GlobalInfo.health);
    }

    [Fact]
    public void TheChurchDoorOpensOnlyBeforeTheTruthAndTheWayBackOnlyAfter()
    {
        SceneManager.LoadScene("4_CourtyardScene");
        // Before the truth, e at the courtyard door prints nothing, and the church's way back
        // keeps the player inside.
        Play("left 0.5", "e");
        Assert.Equal("", Shown("UpperText"));
        SceneManager.LoadScene("5_ChurchScene");
        Play("left 0.5", "e");
        Assert.Equal("5_ChurchScene", Scene);

        GlobalInfo.playerKnowsTruth = true;
        SceneManager.LoadScene("4_CourtyardScene");
        Play("left 0.6", "e");
        Assert.Equal("", Shown("UpperText"));
        Assert.Equal("4_CourtyardScene", Scene);
    }

    [Fact]
    public void AtFullHealthTheHelperGivesNoHurtDialogueAndOneMoreEOpensTheOptions()
    {
        // At full health the third e still shows start 2/2, and one more e goes straight to the
        // options.
        Play("right 0.7", "e", "e", "e");
        Assert.Equal("[helper start 2/2]", Shown("DialogueText"));
        Assert.NotNull(Find("DialogueBox"));
        Assert.Equal(100, GlobalInfo.health);
        Play("e");
        Assert.Equal("[helper options 1/2]", Shown("DialogueText"));
    }
}
