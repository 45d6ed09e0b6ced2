/*
 * Switches the in-game overlay between none, pause, game over and result. Every change first hides
 * all three panels, stops the track and clears GamePlayManager.isPlay; choosing None re-enables
 * play and restarts the speed ramp. Game over hands off to the result panel, after an interstitial
 * when one is available. The button handlers check activate so each panel takes one click, then
 * act through btn.Click.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using dorteDex;

public class PanelManager : MonoBehaviour
{
    public Panel panel;
    public Transform trnPause;
    public Transform trnGameOver;
    public Transform trnResult;
    public bool activate;
    public Text txtCountDown, txtScore;
    private bool isSure;
    void Awake()
    {

    }

    public void Default()
    {
        ChangeState(Panel.None);
    }

    public void ChangeState(Panel param)
    {
        // Repeating the current state is ignored, so the Default call in MoreLive, after None was
        // already set, changes nothing.
        if (panel == param) return;
        activate = false;
        trnResult.gameObject.SetActive(false);
        trnPause.gameObject.SetActive(false);
        trnGameOver.gameObject.SetActive(false);
        panel = param;
        transform.localScale = Vector3.one;
        // For None the whole manager is disabled, so the activeInHierarchy block below is skipped
        // and activate is set inside the switch instead.
        gameObject.SetActive(param != Panel.None);
        Transform trnTag = transform;
        GamePlayManager.Instance.wayPoint.Speed = 0;
        GamePlayManager.isPlay = false;
        switch (panel)
        {
            case Panel.None:
                GamePlayManager.isPlay = true;
                GamePlayManager.Instance.DefaultSpeed();
                activate = true;
                break;
            case Panel.Pause:
                trnTag = trnPause;
                break;
            case Panel.Result:
                EventDispatcher.Instance.PostEvent(EventID.TileHide);
                txtScore.text = GamePlayManager.Instance.Score + string.Empty;
                trnTag = trnResult;
                break;
            case Panel.GameOver:
            // Clearing showVideo makes the next empty progress bar open GameOver rather than
            // Pause, until Ready.Init sets it again.
            Ready.showVideo=false;
                isSure = false;
                trnTag = trnGameOver;
                break;
            default:
                break;
        }
        if (gameObject.activeInHierarchy)
        {
            trnTag.gameObject.SetActive(true);
            activate = true;
            // GameOver stays up only until the interstitial finishes, or not at all without one,
            // because ShowResult switches on to Result.
            if (param == Panel.GameOver)
            {
                if (Advertisements.Instance.IsInterstitialAvailable())
                {
                    Advertisements.Instance.ShowInterstitial(ShowResult);
                }
                else
                {
                    ShowResult();
                }
            }

        }
    }

    public void OnClickHome(Button btn)
    {
        // activate is cleared before the button action so that a second click during it is
        // ignored; the next ChangeState sets it again.
        if (!activate) return;
        activate = false;
        EventDispatcher.Instance.PostEvent(EventID.TileHide);
        txtScore.text = GamePlayManager.Instance.Score + string.Empty;
        btn.Click(() =>
        {
            GameManager.Instance.ChangeScene(Scene.Home);
            Default();
        });
    }

    public void OnClickReplay(Button btn)
    {
        if (!activate) return;
        activate = false;

        btn.Click(() =>
        {
            GamePlayManager.Instance.ready.Init();
            Default();
        });
    }

    public void OnClickResume(Button btn)
    {
        if (!activate) return;
        activate = false;
        btn.Click(() =>
        {
            Default();
        });
    }

    IEnumerator RunCountDown()
    {
        int time = 5;
        while (time > 0)
        {
            txtCountDown.text = time.ToString().PadLeft(2, '0');
            yield return new WaitForSeconds(1);
            time--;
        }
        if (isSure) yield break;
        txtCountDown.text = string.Empty;
        isSure = false;
        if (Advertisements.Instance.IsInterstitialAvailable())
        {
            Advertisements.Instance.ShowInterstitial(ShowResult);
        }
        else
        {
            ShowResult();
        }
    }

    void ShowResult()
    {
        ChangeState(Panel.Result);
    }
    public void OnClickOkie(Button btn)
    {
        btn.Click(() =>
       {
           ChangeState(Panel.Result);
           Default();
       });

    }

    public void OnClickMoreLive(Button btn)
    {
        btn.Click(() =>
        {
            // Nothing happens when no rewarded video is available.
            if (Advertisements.Instance.IsRewardVideoAvailable())
            {
                Advertisements.Instance.ShowRewardedVideo(CompleteMethodVideo);
            }
        });
    }

    private void CompleteMethodVideo(bool completed)
    {
        // A skipped or failed video still fires Ready.callbacks, which hides the ready screen and
        // restarts the progress drain through MoveLive.
        if (completed)
        {
            MoreLive();
        }
        else
        {
            Ready.callbacks.Invoke();
        }
    }
    public void MoreLive()
    {
        // Switching to None first sets isPlay, which SetValue requires before it will refill the
        // bar to 50.
        ChangeState(Panel.None);
        GamePlayManager.Instance.progress.SetValue(50, true);
        EventDispatcher.Instance.PostEvent(EventID.TileHide, true);
        Default();
    }
}
