using UnityEngine;

public static class NotEnoughCredit
{
	/// <summary>
	/// Tells the player that the cost cannot be paid.
	/// </summary>
	public static void PopNotEnoughDig(DCCost cost)
	{
		Dialogue dlg = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchor").GetComponent<Dialogue>();
		dlg.Init(
			Localization.Get("notEnoughCredit"),
			SpriteProvider.Instance.GetSprite(cost.type.ToString()),
			string.Format(Localization.Get("notEnoughCreditDesc"), cost.amount),
			Localization.Get("ok"),
			string.Empty,
			null,
			string.Empty,
			string.Empty
		);
	}
}
