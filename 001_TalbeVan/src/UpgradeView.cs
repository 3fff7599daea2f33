/*
 * Presents the armory panel for UpgradeState. Show caches PlayerData and SetWeaponsPanel looks up
 * the description texts, stat bars and shimmers, so both must run before WeaponChange or
 * WeaponDescriptionUpdate. WeaponChange marks the selected weapon button and types its name and
 * description; WeaponDescriptionUpdate then sets price, level and buy state by ownership and
 * level, refreshes stat bars for owned weapons, and CheckBtnSprites tints the buy button by
 * affordability.
 */
using Utilities.UI;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeView : BasicView
{
	private const string ARMORY_PANEL = "Prefabs/NewGUI/ArmoryPanel";
	public delegate void Delegate();
	public delegate void WeaponDelegate(int place);
	public Delegate onClickReturn;
	public WeaponDelegate onClickWeaponType;
	public Delegate onClickBuy;

	private PlayerData pdata;

	public GameObject weaponsPanel,descriptionPanel,stats;
	
	public Text weapText,buyText;
	public Button buyBtn,backBtn;

	public Button[] weaponBtn;

	private Text nameText,levelText,priceVal;
	private Text[] descText = new Text[3];
	private Image[] descVal = new Image[3];

	private uImageShimmer buyShimmer,backShimmer;

	public static UpgradeView Create()
	{
		return Create<UpgradeView> (ARMORY_PANEL,MonoSingleton <Game>.instance.UI2D);
	}
	
	public override void Show(bool animated,params System.Action[] dels)
	{
		pdata = PlayerData.instance;
		// The animated argument is ignored: Show always passes true to the base, and Close always
		// passes false.
		base.Show (true, dels);
	}
	public override void Close(bool animated,params System.Action[] dels)
	{
		base.Close (false, dels);
	}

	public void SetWeaponsPanel()
	{
		SetupDesciptionTextAndVal ("Weapons Panel/Description/");
		WeaponChange (Core.instance.activeWeapon);
	}
	private void SetupDesciptionTextAndVal(string panel)
	{
		nameText = GetChild (panel + "name_val").GetComponent<Text> ();
		levelText = GetChild (panel + "level_val").GetComponent<Text> ();
		priceVal = GetChild (panel + "price_val").GetComponent<Text> ();
		buyShimmer = GetChild (panel + "Shimmer").GetComponent <uImageShimmer> ();
		backShimmer = GetChild ("Weapons Panel/WeaponBox/Shimmer").GetComponent <uImageShimmer> ();

		// Fills descVal[0..2] from children desc_01_val through desc_03_val.
		for(int i=1;i<descText.Length+1;i++)
		{
			descVal[i-1] = GetChild(panel + "stats/desc_bar/desc_0" + i + "_val").GetComponent<Image>();
		}
	}
	public void WeaponChange(int index)
	{
		for (int i = 0; i < weaponBtn.Length; i++)
		{
			// Only the selected weapon's button is disabled, marking the current choice.
			if (i!=index)
			{
				weaponBtn[i].interactable = true;
			}else{
				weaponBtn[i].interactable = false;
			}
		}
			
		DoTypeWriter (nameText,pdata.weaponType [index].name);
		DoTypeWriter (weapText,pdata.weaponType [index].description);
		WeaponDescriptionUpdate (index);
	}

	public void WeaponDescriptionUpdate(int index)
	{
		if (pdata.weaponType [index].level < 0)
		{
			//Weapon is NOT owned
			stats.SetActive(false);
			// Unowned weapons hide the stat bars and show nextPrice as the purchase cost.
			DoTypeWriter(priceVal,pdata.weaponType[index].nextPrice.ToString());
			levelText.text = "Not Owned";
			buyBtn.interactable = true;
			buyText.text = "B U Y";
			buyShimmer.image.sprite = Resources.Load<Sprite> ("New UI/Armory/Buttons/ShimmerBuy");
		}else{
			if (pdata.weaponType[index].level < 5)
			{
				//weapon is owned, and level is below 5
				DoTypeWriter(levelText,pdata.weaponType[index].level.ToString());
				buyBtn.interactable = true;
				buyText.text = "U P G R A D E";
				buyShimmer.image.sprite = Resources.Load<Sprite> ("New UI/Armory/Buttons/ShimmerUpgrade");
				priceVal.text = pdata.weaponType[index].nextPrice.ToString();
			}else{
				//weapon is owned and is already max level
				buyText.text = "M A X";
				buyBtn.interactable = false;
				DoTypeWriter(levelText,"M A X");
				priceVal.text = string.Empty;
			}
			// Passes the price text just set to the typewriter; at max level that text is empty.
			DoTypeWriter(priceVal,priceVal.text);
			UpdateWeaponStat (index);
		}
		// Runs last, so it can disable buyBtn after the branches above enabled it.
		CheckBtnSprites (index);
	}
	private void UpdateWeaponStat(int index)
	{
		float[] vals = new float[3];
		// Bars are scaled from damage/150, 0.1/fireRate and special/5; damage 75, fireRate 0.2 and
		// special 3 give 0.5, 0.5 and 0.6.
		vals [0] = pdata.weaponType [index].damage / 150f;
		vals [1] = 0.1f / pdata.weaponType [index].fireRate;
		vals [2] = pdata.weaponType [index].special / 5f;

		for(int i=0;i<descVal.Length;i++)
		{
			// Rounded to one decimal, so 0.47 becomes 0.5.
			descVal[i].GetComponent<ScaleEffect>().ScaleTo(Mathf.Round(vals[i] * 10)/10);
		}
		stats.SetActive (true);
	}
	private void DoTypeWriter(Text text,string val)
	{
		TypeWriterEffect type = text.GetComponent <TypeWriterEffect>();
		// Texts without a TypeWriterEffect are left unchanged, since nothing sets their text
		// directly here.
		if (type!=null)
		{
			type.TypeTo (val);
		}
	}

	public void ChangeButtonSprite(Button button,string path)
	{
		Image image = button.GetComponent <Image>();
		image.sprite = Resources.Load <Sprite> (path);
	}
	public void CheckBtnSprites(int w_type)
	{
		WeaponData w = pdata.weaponType [w_type];
		Color col;
		// Gold tint and buy shimmer when affordable and below level 5; otherwise half-transparent
		// blue, buy disabled and back shimmer on. Cash 100 against nextPrice 300 takes the second
		// branch.
		if (pdata.cash >= w.nextPrice && w.level < 5)
		{
			col = new Color(255f/255,190f/255,65f/255,1);
			buyShimmer.enabled = true;
			backShimmer.enabled = false;
		}else{
			col = new Color(72f/255,166f/255,1f,0.5f);
			buyBtn.interactable = false;
			backShimmer.enabled = true;
			buyShimmer.enabled = false;
		}

		Image buyImg = buyBtn.GetComponent <Image>();

		buyImg.color = col;
		buyText.color = col;
	}
}
