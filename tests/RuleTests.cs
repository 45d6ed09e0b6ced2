/*
 * Calls the game's rule methods directly after Play and checks them at their edge values. The
 * covered rules are combo scoring and fever tiers, values derived from Count, the lane limits, the
 * bar's wrap and empty cases, the panel repeat guard and the speed ramps. Play runs first so the
 * singletons and the playing flag are live.
 */
using dorteDex;
using UnityEngine;
using Xunit;
using static Drive;

/// <summary>The rules that the jobs rest on, at their edges.</summary>
public class RuleTests
{
    static string Sound => SoundManager.Instance.audioGamePlay.clip.name;

    [Fact]
    public void SetComboScoresByComboAndLevelAndStartsFeverTiers()
    {
        Play();
        Game.progress.Level = 3;
        Game.progress.percent = 10;
        // The true flag sets Combo outright without scoring; SetCombo(1) then adds one row and
        // scores it.
        Game.SetCombo(11, true);
        int score = Game.Score;
        Game.SetCombo(1);
        // With Level 3, the expected gain is 13 * 78 plus (1 + 3 - 1) * 10.
        Assert.Equal(score + 13 * 78 + (1 + 3 - 1) * 10, Game.Score);
        Game.SetCombo(19, true);
        Game.SetCombo(1);
        // At combo 20, fever speed is dataGame.speed + 2 with sound4 and no fever banner. At combo
        // 10 it is speed + 1 with sound3 and the banner, and setting 10 again without scoring
        // hides it.
        Assert.Equal((Game.dataGame.speed + 2, false, "sound4"), (Game.GetSpeedFever(), Game.fever.activeSelf, Sound));
        Game.SetCombo(9, true);
        Game.SetCombo(1);
        Assert.Equal((Game.dataGame.speed + 1, true, "sound3"), (Game.GetSpeedFever(), Game.fever.activeSelf, Sound));
        Game.SetCombo(10, true);
        Assert.False(Game.fever.activeSelf);
    }

    [Fact]
    public void CountSetsLevelTurnStarAndBomb()
    {
        Play();
        Game.Count = 250;
        // These values fit star = Count % 50 and bomb = Count % 62, for example 744 gives 44 and
        // 0. Count 0 instead gives -1 for both.
        Assert.Equal((2, 0, 2), (Game.LevelTurn, Game.star, Game.bomb));
        Game.Count = 744;
        Assert.Equal((5, 44, 0), (Game.LevelTurn, Game.star, Game.bomb));
        Game.Count = 0;
        Assert.Equal((0, -1, -1), (Game.LevelTurn, Game.star, Game.bomb));
    }

    [Fact]
    public void SetWayKeepsToLanesMinusOneToOne()
    {
        Play();
        Game.SetWay(-1);
        Game.SetWay(-1);
        Assert.Equal(-1, Game.way);
        // The extra flag here, unlike plain SetWay, jumps straight to lane 1, and a lane already
        // at either edge stays there.
        Game.SetWay(1, true);
        Assert.Equal(1, Game.way);
        Game.SetWay(1, true);
        Assert.Equal(1, Game.way);
    }

    [Fact]
    public void SetValueFullEmptyAndNotPlaying()
    {
        Play();
        Game.progress.SetValue(105, true);
        // Overfilling past 100 levels up and restarts the bar at 50.
        Assert.Equal((50, 2), (Game.progress.percent, Game.progress.Level));
        Game.progress.SetValue(-30, true);
        Assert.Equal((0, Panel.Pause), (Game.progress.percent, Game.panelManager.panel));
        // A negative value empties the bar and opens Pause; once play has stopped, a plain
        // SetValue is ignored.
        Game.progress.SetValue(40);
        Assert.Equal(0, Game.progress.percent);
    }

    [Fact]
    public void ChangeStateIgnoresThePanelAlreadyShown()
    {
        Play();
        Game.panelManager.ChangeState(Panel.Pause);
        Game.wayPoint.Speed = 3;
        Game.panelManager.ChangeState(Panel.Pause);
        // Asking for the shown panel again does nothing, so the speed set in between survives.
        Assert.Equal(3, Game.wayPoint.Speed);
    }

    [Fact]
    public void SpeedRampsFromTwoOnceAtATimeAndFeverSetsItsTarget()
    {
        Play();
        EventDispatcher.Instance.PostEvent(EventID.TileHide);
        // TileHide starts a ramp, which ends at dataGame.speed.
        Assert.True(Until(() => !GameManager.Instance.isUpSpeed, 10));
        Assert.Equal(Game.dataGame.speed, Game.wayPoint.Speed);
        GameManager.Instance.ChangeSpeed();
        Host.Wait(0.1f);
        float speed = Game.wayPoint.Speed;
        // ChangeSpeed starts from 2; a second call while ramping keeps going up instead of
        // restarting.
        Assert.InRange(speed, 2, 2.2f);
        GameManager.Instance.ChangeSpeed();
        Host.Wait(0.1f);
        Assert.True(Game.wayPoint.Speed > speed);
        Assert.True(Until(() => !GameManager.Instance.isUpSpeed, 10));
        GameManager.Instance.UpSpeedFever(5);
        Host.Wait(0.1f);
        // UpSpeedFever(5) starts one below its target and reaches 5 within 3 s; from above the
        // target it sets 5 at once.
        Assert.InRange(Game.wayPoint.Speed, 4, 4.2f);
        Assert.True(Until(() => Game.wayPoint.Speed == 5, 3));
        Game.wayPoint.Speed = 6;
        GameManager.Instance.UpSpeedFever(5);
        Assert.Equal(5, Game.wayPoint.Speed);
    }
}
