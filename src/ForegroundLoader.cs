/*
 * At Start, sets this object's sprite to a biome-specific foreground loaded from Resources.
 * Mountain Pass and Glacier return early and keep the existing sprite, and unlisted biomes use the
 * plain base name.
 */
using UnityEngine;

public class ForegroundLoader : MonoBehaviour {
    public int bgSpriteNumber;
    
    void Start() {
        string prefix = "foreground";
        string name = prefix;

        MainManager.Biome currentBiome = MainManager.Instance.GetBiome();

        switch (currentBiome) {
            case MainManager.Biome.Forest:
                name = prefix + "_forest";
                break;
            case MainManager.Biome.MountainPass:
                return;
            case MainManager.Biome.Cave:
                name = prefix + "_cave";
                break;
            case MainManager.Biome.Glacier:
                return;
            default:
                break;
        }

        prefix = name;

        
        // Numbers above 1 add a suffix, so Cave with 3 loads "Sprites/foreground_cave_3", while 0
        // or 1 load "Sprites/foreground_cave".
        if (bgSpriteNumber > 1) {
            prefix = prefix + "_" + bgSpriteNumber.ToString();
        }

        GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/" + prefix);
    }
    
    void Update() {
        
    }
}
