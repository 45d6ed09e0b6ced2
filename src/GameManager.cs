/*
 * Acts as the global scene switcher and coroutine host. ChangeScene shows only the scene root
 * whose index matches the enum value, swaps background music and banner ads, and starts the ready
 * sequence for gameplay. ChangeSpeed and UpSpeedFever ramp GamePlayManager's waypoint speed in
 * small timed steps, and RunCoroutine runs a callback after a delay for other scripts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class GameManager : MonoBehaviour
{
    public Scene scene;

    public Transform[] trnScene;

    public static GameManager Instance;
    public bool isUpSpeed;

    private void Awake()
    {
        Instance = this;
    }

    //Change scene for game
    private void Start()
    {
        ChangeScene(scene);
    }

    public void ChangeSpeed()
    {
        if (isUpSpeed)
        {
            return;
        }
        // isUpSpeed blocks a second ramp while one is running, so calls made during a ramp are
        // ignored.
        StartCoroutine(UpSpeed());
    }

    public void UpSpeedFever(float param)
    {
        print(param);
        StartCoroutine(UpFever(param));
    }

    IEnumerator UpFever(float param)
    {
        // Each step waits 0.05 seconds and adds twice the current frame time; if Speed already
        // meets param, the loop is skipped and Speed is set to param, which can lower it.
        while (GamePlayManager.Instance.wayPoint.Speed < param)
        {
            yield return new WaitForSeconds(0.05f);
            GamePlayManager.Instance.wayPoint.Speed += Time.deltaTime * 2f;
        }
        GamePlayManager.Instance.wayPoint.Speed = param;
    }

    IEnumerator UpSpeed()
    {
        isUpSpeed = true;
        // The ramp starts from speed 2 whatever the current speed is, then climbs to
        // dataGame.speed.
        float delta = 2;
        while (delta < GamePlayManager.Instance.dataGame.speed)
        {
            yield return new WaitForSeconds(0.05f);
            delta += Time.deltaTime * 2f;
            GamePlayManager.Instance.wayPoint.Speed = delta;
        }
        GamePlayManager.Instance.wayPoint.Speed = GamePlayManager.Instance.dataGame.speed;
        isUpSpeed = false;
    }

    public void ChangeScene(Scene param)
    {
        scene = param;
        for (int a = 0; a < trnScene.Length; a++)
        {
            // Scene roots are matched by enum order, so trnScene must list them in the same order
            // as Scene.
            trnScene[a].gameObject.SetActive(scene == (Scene)a);
        }
        dorteDex.SoundManager.Instance.PlaySoundBG(param);
        switch (param)
        {
            case Scene.Home:
                if (Application.platform == RuntimePlatform.Android)
                {
                    if (AdsManager.Ins != null) AdsManager.Ins.ShowBanner();
                }
                break;
            case Scene.GamePlay:
                if (Application.platform == RuntimePlatform.Android)
                {
                    if (AdsManager.Ins != null) AdsManager.Ins.HideBanner();
                }
                GamePlayManager.Instance.ready.Init();
                break;
            default:
                break;
        }
    }

    //Call coroutine to call function getting parameter by UnityAction
    public void RunCoroutine(UnityAction callback, float time = 1f)
    {
        StartCoroutine(RunFunct(callback, time));
    }

    //Function calling coroutine to call function getting parameter by UnityAction
    IEnumerator RunFunct(UnityAction callback, float time)
    {
        // WaitForSeconds uses scaled time, so Progress changing Time.timeScale also shortens or
        // lengthens these delays.
        yield return new WaitForSeconds(time);
        callback();
    }
}
