using UnityEngine;

/// <summary>
/// The shop: lists the products, buys one (index into IAPurchase.ProductArry) and restores purchases.
/// </summary>
public class MenuCharacter : MenuBase
{
	public UILabel TxtList;

	public override void Awake()
	{
		base.Awake();
		transform.localPosition = new Vector3(0, 0, 0);
	}

	public override void Open()
	{
		base.Open();
		// One line a product: the index ClickBuy takes and the product id.
		string text = "";
		for (int i = 0; i < IAPurchase.ProductArry.Count; i++)
			text += i + " " + IAPurchase.ProductArry[i] + "\n";
		TxtList.text = text;
		HardwareButtonService.AddListener(ClickExit);
	}

	public override void Close()
	{
		base.Close();
		HardwareButtonService.RemoveListener(ClickExit);
	}

	public void ClickBuy(int index)
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MonoBehaviourSingleton<IAPurchase>.Instance.BuyProduct(index);
	}

	public void ClickRestore()
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MonoBehaviourSingleton<IAPurchase>.Instance.RestorePurchases();
	}

	public void ClickExit()
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MenuLogic.SwitchMenu(MenuLogic.MENU_TYPE.M_MAIN);
	}
}
