/*
 * Holds one lane's path, edge markers, curves, sprites and a pool of Turn tiles. Awake derives the
 * side gaps at both ends and the path length that each Turn uses to scale and spread itself.
 * getPartner starts pooled tiles, and EnableStar switches on a timed star mode that Turn.Activate
 * reads.
 */
using UnityEngine;
using dorteDex;

public class WayPoint : MonoBehaviour
{
	public AnimationCurve curve;
	public AnimationCurve curveMove;
	public AnimationCurve curveSpeed;

	internal bool isStar;
	private int idStar;

	public Turn[] lsTurn;

	public Sprite[] arrSpriteTileNormal;
	public Sprite[] arrSpriteTileStar;

	public Sprite spriteBomb;

	public Transform[] points;
	public Transform[] trnLeft;
	public Transform[] trnRight;
	public Transform[] trnCenter;

	public float dist0, dist1, deltaDist;

	private Vector3 v;
	public float dist;

	public float speed;

	public float Speed
	{
		get
		{
			return speed;
		}
		set
		{
			speed = value;
		}
	}

	public void EnableStar()
	{
		isStar = true;
		// Each call captures a new counter value, so only the callback from the latest call turns
		// star mode off.
		int id = ++idStar;
		// Star mode lasts three seconds from the latest star.
		GameManager.Instance.RunCoroutine(() =>
		{
			if (id == idStar) isStar = false;
		}, 3);
	}

	private void Awake()
	{
		// For example, centre-to-left gaps of 1 and 3 give deltaDist 2, which Turn scales by
		// curveMove.
		dist0 = trnCenter[0].localPosition.x - trnLeft[0].localPosition.x;
		dist1 = trnCenter[1].localPosition.x - trnLeft[1].localPosition.x;
		deltaDist = dist1 - dist0;
		// Straight-line length from the first to the last point, used to turn distance travelled
		// into a 0 to 1 fraction.
		dist = Vector3.Distance(points[0].localPosition, points[points.Length - 1].localPosition);
		v = points[0].localPosition - points[points.Length - 1].localPosition;
	}

	private void OnDrawGizmos()
	{
		Gizmos.DrawLine(points[0].position, points[points.Length - 1].position);
		Gizmos.DrawLine(trnLeft[0].position, trnLeft[1].position);
		Gizmos.DrawLine(trnRight[0].position, trnRight[1].position);
	}

	public Turn getPartner(int param)
	{
		// Returns null when every pooled tile is active, and then no new row appears.
		for (int i = 0; i < lsTurn.Length; i++)
		{
			if (!lsTurn[i].gameObject.activeInHierarchy)
			{
				lsTurn[i].transform.localScale = Vector3.zero;
				lsTurn[i].idTemp = param;
				lsTurn[i].Activate();
				lsTurn[i].Show(true);
				return lsTurn[i];
			}
		}
		return null;
	}
}
