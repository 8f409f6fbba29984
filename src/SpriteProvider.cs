using UnityEngine;

/// <summary>
/// Sprites by name from Resources/sprite/.
/// </summary>
public class SpriteProvider : MonoBehaviour
{
	public static SpriteProvider Instance;

	void Awake()
	{
		Instance = this;
	}

	public Sprite GetSprite(string spriteName)
	{
		return Resources.Load<Sprite>("sprite/" + spriteName);
	}
}
