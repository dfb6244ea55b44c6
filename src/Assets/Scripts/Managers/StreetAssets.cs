/*
 * Holds the street scene's sprite arrays and finds sprites by name, with a linear scan per lookup.
 * Most getters match a fixed prefix plus the given ID exactly and return null when nothing
 * matches; building and person lookups also accept substring matches and fall back to the first
 * sprite of their array. The object is a singleton created from the StreetAssets resource by Load
 * and removed by UnLoad.
 */
using System.Collections.Generic;
using UnityEngine;

public class StreetAssets : MonoBehaviour
{
    public static StreetAssets Instance = null;

    public Sprite[] ItemSprites;
    public Sprite[] BuildingSprites;
    public Sprite[] PersonSprites;
    public Sprite[] PigeonSprites;
    public Sprite[] IconSprites;
    public Sprite[] ProvisionSprites;
    public Sprite[] HeadSprites;
    public Sprite[] StickerSprites;

    public Sprite GetItemSprite(string ItemAssetID)
    {
        for (int index = 0; index < ItemSprites.Length; index++)
        {
            if (ItemSprites[index].name == "ItemArt" + ItemAssetID)
            {
                return ItemSprites[index];
            }
        }

        return null;
    }

	public bool BuildingSpriteExists(string buildingName) {
		for (int index = 0; index < BuildingSprites.Length; index++) {
			// The substring test means a name such as Bakery also matches a sprite called
			// BuildingArtBakeryNight, and whichever matching sprite comes first in the array wins.
			if (BuildingSprites [index].name == "BuildingArt" + buildingName
                || BuildingSprites[index].name.Contains(buildingName)) {
				return true;
			}
		}

		return false;
	}

    public Sprite GetBuildingSprite(string buildingName)
    {
        for (int index = 0; index < BuildingSprites.Length; index++)
        {
            if (BuildingSprites[index].name == "BuildingArt" + buildingName
                || BuildingSprites[index].name.Contains(buildingName))
			{
                return BuildingSprites[index];
            }
        }

        // Unlike BuildingSpriteExists, a miss here returns the first building sprite instead of a
        // failure value.
        return BuildingSprites[0];
    }

    public Sprite GetPersonSprite(string personAsset)
    {
        for (int index = 0; index < PersonSprites.Length; index++)
        {
            // Some asset IDs are mapped to differently named sprites; the mapped value then goes
            // through the same trimming below.
            if (personAsset == "_HipsterDogArtist")
            {
                personAsset = "hipsterdog_artist";
            }
            else if (personAsset == "_FursuitDog")
            {
                personAsset = "furrydog";
            }
            else if (personAsset == "_HomelessDog")
            {
                personAsset = "hobodog";
            }
            else if (personAsset == "_UkuleleDog")
            {
                personAsset = "guitardog";
            }
            else if (personAsset == "_HasidicDog")
            {
                personAsset = "hassidicdog";
            }
            else if (personAsset == "_BuisnessDog")
            {
                personAsset = "businessdog";
            }
            else if (personAsset == "_BrookDog")
            {
                personAsset = "brook";
            }

            // Drops the first character and lowercases the rest, and Contains is case-sensitive.
            // Example: _FursuitDog becomes furrydog above and urrydog here, which matches any
            // sprite name containing urrydog.
            if ( PersonSprites[index].name.Contains( personAsset.Remove(0, 1).ToLower() ))
            {
                return PersonSprites[index];
            }
        }

        // Unknown person assets get the first person sprite.
        return PersonSprites[0];
    }

    public Sprite GetPigeonSprite(string pigeonType)
    {
        for (int index = 0; index < PigeonSprites.Length; index++)
        {
            if (PigeonSprites[index].name == "Pigeon" + pigeonType)
            {
                return PigeonSprites[index];
            }
        }

        return null;
    }

	public Sprite GetIconSprite(string IconAssetId)
	{
		for (int index = 0; index < IconSprites.Length; index++)
		{
			if (IconSprites [index].name == "Icon" + IconAssetId)
			{
				return IconSprites[index];
			}
		}

		return null;
	} 
		
	public Sprite GetProvisionSprite(string ProvId)
	{
        for (int index = 0; index < ProvisionSprites.Length; index++)
        {
            if (ProvisionSprites[index].name == "ProvisionArt" + ProvId)
            {
                return ProvisionSprites[index];
            }
        }

        return null;
    }

    public Sprite GetHeadSprite(string headId)
    { 
        for(int index = 0; index < HeadSprites.Length; index++)
        {
            if(HeadSprites[index].name == "Head" + headId)
            {
                return HeadSprites[index];
            }
        }

        return null;
    }

    public Sprite GetStickerSprite(string stickerID)
    {
        for (int index = 0; index < StickerSprites.Length; index++)
        {
            if (StickerSprites[index].name == "Sticker" + stickerID)
            {
                return StickerSprites[index];
            }
        }

        return null;
    }

    private void Awake()
    {
        // Each new instance overwrites Instance; Load only creates one when none is alive.
        Instance = this;
    }

    public static void Load()
    {
        if (!Instance)
        {
            Instance = Instantiate(Resources.Load<StreetAssets>("StreetAssets"), Vector3.zero, Quaternion.identity);

        }
    }

    public static void UnLoad()
    {
        if (Instance)
        {
            // Destroy is deferred to the end of the frame, so Instance still tests true until
            // then.
            Destroy(Instance.gameObject);
        }
    }
}
