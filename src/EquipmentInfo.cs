/*
 * Describes one shop item: id, type code, price, name, description, a status bit field and a
 * consume category. Type codes of 201 and above are consumable extras, and lower codes are
 * costumes or permanent unlocks. Status bit 1 marks the item as obtained and bit 2 as equipped.
 * PackEquipInfoToString and UnpackEquipInfoFromString convert an item to and from a
 * separator-joined string of key-prefixed fields.
 */
using System;
using UnityEngine;

public class EquipmentInfo {
	public const int TYPE_CLOTH_NORAML = -1;
	public const int TYPE_CLOTH_CLOWN = 0;
	public const int TYPE_CLOTH_COWBOY = 1;
	public const int TYPE_CLOTH_IRONMAN = 2;
	public const int TYPE_ROLLINGPANE = 101; 
	public const int TYPE_UNLOCKALLLEVEL = 102;
	public const int TYPE_JUMPATTACK = 103;
	public const int TYPE_EXTRA_FULLBLOOD = 201;
	public const int TYPE_EXTRA_HALFBLOOD = 202;
	public const int TYPE_EXTRA_SPEEDUP = 203;
	public const int TYPE_EXTRA_CITIE = 204;
	public const int TYPE_EXTRA_TANHUA = 205;
	public const int TYPE_EXTRA_WUDI = 206;
	public const int TYPE_EXTRA_IRON = 207;
	public const int TYPE_EXTRA_SCALE = 208;

	public const int STATUS_OBTAINED = 1;
	public const int STATUS_EQUIPPED = 2;

	public const int TYPE_CONSUMALBE = 1;
	public const int TYPE_UNCONSUMABLE = 2;


	
	public int id;
	public int status;
	public int type; //normal shirt, clown shirt, cowboy shirt, ironman shirt; extra
	public string typeText;
	public int price;
	public string name;
	public string desp;
	public int consumeType;

	public EquipmentInfo () {}
	
	public EquipmentInfo (int id, int type, int price, string name, string desp){
		this.id = id;
		this.type = type;
		this.price = price;
		this.name = name;
		this.desp = desp;

		// For example, type 203 is consumable, while 101 and -1 are unconsumable.
		if(type >= TYPE_EXTRA_FULLBLOOD) {
			consumeType = TYPE_CONSUMALBE;
		}else {
			consumeType = TYPE_UNCONSUMABLE;
		}
		
		return ;
	}

	public int getItemId() {
		return id;
	}
	
	public int getItemStatus()
	{
		return status;
	}
	
	public int getPrice()
	{
		return price;
	}
	
	public string getDesc()
	{
		return desp;
	}
	
	/// <summary>
	/// Objects built by UnpackEquipInfoFromString have consumeType 0 until this method recomputes
	/// it from type and stores it.
	/// </summary>
	public int GetConsumeType() {
		if(type >= TYPE_EXTRA_FULLBLOOD) {
			consumeType = TYPE_CONSUMALBE;
		}else {
			consumeType = TYPE_UNCONSUMABLE;
		}
		return consumeType;
	}
	
	public bool IsObtained () {
		// A status of 3 means both obtained and equipped, and a status of 1 means obtained only.
		return (status & STATUS_OBTAINED) == STATUS_OBTAINED;
	}
	
	public bool IsEquipped () {
		return (status & STATUS_EQUIPPED) == STATUS_EQUIPPED;
	}
	
	/// <summary>
	/// Clearing the obtained bit leaves the equipped bit as it is.
	/// </summary>
	public void SetObtainStatus (bool obtain) {
		if (obtain)
			status = status | STATUS_OBTAINED;
		else
			status = status & (~ STATUS_OBTAINED);
	}
	
	/// <summary>
	/// If the item is not obtained, this call changes nothing.
	/// </summary>
	public void SetEquipStatus (bool equip) {
		if (IsObtained()) {
			if (equip)
				status = status | STATUS_EQUIPPED;
			else
				status = status & (~ STATUS_EQUIPPED);
		}
	}

	public int GetStaus() {
		Debug.Log("get status " + status);
		return status;
	}
	public bool IsCostume () {
		return (type == TYPE_CLOTH_CLOWN || type == TYPE_CLOTH_COWBOY
			|| type == TYPE_CLOTH_IRONMAN);
	}

	public int ParseType (string str) {
		return 0 ;
	}

	/// <summary>
	/// Returns null for null or empty text. Each field's key is a fixed prefix whose length is
	/// skipped before parsing; unknown prefixes are ignored, and missing fields keep their
	/// defaults. For example, with sep "|", "id5|type201|status1|price30|nameA|despB" gives id 5
	/// and type 201. A malformed number makes int.Parse throw.
	/// </summary>
	public static EquipmentInfo UnpackEquipInfoFromString (string text, string sep) {
		if (text == null || text.Length == 0) {
			return null;
		}
		
		string[] items = text.Split(new string[] {sep}, StringSplitOptions.None);

			
		EquipmentInfo info = new EquipmentInfo();
		
		for (int i = 0; i < items.Length; i ++) {
			if (items[i].StartsWith("id")) {
				info.id = int.Parse (items[i].Substring(2));
			}
			else if (items[i].StartsWith("type")) {
				info.type = int.Parse (items[i].Substring(4));
			}
			else if (items[i].StartsWith("status")) {
				info.status = int.Parse (items[i].Substring(6)) ;
			}
			else if (items[i].StartsWith("price")) {
				info.price = int.Parse (items[i].Substring(5));
			}
			else if (items[i].StartsWith("name")) {
				info.name = items[i].Substring(4);
			}
			else if (items[i].StartsWith("desp")) {
				info.desp = items[i].Substring(4);
			}
		}
		
		return info;
	}

	/// <summary>
	/// info must not be null. A null name or desp adds nothing to the string. typeText and
	/// consumeType are not carried over.
	/// </summary>
	public static string PackEquipInfoToString (EquipmentInfo info,string sep){
		
		return "id" + info.id.ToString() +  sep
		+ "type" + info.type.ToString() +  sep
		+ "status" + info.status.ToString() +  sep
		+ "price" + info.price.ToString() +  sep
		+ "name" + info.name +  sep
		+ "desp" + info.desp;
	}


}
