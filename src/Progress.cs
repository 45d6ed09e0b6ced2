/*
 * Runs the level progress bar: a percent from 0 to 100 sets the bar width, a full bar gives a
 * level and drops back to 50, and an empty bar ends the run. Ready.callbacks starts MoveLive,
 * which refills to 50 and drains 1 every 0.3 seconds while no panel is open. Add raises the bar
 * and nudges Time.timeScale by the hit count.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using dorteDex;

public class Progress : MonoBehaviour
{
    public Text txtLevel;

    public RectTransform imgProgress;
    public float dx, dy;

    private int level;
    public int percent;

    public int Level
    {
        get
        {
            return level;
        }

        set
        {
            level = value;
            txtLevel.text = Level.ToString().PadLeft(2, '0');
        }
    }
    public int Count;
    void Start()
    {
        Init();
    }
    public void Init()
    {
        Ready.callbacks.AddListener(() => { MoveLive(); });
        Count = 0;
        Time.timeScale = 1;
    }

    public void SetValue(int value, bool isOverride = false)
    {
        // Changes are ignored unless play is running.
        if (!GamePlayManager.isPlay)
            return;
        percent = isOverride ? value : percent + value;
        if (percent <= 0)
        {
            percent = 0;
            if (GamePlayManager.Instance.panelManager.panel == Panel.None)
            {
                EventDispatcher.Instance.PostEvent(EventID.TileHide, false);
                if (IsInvoking("Sub"))
                {
                    CancelInvoke("Sub");
                }
                // The first empty bar of a run opens Pause while showVideo is set; later ones open
                // GameOver.
                GamePlayManager.Instance.panelManager.ChangeState(Ready.showVideo ? Panel.Pause : Panel.GameOver);
                Ready.showVideo = false;
            }
            Count = 0;
        }
        if (percent >= 100)
        {
            percent = 50;
            GamePlayManager.Instance.effUp.ShowLevelUp();
            Level += 1;
        }
        // Example: percent 75 with dx 400 tweens the width to 300.
        imgProgress.DOSizeDelta(new Vector2((percent / 100f) * dx, dy), 0.2f);

    }

    public void Default()
    {
        Level = 1;
        Count = 0;
        Time.timeScale = 1;
        SetValue(50, true);
    }

    public void MoveLive()
    {
        if (IsInvoking("Sub"))
        {
            CancelInvoke("Sub");
        }
        SetValue(50, true);

        InvokeRepeating("Sub", 0, 0.3f);
    }
    void Sub()
    {
        if (GamePlayManager.Instance.panelManager.panel != Panel.None) return;
        // From 50, the drain alone empties the bar in 50 ticks, about 15 seconds at time scale 1.
        SetValue(-1);
    }

    public void Add(int value = 10)
    {
        Count++;
        SetValue(value);
        // Example: Count 20 with a frame time of 0.02 gives a time scale of 1 + 0.5 * 0.02 = 1.01.
        Time.timeScale = 1 + (((float)Count / 40) * Time.deltaTime);
    }
}
