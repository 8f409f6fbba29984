using UnityEngine;

/// <summary>
/// Sweeps the target side to side along x, distance either way of its start, at speed units a
/// second, in rounds with a moving target.
/// </summary>
public class TargetMover : MonoBehaviour
{
	Vector3 startPos;
	TargetMoveStat moveStat;
	float moveStartTime;
	bool isMoving;

	void Awake()
	{
		startPos = transform.position;
	}

	/// <summary>
	/// Puts the target back at its start; it then moves only in a moving-target round.
	/// </summary>
	public void StartMove()
	{
		transform.position = startPos;
		isMoving = DataClass.Instance.IsMoveTargetRound();
		if(isMoving)
		{
			moveStat = DataClass.Instance.GetTargetMoveStat();
			moveStartTime = Time.time;
		}
	}

	void Update()
	{
		if(!isMoving)
			return;

		// Goes out to +distance, back to -distance and so on, starting at the middle.
		float span = moveStat.distance * 2;
		float pos = ((Time.time - moveStartTime) * moveStat.speed + moveStat.distance) % (span * 2);
		float offset = (pos < span ? pos : span * 2 - pos) - moveStat.distance;
		transform.position = new Vector3(startPos.x + offset, startPos.y, startPos.z);
	}
}
