/*
 * Shows an upgrade popup that compares a tank template's addition properties before and after a
 * star level step, on up to two property rows. Init must run first: it caches the labels, builds
 * propertyList with the two rows in order, and makes the OK button hide the popup. ShowZengFu
 * compares two templates, while MaxZengFu compares a template with its addition_property_zengfumax
 * values. Both fill the rows and then call showZengFu to fade the window in.
 */
using UnityEngine;
using System.Collections.Generic;
using Net;
using Net.NetHandle;
using Net.Model;
using Net.INet;
using Net.NetData;
using Net.NetManage;
using System.Linq;

public class ZengFuController : MonoBehaviour {

	UILabel _lblDescription;
	UILabel _lblLevelFrom;
	UILabel _lblLevelTo;
	UILabel _lblProtery;
	UILabel _lblProteryFrom;
	UILabel _lblProteryTo;

	Transform _tfProperty2;
	UILabel _lblProtery2;
	UILabel _lblProteryFrom2;
	UILabel _lblProteryTo2;

	UIPanel _panelSelf;

	TweenAlpha _taSelf;

	UIButton _btnClose;

	/// <summary>
	/// Row 0 is the Property group and row 1 is Property2, added in that order by Init. The fill
	/// loops index this list by entry position.
	/// </summary>
	List<ZengfuProperty> propertyList = new List<ZengfuProperty>();

	public void Init()
	{
		_lblDescription = transform.Find("Window/LblDescription").GetComponent<UILabel>();
		_lblLevelFrom = transform.Find("Window/Zengfu/Level/Pre").GetComponent<UILabel>();
		_lblLevelTo = transform.Find("Window/Zengfu/Level/Next").GetComponent<UILabel>();
		_lblProtery = transform.Find("Window/Zengfu/Property/Title").GetComponent<UILabel>();
		_lblProteryFrom = transform.Find("Window/Zengfu/Property/Pre").GetComponent<UILabel>();
		_lblProteryTo = transform.Find("Window/Zengfu/Property/Next").GetComponent<UILabel>();

		propertyList.Add(new ZengfuProperty(){LblProperty = _lblProtery,LblForm = _lblProteryFrom,LblTo = _lblProteryTo});
	
		_panelSelf = transform.GetComponent<UIPanel>();

		_taSelf = transform.GetComponent<TweenAlpha>();

		_tfProperty2 = transform.Find("Window/Zengfu/Property2");

		_lblProtery2 = _tfProperty2.transform.Find("Title").GetComponent<UILabel>();
		_lblProteryFrom2 = _tfProperty2.transform.Find("Pre").GetComponent<UILabel>();
		_lblProteryTo2 = _tfProperty2.transform.Find("Next").GetComponent<UILabel>();

		propertyList.Add(new ZengfuProperty(){LblProperty = _lblProtery2,LblForm = _lblProteryFrom2,LblTo = _lblProteryTo2});

		_btnClose = transform.Find("Window/BtnOK").GetComponent<UIButton>();
		EventDelegate.Set(_btnClose.onClick, delegate() {
			this.gameObject.SetActive(false);
		});
	}

	class ZengfuProperty
	{
		public UILabel LblProperty { get; set; }
		public UILabel LblForm { get; set; }
		public UILabel LblTo { get; set; }
	}

	/// <summary>
	/// Maps a property type code to a translated label. Codes 23, 24 and 25, and any code without a
	/// case, give an empty string.
	/// </summary>
	string getPropertyStr(int type)
	{
		string property = string.Empty;
		
		switch (type)
		{
		case 0:
			property = Extensions.Translate("Label_Health1");
			break;
		case 2:
			property = Extensions.Translate("Label_GongJi1");
			break;
		case 3:
			property = Extensions.Translate("Label_Gongsu");
			break;
		case 4:
			property = Extensions.Translate("zengfuSpeed");
			break;
		case 6:
			property = Extensions.Translate("Label_BaoJi1");
			break;
		case 7:
			property = Extensions.Translate("Label_SheCheng1");
			break;
		case 9:
			property = Extensions.Translate("Label_RanYou");
			break;
		case 10:
			property = Extensions.Translate("Label_Coin");
			break;
		case 13:
			property = Extensions.Translate("PlayerAttribute_Exp");
			break;
		case 15:
			property = Extensions.Translate("lbl_Honor");
			break;
		case 21:
			property = Extensions.Translate("amor");
			break;
		case 23:
			break;
		case 24:
			break;
		case 25:
			break;
		}
		
		return property;
	}

