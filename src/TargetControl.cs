using UnityEngine;

/// <summary>
/// The target face: a disc of radius (times the object's scale) facing the shooter, centred on
/// the object's position.
/// </summary>
public class TargetControl : MonoBehaviour
{
	public float radius = 1.0f;

	/// <summary>
	/// Distance of the point from the centre in the face plane (x/y), in target radii: 0 at the
	/// centre, 1 at the rim.
	/// </summary>
	public float GetDistance(Vector3 point)
	{
		Vector3 offset = point - transform.position;
		return Mathf.Sqrt(offset.x * offset.x + offset.y * offset.y) / (radius * transform.lossyScale.x);
	}

	/// <summary>
	/// The ring score; a bullseye is worth 10 in single, 12 in dual and 14 in hunting.
	/// </summary>
	public int GetScore(Vector3 point)
	{
		int bullsEyeScore = 10;
		switch(DataClass.Instance.gameData.gameMode)
		{
		case DCGameMode.dual:
			bullsEyeScore = 12;
			break;
		case DCGameMode.hunting:
			bullsEyeScore = DCConst.animalTargetBullseyeScore;
			break;
		}
		return ScoreData.GetScoreByDist(GetDistance(point), bullsEyeScore);
	}
}
