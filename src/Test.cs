/*
 * Adds debug keys: A hides tiles and resets the turn state, and S sets the turn's isMove flag.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            dorteDex.EventDispatcher.Instance.PostEvent(EventID.TileHide);
            GamePlayManager.Instance.SetDefault();
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            GamePlayManager.Instance.turn.isMove = true;
        }
    }
}
