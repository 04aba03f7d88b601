using System.Linq;
using UnityEngine;
using Xunit;

// One test for each job the game offers.
public class Jobs : Play
{
    [Fact]
    public void MainMenuShowsAndHidesInstructionsStartsTheGameAndQuits()
    {
        Do("click MainMenu.showInstructions", "click MainMenu.hideInstructions", "click MainMenu.quit");
        Assert.Equal((1, 1), (Seen("Instructions shown"), Seen("Instructions hidden")));
        Assert.True(Engine.Quitting);
        Engine.Quitting = false;
        Do("click MainMenu.startGame", "wait 0.1");
        Assert.Equal("MainScene", Engine.SceneName);
    }

    [Fact]
    public void CharacterSetupSetsDaveUpOnceAPowerAndABuildAreChosen()
    {
        Do("click MainMenu.startGame", "wait 0.1");
        Assert.True(Game.CaracteristicsMenu.activeSelf);
        Assert.False(Dave.Activated);
        Do("click CaracteristicsChoices.ChoosePower 2", "click CaracteristicsChoices.validCaracs");
        Assert.Equal(1, Seen("SideEffect text: \"You will become really slow after using your power\""));
        Assert.True(Game.CaracteristicsMenu.activeSelf);
        Do("click CaracteristicsChoices.chooseConfig 1");
        Assert.Equal((1, 4, 2), (Game.Lit(0), Game.Lit(1), Game.Lit(2)));
        Do("click CaracteristicsChoices.validCaracs");
        Assert.False(Game.CaracteristicsMenu.activeSelf);
        Assert.True(Dave.Activated);
        Assert.Equal(7, Dave.Strength);
        Assert.Equal(1, Seen("sound fight (loop)"));
    }

    [Fact]
    public void AxesMoveAndTurnDaveWithTheCameraAndTheDuckFollowing()
    {
        Begin(0, 0);
        Do("axis Horizontal 1", "wait 1");
        Assert.Equal(5, Dave.transform.position.x, 1);
        Assert.Equal(90, Dave.transform.eulerAngles.y, 1);
        Assert.Equal(5, Object.FindObjectOfType<CameraFollow>().transform.position.x, 0);
        Assert.True(Vector3.Distance(Object.FindObjectOfType<SpiritDuck>().transform.position, Dave.transform.position) < 7);
    }

    [Fact]
    public void Fire1TurnsDaveToTheNearestEnemyAndHitsIt()
    {
        Begin(0, 1);
        EnterRoom0();
        var minion = Enemies[0];
        Attack(1);
        var toMinion = minion.transform.position - Dave.transform.position;
        Assert.True(Dave.transform.forward.x * toMinion.x + Dave.transform.forward.z * toMinion.z > 0.99f * toMinion.magnitude);
        Assert.Equal(1, Seen("Dave animator: Attack"));
        Attack(2);
        Assert.Equal((2, 1), (Seen("sound hit1"), Seen("sound hit2")));
        Assert.False(minion.Activated);
    }

    [Fact]
    public void MinionsHurtDaveUntilHeIsDefeatedAndTheGameOverScreenShows()
    {
        Begin(0, 0);
        EnterRoom0();
        Do("wait 2");
        Assert.True(LifeBar < 1);
        Do("wait 20");
        Assert.Equal(0, LifeBar, 1);
        Assert.True(Game.GameOverScreen.activeSelf);
        Assert.False(Dave.Activated);
        Assert.False(Dave.GetComponent<CharacterController>().enabled);
        Assert.False(Dave.GetComponent<Animator>().enabled);
        Assert.All(Object.FindObjectsOfType<Rigidbody>().Where(bone => bone.transform.parent == Dave.transform), bone => Assert.False(bone.isKinematic));
    }

    [Fact]
    public void ShockwaveHitsTheEnemiesAroundThenDaveDabs()
    {
        Begin(0, 2);
        EnterRoom0();
        var minion = Enemies[0];
        Do("fps 200", "press Fire2", "wait 1.2");
        Assert.Equal(1, Seen("Shockwave destroyed"));
        Assert.False(minion.Activated);
        Do("axis Vertical 1", "wait 5");
        Assert.Equal(5, Dave.transform.position.z, 0);
        Do("wait 6");
        Assert.True(Dave.transform.position.z > 6);
    }

    [Fact]
    public void MinionsRunAtDaveAttackAndVanishTenSecondsAfterDefeat()
    {
        Begin(0, 0);
        Do("axis Vertical 1", "wait 1", "axis Vertical 0");
        var minion = Enemies[0];
        Do("wait 1.5");
        Assert.True(Vector3.Distance(minion.transform.position, Dave.transform.position) < 3);
        Assert.True(Seen("MinionBasis animator: Attack") > 0);
        Attack(1);
        Assert.False(minion.Activated);
        Do("wait 9.5");
        Assert.True(minion != null);
        Do("wait 0.4");
        Assert.True(minion == null);
    }

    [Fact]
    public void EnteringARoomMakesItCurrentHealsDaveClosesItsDoorAndSpawns()
    {
        Begin(0, 0);
        Assert.Equal(1, Seen("Door0 animator: Open"));
        Dave.takeDamages(20);
        Do("wait 1");
        Assert.True(LifeBar < 0.7);
        Do("axis Vertical 1", "wait 1", "axis Vertical 0");
        Assert.Equal(0, GameManager.m_currentRoomManager.RoomId);
        Assert.Equal(1, Seen("Door0 animator: Close"));
        Assert.Equal(1, Seen("MinionBasis spawned at (-5.0, 0.0, 18.0)"));
        Do("wait 1");
        Assert.Equal(1, LifeBar, 1);
        Do("axis Vertical 1", "wait 4");
        Assert.Equal(1, GameManager.m_currentRoom);
        Assert.Equal(1, Seen("Door1 animator: Close"));
        Assert.Equal(1, Seen("MinionMasked spawned at (-5.0, 0.0, 38.0)"));
        Assert.Equal(1, Seen("MinionMaster spawned at (5.0, 0.0, 38.0)"));
        var room1 = Enemies.Where(e => e.TypeEnnemy != EnnemyType.MinionBasis).ToArray();
        Assert.Equal(2, room1.Length);
        room1[0].takeDamages(100);
        Assert.Equal(0, Seen("Door2 animator: Open"));
        room1[1].takeDamages(100);
        Assert.Equal(1, Seen("Door2 animator: Open"));
    }

    [Fact]
    public void RestartLastRoomBringsDaveBackToItWithHisBuild()
    {
        Begin(0, 0);
        Do("axis Vertical 1", "wait 5", "axis Vertical 0", "wait 30");
        Assert.True(Game.GameOverScreen.activeSelf);
        Do("click UiManager.RestartLastRoom", "wait 0.1");
        Assert.Equal("(0.0, 0.0, 27.0)", Dave.transform.position.ToString());
        Assert.Equal(1, GameManager.m_currentRoom);
        Assert.False(Game.CaracteristicsMenu.activeSelf);
        Assert.True(Dave.Activated);
        Assert.Equal(30, Dave.Strength);
    }

    [Fact]
    public void TheWinZoneWinsAndItsButtonGoesBackToTheMainMenu()
    {
        Begin(0, 2);
        Do("axis Vertical 1", "wait 9");
        Assert.Equal("WinScene", Engine.SceneName);
        Do("click FinalQUit.finalQUit", "wait 0.1");
        Assert.Equal("MainMenu", Engine.SceneName);
    }
}
