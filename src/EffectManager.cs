/*
 * Pools short-lived hit effects under this object: Init reuses the first inactive child or clones
 * goEff, places it on the given transform at half its parent's scale, and deactivates it 0.3
 * seconds later so it can be reused.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour
{
    public GameObject goEff;

    public void Init(Transform trn)
    {
        GameObject go = null;
        for (int a = 0; a < transform.childCount; a++)
        {
            if (transform.GetChild(a).gameObject.activeInHierarchy) continue;

            go = transform.GetChild(a).gameObject;
            break;
        }
        if (go == null)
        {
            go = Instantiate(goEff, transform);
        }
        go.transform.position = trn.position;
        go.transform.localScale = trn.parent.localScale * 0.5f;
        go.SetActive(true);
        GameManager.Instance.RunCoroutine(() =>
        {
            go.SetActive(false);
        }, 0.3f);
    }
}