	/// <summary>
	/// Each addition string holds entries split by '|', and each entry is type:mode:value split by
	/// ':'. Mode 1 shows the value as written; any other mode divides it by 100 and adds '%', so
	/// '2:2:150' gives the code-2 label and '1.5%'.
	/// </summary>
	public void ShowZengFu(t_player_tank_templete pre, t_player_tank_templete next)
	{
		string[] preAdditionArray = pre.addition_property.Split('|');
		string[] nextAdditionArray = next.addition_property.Split('|');

		// The second row is shown only when the current template has more than one entry. The loop
		// expects next to have at least as many entries, and at most two in all, to match
		// propertyList.
		_tfProperty2.gameObject.SetActive(preAdditionArray.Count() > 1);

		_lblDescription.text = string.Format(Extensions.Translate("ZengFu_Shengji")
		                                     , Extensions.Translate(pre.GetTankNameKey()));

		// Star levels come from each template's base template and are turned into text by string
		// concatenation.
		_lblLevelFrom.text = pre.GetTankBaseTemplate().starlevel + string.Empty;
		_lblLevelTo.text = next.GetTankBaseTemplate().starlevel + string.Empty;

		for (int i = 0; i < preAdditionArray.Count(); i++)
		{
			var preAdditionPropertyArray = preAdditionArray[i].Split(':');
			var nextAdditionPropertyArray = nextAdditionArray[i].Split(':');

			propertyList[i].LblProperty.text = getPropertyStr(int.Parse(preAdditionPropertyArray[0]));
			propertyList[i].LblForm.text = int.Parse(preAdditionPropertyArray[1]) == 1 ? (preAdditionPropertyArray[2]).ToString() :
				int.Parse(preAdditionPropertyArray[2])/100f + "%";
			propertyList[i].LblTo.text = int.Parse(nextAdditionPropertyArray[1]) == 1 ? (nextAdditionPropertyArray[2]).ToString() :
				int.Parse(nextAdditionPropertyArray[2])/100f + "%";
		}

		showZengFu();
	}

	/// <summary>
	/// Used when there is no next template: the target values come from
	/// addition_property_zengfumax, and the target level is shown as the current star level plus 1.
	/// </summary>
	public void MaxZengFu(t_player_tank_templete tankTemplate)
	{
		string[] preAdditionArray = tankTemplate.addition_property.Split('|');
		string[] nextAdditionArray = tankTemplate.addition_property_zengfumax.Split('|');
		
		_tfProperty2.gameObject.SetActive(preAdditionArray.Count() > 1);
		
		_lblDescription.text = string.Format(Extensions.Translate("ZengFu_Shengji")
		                                     , Extensions.Translate(tankTemplate.GetTankNameKey()));
		
		_lblLevelFrom.text = tankTemplate.GetTankBaseTemplate().starlevel + string.Empty;
		_lblLevelTo.text = (tankTemplate.GetTankBaseTemplate().starlevel + 1).ToString();
		
		for (int i = 0; i < preAdditionArray.Count(); i++)
		{
			var preAdditionPropertyArray = preAdditionArray[i].Split(':');
			var nextAdditionPropertyArray = nextAdditionArray[i].Split(':');
			
			propertyList[i].LblProperty.text = getPropertyStr(int.Parse(preAdditionPropertyArray[0]));
			propertyList[i].LblForm.text = int.Parse(preAdditionPropertyArray[1]) == 1 ? (preAdditionPropertyArray[2]).ToString() :
				int.Parse(preAdditionPropertyArray[2])/100f + "%";
			propertyList[i].LblTo.text = int.Parse(nextAdditionPropertyArray[1]) == 1 ? (nextAdditionPropertyArray[2]).ToString() :
				int.Parse(nextAdditionPropertyArray[2])/100f + "%";
		}
		
		showZengFu();
	}

	/// <summary>
	/// Sets full alpha and resets the tween before playing it, so each show starts the fade from
	/// its beginning even if an earlier tween had finished.
	/// </summary>
	void showZengFu()
	{
		this.gameObject.SetActive(true);

		_panelSelf.alpha = 1;

		_taSelf.ResetToBeginning();
		_taSelf.PlayForward();
	}
}
