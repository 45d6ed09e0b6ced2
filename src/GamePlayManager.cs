/*
 * Holds the central gameplay state: lane position, score, combo, fever stage and the counter that
 * sets turn level, star and bomb values. SetCombo drives scoring, fever banners and progress, and
 * SetWay moves the ship between three lanes with DOTween while tilting the waypoint path. Default
 * and SetDefault reset state for a new run, and other scripts reach everything through the static
 * Instance set in Awake.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using dorteDex;

public class GamePlayManager : MonoBehaviour
{
    public int way;
    public Transform SpaceShip;
    private int score;
    public int combo;
    public int maxCombo;
    public WayPoint wayPoint;
    public static GamePlayManager Instance;
    public DataGame dataGame;
    public Text txtScore, txtCombo;
    public Ready ready;
    public PanelManager panelManager;
    public EffectManager effManager;
    public GameObject fever;
    public EffUp effUp;
    public Progress progress;
    public Turn turn;
    public Player player;
    public int LevelTurn;
    public int star;
    private int count;
    public int bomb;
    public Transform trnHd;
    public AnimationCurve curveText;
    /// <summary>
    /// 0 means no fever; otherwise it is the index of the reached combo threshold plus one, added
    /// to dataGame.speed in GetSpeedFever. Example: the second threshold gives idFever 2 and a
    /// target speed of dataGame.speed + 2.
    /// </summary>
    internal int idFever = 0;
    public float GetSpeedFever()
    {
        return idFever + dataGame.speed;
    }
    public int Combo
    {
        set
        {
            // Dropping the combo to zero turns the fever marker off.
            if (value == 0)
            {
                fever.SetActive(false);
            }
            combo = value;
        }
        get
        {
            return combo;
        }
    }
    public int Score
    {
        set
        {
            score = value;
        }
        get
        {
            return score;
        }
    }

    public float angle = 30;
    public float distance = 150;
    public static bool isPlay;
    public SkeletonGraphic skeAni;
    public int Count
    {
        set
        {
            // Example: value 250 gives LevelTurn 2, star 0 and bomb 2; any value of 600 or more
            // caps LevelTurn at 5. Values of zero or below set star and bomb to -1.
            LevelTurn = Mathf.Clamp(value / 120, 0, 5);
            if (value > 0)
            {
                star = value % 50;
                bomb = value % 62;
            }
            else
            {
                star = -1;
                bomb = -1;
            }
            count = value;
        }
        get
        {
            return count;
        }
    }

    private void Awake()
    {
        Instance = this;
    }

    public void OnClickPause(Button btn)
    {
        // An available interstitial is shown first and the pause panel opens from its callback;
        // otherwise the panel opens at once.
        if (Advertisements.Instance.IsInterstitialAvailable())
        {
            Advertisements.Instance.ShowInterstitial(ShowPause);
        }
        else
        {
            panelManager.ChangeState(Panel.Pause);
        }
    }

    void ShowPause()
    {
        panelManager.ChangeState(Panel.Pause);
    }

    public void SetScore(int value = 0, bool isOverride = false)
    {
        Score = isOverride ? value : Score + value;
        txtScore.text = Score.ToString("0,0");
        // Only positive additions feed the progress bar, each by 10 whatever its size.
        if (value > 0)
        {
            progress.Add(10);
        }
    }

    public void ChangeSkeleton(string param)
    {

        skeAni.SetAnimation(param, false, CallBackSkeleton);
    }

    private void CallBackSkeleton(TrackEntry track)
    {
        // When the callback reports "nghi" or "nhun", "nhun" is requested again so that animation
        // keeps cycling; "thua" gets no follow-up.
        switch (track.animation.Name)
        {
            case "thua":

                break;
            case "nghi":
            case "nhun":
                ChangeSkeleton("nhun");
                break;
            default:
                break;
        }
    }

    public void SetCombo(int value = 0, bool isOverride = false)
    {
        Combo = isOverride ? value : Combo + value;
        txtCombo.text = Combo.ToString();
        txtCombo.gameObject.SetActive(Combo > 0);
        // Increments bounce the combo label, while an override such as a reset only hides the
        // fever marker.
        if (!isOverride)
        {
            txtCombo.transform.DOKill();
            txtCombo.transform.localScale = Vector3.one * 0.3f;
            txtCombo.transform.DOScale(1, 0.2f).SetEase(curveText);
            // Reaching a value in dataGame.combos starts a fever stage: the first entry also shows
            // the fever marker, and ShowFever receives the zero-based index for its sound and
            // speed.
            if (dataGame.combos.Contains(Combo))
            {
                if (dataGame.combos[0] == Combo)
                {
                    fever.SetActive(true);
                }
                idFever = dataGame.combos.IndexOf(Combo) + 1;
                effUp.ShowFever(idFever - 1);
            }
        }
        else
        {
            fever.SetActive(false);
        }

        if (value > 0)
        {
            if (Combo > maxCombo)
            {
                maxCombo = Combo;
            }
            // Example: Combo 12 at progress level 2 gives 13 * 78 + (1 + 2 - 1) * 10 = 1014 + 20 =
            // 1034 points.
            int valScore = (Combo + 1) * 78 + ((Combo / 10) + progress.Level - 1) * 10;
            SetScore(valScore);
        }
    }

    public void Default()
    {
        skeAni.SetAnimation("nhun", true);
        player.Default();
        SetCombo(isOverride: true);
        maxCombo = 0;
        SetScore(isOverride: true);
        LevelTurn = 0;
        SetWay(0, true);
        Count = 0;
        panelManager.Default();
        effUp.Hide();
        dorteDex.EventDispatcher.Instance.PostEvent(EventID.TileHide);
    }

    public void DefaultSpeed()
    {
        GameManager.Instance.ChangeSpeed();
    }

    public void SetDefault()
    {
        idFever = 0;
        dorteDex.EventDispatcher.Instance.PostEvent(EventID.TileHide);
        wayPoint.isStar = false;
        turn.Activate();
        turn.Show(true);
    }

    public void SetWay(int param, bool isOverride = false)
    {
        // way stays within -1, 0 and 1, and a step past either edge is dropped with no sound or
        // movement; an override to 0 always passes.
        if (way + param < -1 || way + param > 1) return;
        if (isOverride)
        {
            way = param;
        }
        else
        {
            dorteDex.SoundManager.Instance.PlaySoundPlayer(0);
            way += param;
        }
        // Example: with the default angle and distance, way -1 rotates the ship to -30 degrees and
        // moves it to x = -150, while the path tilts -5 degrees.
        SpaceShip.DORotate(new Vector3(0, 0, angle * way), 0.2f);
        SpaceShip.DOLocalMove(new Vector3(way * distance, SpaceShip.localPosition.y, 0), 0.2f);
        // SetPosHD runs on each rotation update, so trnHd follows the path's first point during
        // the tilt.
        wayPoint.transform.DORotate(new Vector3(0, 0, 5 * way), 0.2f).OnUpdate(SetPosHD);
    }
    public void SetPosHD()
    {
        trnHd.position = wayPoint.points[0].position + new Vector3(0, 0, 90);
    }
    public void ClickButton(int param)
    {
        SetWay(param);
    }

    private void Update()
    {
    }


}
