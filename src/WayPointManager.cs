/*
 * Loops a single spinning tile along the wayPoint0 path, scaling it by a curve read at the
 * fraction of the path covered. The way arrays only feed editor gizmo lines, and UpdateWayPoints
 * copies stored positions onto the points.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class WayPointManager : MonoBehaviour
{
	public Transform[] way0, way1, way2;
	public AnimationCurve curve;

	public const float min = 0.4f, max = 1.2f;
	public Transform trnTile;
	[Range(0, 1)]
	public float time;
	public float value;

	public Transform[] points;
	public float[] posPoints;
	public List<Vector3> lsPos;

	public Transform[] wayPoint0, wayPoint1, wayPoint2;
	private int id;
	public float speed = 1;
	public float scale;
	private float dist;
	private Vector3 target0;

	public void UpdateWayPoints()
	{
		// lsPos needs at least as many entries as points.
		for (int i = 0; i < points.Length; i++)
		{
			points[i].localPosition = lsPos[i];
		}
	}

	private void Awake()
	{
		// Measured once, so moving the points later does not change the scale fraction.
		dist = Vector3.Distance(wayPoint0[0].localPosition, wayPoint0[wayPoint0.Length - 1].localPosition);
	}

	private void Start()
	{
		// Turns -180 degrees every two seconds, adding to the rotation forever.
		trnTile.DORotate(new Vector3(0, 0, -180), 2, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
		id = 0;
		trnTile.localPosition = wayPoint0[id].localPosition;
	}

	private void Update()
	{
		Move();
	}

	private void OnDrawGizmos()
	{
		Gizmos.DrawLine(way0[0].position, way0[1].position);
		Gizmos.DrawLine(way1[0].position, way1[1].position);
		Gizmos.DrawLine(way2[0].position, way2[1].position);
	}

	public void Move()
	{
		// After the last point the tile jumps back to the first point and starts again.
		if (id >= wayPoint0.Length)
		{
			id = 0;
			trnTile.localPosition = wayPoint0[0].localPosition;
		}
		trnTile.localPosition = Vector3.MoveTowards(trnTile.localPosition, wayPoint0[id].localPosition, Time.deltaTime * speed);
		// For example, a tile halfway along the straight line gets scale 0.5 and the curve's value
		// there.
		scale = Vector3.Distance(trnTile.localPosition, wayPoint0[0].localPosition) / dist;
		trnTile.localScale = Vector3.one * curve.Evaluate(scale);
		// MoveTowards returns the target itself once it is within reach, so this equality test
		// does trigger.
		if (trnTile.localPosition == wayPoint0[id].localPosition)
		{
			id++;
		}
	}
}
