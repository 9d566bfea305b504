/*
 * Sets the global 2D light intensity once at Start by biome: 0.85 in Forest, 0.8 in Cave, and 1 in
 * Mountain Pass and Glacier.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

[RequireComponent(typeof(Light2D))]
public class LightControlGlobalBattlefield : MonoBehaviour
{
    
    private Light2D _lightSource;

    // Start is called before the first frame update
    void Start() {
        _lightSource = GetComponent<Light2D>();

        switch (MainManager.Instance.GetBiome()) {
            case MainManager.Biome.Forest:
                _lightSource.intensity = 0.85f;
                break;

            case MainManager.Biome.MountainPass:
                _lightSource.intensity = 1f;
                break;

            case MainManager.Biome.Cave:
                _lightSource.intensity = 0.8f;
                break;

            case MainManager.Biome.Glacier:
                _lightSource.intensity = 1f;
                break;
            // Other biomes keep the intensity already set on the component.
            default:
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
