/*
 * Validates crafting requests locally before forwarding them to the server. It also applies server
 * material, craft-queue and armor events to the user's collections before raising its own events.
 * MaterialChanged fires once per batch, while CraftChanged and ArmorChanged fire once per item.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

public class CraftManager : BaseManager
{
	public CraftManager()
	{
		Core.Server.Craft.MaterialChanged += MaterialChangedHandler;
		Core.Server.Craft.CraftChanged += CraftChangedHandler;
		Core.Server.Craft.ArmorChanged += ArmorChangedHandler;
	}

	public event EmptyHandler MaterialChanged;
	public event UpdateHandler<int> CraftChanged;
	public event Parameter2Handler<UpdateTypes, ArmorData> ArmorChanged;

	public bool CraftMaterial(MaterialType type, MaterialClassType classType, int count)
	{
		// Material of a class is made from the class one enum value below it, so T1 and anything
		// below cannot be crafted.
		if (classType <= MaterialClassType.T1)
		{
			Core.LogError("Can't craft material of class: {0}", classType);
			return false;
		}
		if (count <= 0)
		{
			Core.LogError("Can't craft {0} materials", count);
			return false;
		}
		
		MaterialData materialData = User.Materials.ContainsKey(type) ? User.Materials[type] : null;
		// A missing material type or class counts as 0 units of the class below.
		int materilas = (materialData != null && materialData.Classes.ContainsKey(classType - 1)) ? materialData.Classes[classType - 1] : 0;
		
		// Four lower-class units make one: crafting 3 needs 12, so with 10 on hand the request is
		// refused.
		if (materilas < 4 * count)
		{
			Core.LogError("Can't craft materials with only {0} materials, {1} required", materilas, 4 * count);
			return false;
		}

		// Always requested as ObtainType.Virtual in the user's current city; this method changes
		// no local counts.
		Core.Server.Craft.CraftMaterial(User.CurrentCityId, count, type, classType, ObtainType.Virtual);
		return true;
	}

	public bool CraftArmor(int armorId, int cityId, ObtainType obtainType, JSONArray materials)
	{

		if (!Dictionary.Armors.ContainsKey(armorId))
		{
			Core.LogError("No armor found: {0}", armorId);
			return false;
		}

		var armor = Dictionary.Armors[armorId];

		// The check requires a Virtual obtain entry whatever obtainType is passed.
		if (armor.Obtains == null || armor.Obtains.Virtual == null)
		{
			Core.LogError("No obtains found for armor: {0}", armorId);
			return false;
		}
		
		// Zero or a negative value means the user's current city.
		if (cityId <= 0)
		{
			cityId = User.CurrentCityId;
		}

		Core.Server.Craft.CraftArmor(cityId, armorId, obtainType, materials);

		return true;
	}
	

	private void MaterialChangedHandler(UpdateTypes type, MaterialEventData data)
	{
		foreach (var materialData in data.List)
		{
			switch (type)
			{
				case UpdateTypes.Add:
					// Add sums counts per class into an existing type. Holding {T1: 5} and
					// receiving {T1: 3, T2: 1} gives {T1: 8, T2: 1}. An unknown type is stored as
					// the incoming object.
					if (User.Materials.ContainsKey(materialData.Type))
					{
						foreach (var cls in materialData.Classes)
						{
							if (User.Materials[materialData.Type].Classes.ContainsKey(cls.Key))
							{
								User.Materials[materialData.Type].Classes[cls.Key] += cls.Value;
							}
							else
							{
								User.Materials[materialData.Type].Classes[cls.Key] = cls.Value;
							}
						}
					}
					else
					{
						User.Materials[materialData.Type] = materialData;
					}
					break;
				case UpdateTypes.Remove:
					// Remove drops the listed classes outright, whatever their counts, and drops
					// the whole type once no class remains.
					foreach (var cls in materialData.Classes)
					{
						User.Materials[materialData.Type].Classes.Remove(cls.Key);
					}
					if (User.Materials[materialData.Type].Classes.Count == 0)
					{
						User.Materials.Remove(materialData.Type);
					}
					break;
				case UpdateTypes.Update:
					// Update overwrites counts instead of adding to them.
					foreach (var cls in materialData.Classes)
					{
						User.Materials[materialData.Type].Classes[cls.Key] = cls.Value;
					}
					break;
			}
		}
		
		if (MaterialChanged != null)
		{
			MaterialChanged();
		}
	}

	private void CraftChangedHandler(UpdateTypes type, CraftEventData data)
	{
		foreach (var craftData in data.List)
		{
			switch (type)
			{
				case UpdateTypes.Add:
					// AddTimer runs before the entry is stored. Remove passes the stored entry to
					// RemoveTimer before deleting it.
					AddTimer(craftData);
					User.CraftQueue[craftData.Key] = craftData;
					break;
				case UpdateTypes.Update:
					if (User.CraftQueue.ContainsKey(craftData.Key))
					{
						User.CraftQueue[craftData.Key].Update(craftData);
					}
					break;
				case UpdateTypes.Remove:
					if (User.CraftQueue.ContainsKey(craftData.Key))
					{
						RemoveTimer(User.CraftQueue[craftData.Key]);
						User.CraftQueue.Remove(craftData.Key);
					}
					break;
			}
			if (CraftChanged != null)
			{
				CraftChanged(type, craftData.Key);
			}
		}
	}

	private void ArmorChangedHandler(UpdateTypes type, ArrayData<ArmorData> data)
	{
		foreach (var armorData in data.List)
		{
			switch (type)
			{
				// Only Add and Remove change User.Armor; any other update type is still forwarded
				// to listeners.
				case UpdateTypes.Add:
					User.Armor[armorData.Key] = armorData;
					break;
				case UpdateTypes.Remove:
					if (User.Armor.ContainsKey(armorData.Key))
					{
						User.Armor.Remove(armorData.Key);
					}
					break;
			}
			if (ArmorChanged != null)
			{
				ArmorChanged(type, armorData);
			}
		}
	}
}
