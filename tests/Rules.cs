using UnityEngine;
using Xunit;

// The rules the jobs rest on.
public class CharacterRules : Play
{
    [Fact]
    public void ValidCaracsIsIgnoredUntilAPowerIsChosenToo()
    {
        // The first validCaracs comes with nothing chosen, the second with only a build; both must
        // leave the menu up.
        Do("click MainMenu.startGame", "wait 0.1", "click CaracteristicsChoices.validCaracs",
            "click CaracteristicsChoices.chooseConfig 0", "click CaracteristicsChoices.validCaracs", "wait 0.1");
        Assert.True(Game.CaracteristicsMenu.activeSelf);
        Assert.False(Dave.Activated);
        Assert.Null(GameManager.m_caracteristics);
    }

    [Fact]
    public void DamageIsLessResistanceAndDaveCannotBeHurtForOneAndAHalfSeconds()
    {
        Begin(0, 0);
        // With this build 14 damage takes the bar from 1 to 0.8.
        Dave.takeDamages(14);
        Do("wait 1");
        Assert.Equal(0.8, LifeBar, 2);
        // At 1 s this hit falls in the 1.5 s window and is ignored; the one at 1.6 s counts,
        // giving 0.6.
        Dave.takeDamages(14);
        Do("wait 0.6");
        Dave.takeDamages(14);
        Do("wait 1");
        Assert.Equal(0.6, LifeBar, 2);
    }
}

public class PowerRules : Play
{
    [Fact]
    public void HealGivesFullLifeThenSlowsDave()
    {
        Begin(2, 0);
        Dave.takeDamages(24);
        Do("wait 1", "press Fire2", "wait 1");
        Assert.Equal(1, LifeBar, 1);
        Do("axis Vertical 1", "wait 1");
        Assert.Equal(2.5, Dave.transform.position.z, 1);
    }

    [Fact]
    public void MagicRayIsUsedOncePerRoomShowsBoatsUntilTheRoomIsClearThenIsAllowedAgain()
    {
        Begin(1, 0);
        EnterRoom0();
        Do("axis Vertical -1", "press Fire2", "wait 0.1", "axis Vertical 0", "wait 1.5");
        Assert.Equal((1, 1), (Seen("MagicRay shown"), Seen("MagicRay hidden")));
        Assert.True(Dave.transform.forward.z < -0.99f);
        Assert.Single(Enemies);
        Assert.Equal(1, Seen("Boat0 shown"));
        // A second ray in the same room is refused, so the Ray animation count stays at one.
        Do("press Fire2", "wait 0.5");
        Assert.Equal(1, Seen("Dave animator: Ray"));
        Attack(2);
        Do("wait 2");
        Attack(2);
        Assert.Equal(1, Seen("Boat0 hidden"));
        Do("press Fire2", "wait 0.5");
        Assert.Equal(2, Seen("Dave animator: Ray"));
    }
}

public class RoomRules : Play
{
    [Fact]
    public void ARoomSpawnsUpToItsMaximumAtItsSpawnersInTurnAndOpensWhenItsCountsRunOut()
    {
        Begin(0, 0);
        EnterRoom0();
        Assert.Single(Enemies);
        Attack(1);
        // Killing the first minion brings the next one from this spawner; the door stays shut
        // until it dies too.
        Assert.Equal(1, Seen("MinionBasis spawned at (5.0, 0.0, 18.0)"));
        Assert.Equal(0, Seen("Door1 animator: Open"));
        Do("wait 2");
        Attack(1);
        Assert.Equal(1, Seen("Door1 animator: Open"));
        Assert.Empty(Enemies);
    }

    [Fact]
    public void RestartLastRoomInRoom0PutsDaveWhereHeStartsAndRestartLevelClearsRoomAndBuild()
    {
        Begin(0, 0);
        EnterRoom0();
        Do("click UiManager.RestartLastRoom", "wait 0.1");
        Assert.Equal("(0.0, 0.0, 0.0)", Dave.transform.position.ToString());
        Assert.True(Dave.Activated);
        Do("axis Vertical 1", "wait 5", "click UiManager.restartLevel", "axis Vertical 0", "wait 0.1");
        Assert.Equal(0, GameManager.m_currentRoom);
        Assert.Null(GameManager.m_caracteristics);
        Assert.True(Game.CaracteristicsMenu.activeSelf);
        Assert.Equal("(0.0, 0.0, 0.0)", Dave.transform.position.ToString());
    }
}
