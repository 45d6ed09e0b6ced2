/*
 * Drives the whole game through Drive's host, one scenario per method. Each scenario starts from
 * Launch or Play, sends clicks and keys through Host.Command, lets frames pass with Host.Wait or
 * Until, then reads state from the GamePlayManager singleton, its progress bar, panels and rows.
 * Until's lane argument (Gap, Tile, TileOrGap) steers the ship into a row's gap or onto a named
 * tile, so a run can score, crash or take a pickup on purpose. Some scenarios set Count or a panel
 * directly to reach a case without playing up to it. Statics are shared and parallel runs are
 * disabled, so each scenario relaunches first.
 */
using System;
using System.IO;
using System.Linq;
using dorteDex;
using UnityEngine;
using Xunit;
using static Drive;

/// <summary>One test a job of the game, numbered as in JOBS.md.</summary>
public class JobTests
{
    static Progress Bar => Game.progress;
    /// <summary>
    /// Reads the name of the animation now playing on the ship skeleton's track 0.
    /// </summary>
    static string Animation => Game.skeAni.AnimationState.GetCurrent(0).animation.Name;

    [Fact]
    public void LaunchShowsHomeWithItsMusicAndMovingMenu()
    {
        Launch();
        Assert.True(Shown("Play") && !Shown("Pause"));
        Assert.Equal("music0", SoundManager.Instance.audioBG.clip.name);
        // The home Sound icon's sprite name must end in the stored 0 or 1 setting.
        Assert.Equal("sound" + PlayerPrefs.GetInt("sound"), Host.Find("Sound").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Transform tile = Host.Find("MenuTile").transform;
        Host.Wait(1);
        // After one second the Play button has scaled to 1.2, and the menu tile has moved down,
        // grown past WayPointManager.min and turned.
        Assert.Equal(1.2f, Host.Find("Play").transform.localScale.x, 2);
        Assert.True(tile.localPosition.y < 4 && tile.localScale.x > WayPointManager.min && tile.localRotation.eulerAngles.z < 0);
    }

    [Fact]
    public void SoundButtonFlipsTheSettingVolumeAndIcon()
    {
        Launch();
        int before = PlayerPrefs.GetInt("sound");
        Host.Command("click Sound");
        Host.Wait(0.3f);
        Assert.Equal(1 - before, PlayerPrefs.GetInt("sound"));
        // The volume ends equal to the old setting, which is one minus the new one.
        Assert.Equal(before, AudioListener.volume);
        Assert.Equal("sound" + (1 - before), Host.Find("Sound").GetComponent<UnityEngine.UI.Image>().sprite.name);
    }

    [Fact]
    public void MoreAndRateOpenTheStorePage()
    {
        Launch();
        var printed = new StringWriter();
        // OpenURL calls are read from console output, so stdout is captured while More and Rate
        // are clicked.
        Console.SetOut(printed);
        Host.Command("click More");
        Host.Command("click Rate");
        Host.Wait(0.3f);
        // Restoring stdout before asserting sends later output back to the console even when the
        // count check fails.
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Equal(2, printed.ToString().Split("OpenURL").Count(url => url.Contains("details?id=" + Application.identifier)));
    }

    [Fact]
    public void PlayRunsTheReadySequenceThenPlay()
    {
        Launch();
        Host.Command("click Play");
        Host.Wait(0.3f);
        Assert.True(Shown("Ready0") && !Shown("Play"));
        // 0.3 s after Play, the Ready0 overlay and sound0 are up but isPlay is still false; isPlay
        // turns true only once the 2 s total is reached.
        Assert.Equal("sound0", SoundManager.Instance.audioGamePlay.clip.name);
        Assert.False(GamePlayManager.isPlay);
        Host.Wait(1.7f);
        Assert.True(GamePlayManager.isPlay && !Shown("Ready0"));
        Assert.Equal(Panel.None, Game.panelManager.panel);
        Assert.True(Game.turn.isMove && Game.turn.transform.localPosition.y < Game.wayPoint.points[0].localPosition.y);
        Assert.InRange(Game.wayPoint.Speed, 2, Game.dataGame.speed);
        int percent = Bar.percent;
        Host.Wait(0.6f);
        // While playing, the bar drains by 2 in 0.6 s with no rows scored.
        Assert.Equal(percent - 2, Bar.percent);
    }

    [Fact]
    public void LanesMoveTheShipAndTiltThePath()
    {
        Play();
        Host.Command("click Left");
        Assert.Equal("move0", SoundManager.Instance.audioPlayer.clip.name);
        Host.Command("click Left");
        Host.Wait(0.3f);
        Assert.Equal(-1, Game.way);
        // Two Left clicks from lane 0 reach lane -1 and put the ship at x = -distance * 0.01. Two
        // Right clicks then go from -1 to 1.
        Assert.Equal(-Game.distance * 0.01f, Game.SpaceShip.position.x, 3);
        Assert.Equal(-5, Game.wayPoint.transform.localRotation.eulerAngles.z, 3);
        Assert.Equal(Game.wayPoint.points[0].position + new Vector3(0, 0, 90), Game.trnHd.position);
        Host.Command("click Right");
        Host.Command("click Right");
        Host.Wait(0.3f);
        Assert.Equal(Game.distance * 0.01f, Game.SpaceShip.position.x, 3);
        Assert.Equal(5, Game.wayPoint.transform.localRotation.eulerAngles.z, 3);
    }

    [Fact]
    public void RowsCountSpawnScoreAndRecycle()
    {
        Play();
        int percent = Bar.percent;
        // Steering into each gap scores the first row as combo 1, worth 2 * 78.
        Assert.True(Until(() => Game.Combo == 1, 10, Gap));
        Assert.Equal(2 * 78, Game.Score);
        // That row adds 10 to the bar, but up to 8 may drain while waiting, hence the range.
        Assert.InRange(Bar.percent, percent + 10 - 8, percent + 10);
        // Running past more rows than lsTurn holds proves rows are reused after they leave.
        Assert.True(Until(() => Game.Count > Game.wayPoint.lsTurn.Length + 1, 20, Gap));
        Assert.False(Game.player.fail.activeSelf);
        Assert.InRange(Game.Combo, Game.Count - 4, Game.Count - 2);
        var tiles = Game.wayPoint.lsTurn.Where(t => t.gameObject.activeSelf).SelectMany(t => t.child).ToArray();
        Assert.All(tiles, tile => Assert.Equal("tile0", tile.GetComponent<SpriteRenderer>().sprite.name));
        // Every active row has exactly two tiles shown, the hidden one being its gap.
        Assert.All(Game.wayPoint.lsTurn.Where(t => t.gameObject.activeSelf), row => Assert.Equal(2, row.child.Count(c => c.gameObject.activeSelf)));
    }

    [Fact]
    public void HittingAStoneFailsThenRecovers()
    {
        Play();
        Assert.True(Until(() => Game.Combo > 0, 10, Gap));
        int percent = Bar.percent;
        // Tile("stone") steers onto the stone, so the next row is a hit.
        Assert.True(Until(() => Game.player.fail.activeSelf, 10, Tile("stone")));
        Assert.Equal(0, Game.wayPoint.Speed);
        Assert.Equal(0, Game.Combo);
        Assert.True(Game.player.effFail.activeSelf);
        Assert.Equal("thua", Animation);
        // A hit takes 40 off the bar, with up to 10 more drained while waiting.
        Assert.InRange(Bar.percent, percent - 40 - 10, percent - 40);
        Host.Wait(2.1f);
        Assert.False(Game.player.fail.activeSelf);
        // About 2 s later the fail state clears and speed ramps up again from 2.
        Assert.True(GameManager.Instance.isUpSpeed && Game.wayPoint.Speed >= 2);
    }

    [Fact]
    public void StarTurnsTilesToStarsAndStar1Scores()
    {
        Play();
        // With Count at 49, the next row is a star row; Tile falls back to the gap when the star
        // is missing.
        Game.Count = 49;
        Assert.True(Until(() => Game.player.effStar.activeSelf, 10, TileOrGap("star")));
        Assert.True(Game.wayPoint.lsTurn.Where(t => t.gameObject.activeSelf).SelectMany(t => t.child).All(c => c.name == "star1"));
        int score = Game.Score;
        Assert.True(Until(() => Game.Score >= score + 250, 3, Tile("star1")));
        Assert.True(Game.player.effStar.activeSelf);
        // While star mode lasts, a row with no gap appears and every tile is star1. Aiming at
        // star1 must add at least 250 within 3 s.
        Assert.Contains(Game.wayPoint.lsTurn, t => t.gameObject.activeSelf && t.child.All(c => c.gameObject.activeSelf));
        Host.Wait(3);
        // Three seconds later stones are back, so star mode has ended.
        Assert.Contains(Game.wayPoint.lsTurn.SelectMany(t => t.child), c => c.name == "stone" && c.gameObject.activeInHierarchy);
    }

    [Fact]
    public void BombBurstsEveryVisibleTile()
    {
        Play();
        // With Count at 61, the next row carries the bomb.
        Game.Count = 61;
        Assert.True(Until(() => Game.effManager.transform.childCount > 0, 10, TileOrGap("bomb")));
        Assert.True(GameManager.Instance.isUpSpeed);
        // Touching the bomb hides every tile of every active row and spawns more than one effect,
        // which are all gone 0.35 s later.
        Assert.DoesNotContain(Game.wayPoint.lsTurn.Where(t => t.gameObject.activeSelf).SelectMany(t => t.child), c => c.gameObject.activeSelf);
        Assert.True(Game.effManager.transform.childCount > 1);
        Host.Wait(0.35f);
        Assert.Null(Host.Find("Effect"));
    }

    [Fact]
    public void FeverAtTheFirstComboTier()
    {
        Play();
        // Fever starts exactly when Combo reaches the first value in dataGame.combos.
        Assert.True(Until(() => Game.Combo == Game.dataGame.combos[0], 20, Gap));
        Assert.True(Shown("Fever") && Shown("FeverPop") && Game.player.effFever.activeSelf);
        Assert.Equal("sound3", SoundManager.Instance.audioGamePlay.clip.name);
        Assert.True(Until(() => Game.wayPoint.Speed == Game.dataGame.speed + 1, 3, Gap));
        // With no lane given, the ship stays put and soon hits a stone, which resets Combo and
        // ends fever.
        Assert.True(Until(() => Game.Combo == 0, 10));
        Assert.False(Shown("Fever"));
    }

    [Fact]
    public void FullBarLevelsUp()
    {
        Play();
        Assert.True(Until(() => Bar.Level == 2, 20, Gap));
        Assert.Equal("02", Bar.txtLevel.text);
        // Levelling up restarts the bar near half; 49 allows for one drain step.
        Assert.InRange(Bar.percent, 49, 50);
        Assert.True(Shown("LevelUp"));
        Assert.Equal("sound7", SoundManager.Instance.audioGamePlay.clip.name);
    }

    [Fact]
    public void EmptyBarOffersTheVideoOnceThenGameOverAndResult()
    {
        Play();
        // Without steering the bar empties, and the first time this opens the Pause panel with the
        // video offer and stops the drain and the row.
        Assert.True(Until(() => Bar.percent == 0, 20));
        Assert.True(Shown("PausePanel") && !Bar.IsInvoking("Sub"));
        Assert.False(Game.turn.isMove);
        Host.Command("click MoreLife");
        Host.Wait(0.3f);
        // After MoreLife is used once, the next empty bar goes straight to the result panel.
        Assert.True(Until(() => Bar.percent == 0, 20));
        Assert.True(Shown("ResultPanel"));
        Assert.Equal(Game.Score.ToString(), Host.Find("ResultScore").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void PauseAndResume()
    {
        Play();
        Host.Command("click Pause");
        Assert.True(Shown("PausePanel"));
        Assert.False(GamePlayManager.isPlay);
        Vector3 row = Game.turn.transform.position;
        Host.Wait(1);
        // The current row does not move at all during a second of pause.
        Assert.Equal(row, Game.turn.transform.position);
        Host.Command("click Resume");
        Host.Wait(0.3f);
        Assert.False(Shown("PausePanel"));
        Assert.True(GamePlayManager.isPlay && Game.wayPoint.Speed >= 2);
    }

    [Fact]
    public void HomeFromAPanel()
    {
        Play();
        Host.Command("click Pause");
        Host.Command("click Home");
        // Home deactivates all rows at once, before any frame runs.
        Assert.DoesNotContain(Game.wayPoint.lsTurn, t => t.gameObject.activeSelf);
        Host.Wait(0.3f);
        Assert.True(Shown("Play") && !Shown("Pause"));
    }

    [Fact]
    public void ReplayResetsTheRun()
    {
        Play();
        Assert.True(Until(() => Game.Combo > 1, 10, Gap));
        // Clicking once more toward the centre leaves way non-zero, so the reset of way below is
        // observable.
        Host.Command(Game.way < 1 ? "click Right" : "click Left");
        Host.Command("click Pause");
        Host.Command("click Replay");
        Host.Wait(0.3f);
        Assert.True(Shown("Ready0"));
        // Replay zeroes score, combo, lane and count, returns to level 1 and shows Ready0 again.
        Assert.Equal((0, 0, 0, 0, 1), (Game.Score, Game.Combo, Game.way, Game.Count, Bar.Level));
        Assert.InRange(Bar.percent, 49, 50);
        Host.Wait(1.7f);
        Assert.True(GamePlayManager.isPlay && Game.turn.isMove);
    }

    [Fact]
    public void MoreLifeWatchesTheVideoAndGoesOn()
    {
        Play();
        Assert.True(Until(() => Bar.percent < 30, 20));
        Host.Command("click Pause");
        Host.Command("click MoreLife");
        Host.Wait(0.3f);
        Assert.Equal(Panel.None, Game.panelManager.panel);
        Assert.InRange(Bar.percent, 49, 50);
        Assert.Contains(Game.wayPoint.lsTurn, t => t.isMove);
    }

    [Fact]
    public void OkieWritesTheScoreAndClosesThePanel()
    {
        Play();
        Assert.True(Until(() => Game.Score > 0, 10, Gap));
        // The result panel is opened directly rather than by draining the bar.
        Game.panelManager.ChangeState(Panel.Result);
        Host.Command("click Okie");
        Host.Wait(0.3f);
        Assert.Equal(Game.Score.ToString(), Game.panelManager.txtScore.text);
        Assert.Equal(Panel.None, Game.panelManager.panel);
        Assert.False(Shown("ResultPanel"));
    }

    [Fact]
    public void DebugKeys()
    {
        Play();
        Host.Wait(1);
        Host.Command("key A");
        // Key A leaves only the current row active.
        Assert.Equal(new[] { Game.turn }, Game.wayPoint.lsTurn.Where(t => t.gameObject.activeSelf));
        Game.turn.isMove = false;
        Host.Command("key S");
        Assert.True(Game.turn.isMove);
        // Key S sets the stopped row moving again; left unsteered, it ends in a failure.
        Assert.True(Until(() => Game.player.fail.activeSelf, 10));
        // UpArrow clears the failure and starts a speed ramp.
        Host.Command("key UpArrow");
        Assert.False(Game.player.fail.activeSelf);
        Assert.True(GameManager.Instance.isUpSpeed);
    }

    [Fact]
    public void NhunRepeatsThroughItsCallback()
    {
        Play();
        var entry = Game.skeAni.AnimationState.GetCurrent(0);
        Host.Wait(1.1f);
        // A new track entry with the same name shows the nhun animation was queued again rather
        // than left to run on.
        Assert.NotSame(entry, Game.skeAni.AnimationState.GetCurrent(0));
        Assert.Equal("nhun", Animation);
    }
}
