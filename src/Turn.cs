/*
 * Moves one row of three tile children along its WayPoint's points, growing its scale and
 * spreading the side children by curves read at the fraction of path covered. The WayPoint starts
 * an idle Turn through Activate then Show(true), and each tile that reaches point 1 asks the
 * WayPoint to start the next one, so rows follow each other down the path. Global events pause,
 * hide or restyle tiles, and a tile that passes the last point hides itself for reuse.
 */
using UnityEngine;
using DG.Tweening;
using dorteDex;

public class Turn : MonoBehaviour
{
	public WayPoint wayPoint;
	public bool isMove;
	public int id;
	public Transform[] child;
	public float deltaSpeed;
	public float percent;
	private float deltaPos;
	public int idHide;
	public int idTemp;

	private void Awake()
	{
		// A non-null payload is a bool that pauses or resumes movement; a null payload hides the
		// tile.
		EventDispatcher.Instance.RegisterListener(EventID.TileHide, (a) =>
		{
			if (a != null)
			{
				isMove = (bool)a;
			}
			else
			{
				Hide();
			}
		});

		EventDispatcher.Instance.RegisterListener(EventID.SetTile, (a) =>
		{
			if (id == -1)
			{
				return;
			}
			// Payload 0 turns every child into a star; payload 1 hands each visible child of an
			// active tile to the effect manager and hides it.
			switch ((int)a)
			{
				case 0:
					for (int i = 0; i < child.Length; i++)
					{
						child[i].GetComponent<SpriteRenderer>().sprite = wayPoint.arrSpriteTileStar[Random.Range(0, wayPoint.arrSpriteTileStar.Length)];
						child[i].name = "star1";
					}
					break;
				case 1:
					if (gameObject.activeInHierarchy)
					{
						for (int i = 0; i < child.Length; i++)
						{
							if (!child[i].gameObject.activeInHierarchy)
							{
								continue;
							}
							GamePlayManager.Instance.effManager.Init(child[i]);
							child[i].gameObject.SetActive(false);
						}
					}
					break;
				default:
					break;
			}
		});

		for (int i = 0; i < child.Length; i++)
		{
			// Each child swings from -30 to +30 degrees and back, once per second, forever.
			child[i].localRotation = Quaternion.Euler(0, 0, -30);
			child[i].DORotate(new Vector3(0, 0, 30), 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
		}
		Hide();
	}

	public void Activate()
	{
		gameObject.SetActive(false);
		//random child
		for (int i = 0; i < child.Length; i++)
		{
			// In star mode all three children become visible stars; otherwise the child at idHide
			// is left hidden and the rest get stone sprites.
			if (wayPoint.isStar)
			{
				child[i].GetComponent<SpriteRenderer>().sprite = wayPoint.arrSpriteTileStar[Random.Range(0, wayPoint.arrSpriteTileStar.Length)];
				child[i].name = "star1";
				child[i].gameObject.SetActive(true);
			}
			else
			{
				child[i].gameObject.SetActive(i != idHide);
				child[i].name = "stone";
				// The upper bound is exclusive, so LevelTurn 0 always picks the first sprite and
				// LevelTurn 2 picks from the first three.
				child[i].GetComponent<SpriteRenderer>().sprite = wayPoint.arrSpriteTileNormal[Random.Range(0, GamePlayManager.Instance.LevelTurn + 1)];
			}
		}
		//random bomb
		int _rand = Random.Range(0, 3);
		if (GamePlayManager.Instance.star == 0)
		{
			child[_rand].GetComponent<SpriteRenderer>().sprite = wayPoint.arrSpriteTileStar[Random.Range(0, wayPoint.arrSpriteTileStar.Length)];
			child[_rand].name = "star";
			child[_rand].gameObject.SetActive(true);
		}
		if (GamePlayManager.Instance.bomb == 0)
		{
			child[_rand].GetComponent<SpriteRenderer>().sprite = wayPoint.spriteBomb;
			child[_rand].name = "bomb";
			child[_rand].gameObject.SetActive(true);
		}

		// At the first point percent is 0, so speed, scale and spread start at the curves' values
		// at 0.
		transform.localPosition = wayPoint.points[0].localPosition;
		deltaSpeed = wayPoint.Speed;
		isMove = false;
		percent = Vector3.Distance(transform.localPosition, wayPoint.points[0].localPosition) / wayPoint.dist;
		deltaSpeed = wayPoint.Speed * (1 + wayPoint.curveSpeed.Evaluate(percent));
		transform.localScale = Vector3.one * wayPoint.curve.Evaluate(percent);
		// Dividing by the tile's scale keeps the world gap equal to dist0 plus deltaDist times the
		// curve; for example, a gap of 2 at scale 0.5 gives a local offset of 4.
		deltaPos = (wayPoint.deltaDist * wayPoint.curveMove.Evaluate(percent) + wayPoint.dist0) / transform.localScale[0];
		child[0].localPosition = Vector3.left * deltaPos;
		child[2].localPosition = Vector3.right * deltaPos;
	}

	public void Hide()
	{
		id = 0;
		isMove = false;
		gameObject.SetActive(false);
	}

	public void Show(bool _isMove = false)
	{
		isMove = _isMove;
		gameObject.SetActive(true);
	}

	public void SetFirst()
	{
		transform.localPosition = wayPoint.points[0].localPosition;
		id = 0;
	}

	private void Update()
	{
		if (!isMove)
		{
			return;
		}
		if (!GamePlayManager.isPlay)
		{
			return;
		}
		// Movement also stops while the player's fail object is shown.
		if (GamePlayManager.Instance.player.fail.activeInHierarchy)
		{
			return;
		}

		if (id >= wayPoint.points.Length)
		{
			// A tile that is still above the last point keeps heading for it; otherwise it returns
			// to the start and hides, and Hide sets id back to 0.
			if (transform.localPosition.y > wayPoint.points[wayPoint.points.Length - 1].localPosition.y)
			{
				id = wayPoint.points.Length - 1;
			}
			else
			{
				id = -1;
				transform.localPosition = wayPoint.points[0].localPosition;
				Hide();
				return;
			}
		}

		if (id < 0)
		{
			return;
		}
		transform.localPosition = Vector3.MoveTowards(transform.localPosition, wayPoint.points[id].localPosition, Time.deltaTime * deltaSpeed);
		percent = Vector3.Distance(transform.localPosition, wayPoint.points[0].localPosition) / wayPoint.dist;
		// For example, Speed 2 and a curve value of 0.5 give 2 * (1 + 2) = 6 units per second.
		deltaSpeed = wayPoint.Speed * (1 + wayPoint.curveSpeed.Evaluate(percent) * 4);
		transform.localScale = Vector3.one * wayPoint.curve.Evaluate(percent);
		deltaPos = (wayPoint.deltaDist * wayPoint.curveMove.Evaluate(percent) + wayPoint.dist0) / transform.localScale[0];
		child[0].localPosition = Vector3.left * deltaPos;
		child[2].localPosition = Vector3.right * deltaPos;


		// Exact equality works because MoveTowards returns the target itself once the target is
		// within one step.
		if (transform.localPosition == wayPoint.points[id].localPosition)
		{
			if (id == 0)
			{
				GamePlayManager.Instance.Count++;
			}
			//hide view tile
			if (id == 1)
			{
				// Picks the next row's gap from this tile's idTemp: after 1, any of 0 to 2; after
				// 0 or 2, either 1 or the same side, with even odds.
				if (idTemp == 1)
				{
					idHide = Random.Range(0, 3);
				}
				else
				{
					idHide = (Random.Range(0, 2) == 0 ? 1 : idTemp);
				}
				// The WayPoint stores the chosen value as idTemp on the next idle tile and starts
				// it.
				wayPoint.getPartner(idHide);
			}

			if (id == 3)
			{
				GamePlayManager.Instance.SetCombo(1, false);
			}

			id++;
		}
	}
}
