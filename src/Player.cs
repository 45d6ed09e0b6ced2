/*
 * Reacts to trigger contacts by collider name and shows short-lived star, fever and fail effects.
 * A stone stops the track, resets the combo, costs 40 progress and restarts the speed ramp two
 * seconds later; stars and bombs post SetTile events, and every contact hides the Turn on the
 * collider's parent. The up-arrow key restarts speed by hand.
 */
using DG.Tweening;
using UnityEngine;
using dorteDex;

public class Player : MonoBehaviour
{
    public GameObject fail;
    public GameObject effStar, effFever, effFail;

    public void ShowEffFever()
    {
        print("Show Fever");
        effFever.SetActive(true);
    }
    public void ShowEffFail()
    {
        // A failure ends any fever stage, so the next fever target speed counts up from
        // dataGame.speed again.
        GamePlayManager.Instance.idFever = 0;
        effFail.SetActive(true);
        effFever.SetActive(false);
        GameManager.Instance.RunCoroutine(() =>
        {
            effFail.SetActive(false);
        }, 0.3f);
    }
    public void ShowEffStar()
    {

        effStar.SetActive(true);
        GameManager.Instance.RunCoroutine(() =>
        {
            effStar.SetActive(false);
        }, 0.3f);
    }

    public void Default()
    {
        GamePlayManager.Instance.skeAni.SetAnimation("nhun", true);
        fail.SetActive(false);
    }

    void SetFail()
    {
        ShowEffFail();
        GamePlayManager.Instance.ChangeSkeleton("thua");
        fail.SetActive(true);
        GamePlayManager.Instance.progress.SetValue(-40);
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        switch (collision.name)
        {
            case "stone":
                GamePlayManager.Instance.wayPoint.Speed = 0f;
                GamePlayManager.Instance.SetCombo(isOverride: true);
                SetFail();
                // The delay runs on scaled time through RunCoroutine, and Default then clears the
                // fail marker and replays the "nhun" animation.
                GameManager.Instance.RunCoroutine(() =>
                {
                    GamePlayManager.Instance.DefaultSpeed();
                    Default();
                }, 2f);
                break;
            case "star":
                ShowEffStar();
                EventDispatcher.Instance.PostEvent(EventID.SetTile, 0);
                GamePlayManager.Instance.wayPoint.EnableStar();
                break;
            case "star1":
                ShowEffStar();
                GamePlayManager.Instance.SetScore(250);
                break;
            case "bomb":
                GameManager.Instance.ChangeSpeed();
                EventDispatcher.Instance.PostEvent(EventID.SetTile, 1);
                break;
            default:
                break;
        }
        // This runs for every name, unmatched ones included, so the collider's parent must carry a
        // Turn component.
        collision.transform.parent.GetComponent<Turn>().Hide();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            GamePlayManager.Instance.DefaultSpeed();
            Default();
        }
    }
}
