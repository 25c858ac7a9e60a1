// The shop's prefabs: the shop panel (items, start items), the purchase popup (gold for stars and
// the store's star packs), the random box popup and the relay rider popup.
using UnityEngine;

namespace Host
{
	public static partial class Builders
	{
		static void RegisterShop()
		{
			Engine.prefabBuilders["UI/View/Panel_Shop"] = PanelShop;
			Engine.prefabBuilders["UI/View/Popup_Purchase"] = PopupPurchase;
			Engine.prefabBuilders["UI/View/Popup_RandomBox"] = PopupRandomBox;
			Engine.prefabBuilders["UI/View/Popup_SelectRelay"] = PopupSelectRelay;
		}

		/// <summary>
		/// The shop: the detail panel's labels and the count labels of slots 1-8. The slot arrays are
		/// indexed without a check (entries are checked): the icons and the check marks of the start
		/// item slots 9-12 are art the host does not draw, so those entries stay empty.
		/// </summary>
		static void PanelShop(GameObject go)
		{
			uiShopController shop = Add<uiShopController>(go);
			shop.labelName = Label("labelName", go);
			shop.labelDescription = Label("labelDescription", go);
			shop.labelPrice = Label("labelPrice", go);
			shop.labelDescItemCount = Label("labelDescItemCount", go);
			shop.labelCount = new UILabel[8];
			for (int i = 0; i < 8; i++) shop.labelCount[i] = Label("labelCount" + (i + 1), go);
			shop.specialSelectTexture = new UITexture[4];
			shop.textureIcon = new UITexture[12];
		}

		/// <summary>The purchase popup: the balances it shows (its tabs and views are checked before use).</summary>
		static void PopupPurchase(GameObject go)
		{
			PopupPurchase popup = Add<PopupPurchase>(go);
			popup.labelGoldCount = Label("labelGoldCount", go);
			popup.labelStarCount = Label("labelStarCount", go);
		}

		/// <summary>The random box popup: the reward's amount and the close button that setInfo retargets.</summary>
		static void PopupRandomBox(GameObject go)
		{
			PopupRandomBox popup = Add<PopupRandomBox>(go);
			popup.labelCount = Label("labelCount", go);
			popup.mButtonClose = Button("ButtonRandomBoxClose", go);
		}

		/// <summary>The relay popup: a face and a selection mark for each of its 16 rider slots (used unchecked).</summary>
		static void PopupSelectRelay(GameObject go)
		{
			PopupSelectRelay popup = Add<PopupSelectRelay>(go);
			popup.charImage = new UITexture[16];
			popup.selectIcon = new UITexture[16];
			for (int i = 0; i < 16; i++)
			{
				popup.charImage[i] = Add<UITexture>("charImage" + (i + 1), go);
				popup.selectIcon[i] = Add<UITexture>("selectIcon" + (i + 1), go);
			}
		}
	}
}
