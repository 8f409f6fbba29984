/*
 * Shows a cost on screen: setting Cost rewrites the amount text and shows, hides or swaps the
 * optional currency icon according to the cost type.
 */
using UnityEngine;

public class DCCostControl : MonoBehaviour  {
	public UnityEngine.UI.Image 	costType ; 
	public UnityEngine.UI.Text	amountText ; 
	public int shortingLimit ; //when amount exceed it, shorten the text display

	private DCCost cost ;
	public DCCost Cost
	{
		get 
		{
			return cost ; 
		}
		
		set 
		{
			cost = value ; 
			
			if(cost.type == DCCostType.notAvailable)
			{
				amountText.text = "-"; 
				if(costType != null) costType.gameObject.SetActive(false);
			}else if(cost.type == DCCostType.free){
				amountText.text = string.Empty ;				
				if(costType != null) {
					costType.gameObject.SetActive(false);
				}
			}
			else{
				// Amounts above a positive shortingLimit go through DCUtility.intToSimple; a limit
				// of zero or less always shows the full number with group separators.
				if(shortingLimit > 0 && cost.amount>shortingLimit){
					amountText.text = DCUtility.intToSimple(cost.amount, true);			
				}else{
					amountText.text = cost.amount.ToString("N0");			
				}
				if(costType != null) {
					costType.gameObject.SetActive(true);
					// The icon sprite is looked up by the cost type's name.
					costType.sprite = SpriteProvider.Instance.GetSprite(cost.type.ToString());
					if(!costType.preserveAspect) costType.SetNativeSize();
				}
			} //end of show cost
		}//end of set
		
	}

}
