/*
 * At Start, randomizes a 2D light by biome. It picks an intensity within the inspector range,
 * shifts the light up to one unit either way horizontally, and picks an outer angle within its
 * range, widened 1.5 times in the Forest.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

[RequireComponent(typeof(Light2D))]
public class LightControlBattlefieldBackground : MonoBehaviour {

    public float intensityMin;
    public float intensityMax;
    public float outerSpotAngleMin;
    public float outerSpotAngleMax;

    private Light2D _lightSource;

    // Start is called before the first frame update
    void Start() {
        MainManager.Biome currentBiome = MainManager.Instance.GetBiome();

        // Mountain Pass and Glacier deactivate this object, and Start then carries on with the
        // remaining setup.
        if(currentBiome == MainManager.Biome.MountainPass || currentBiome == MainManager.Biome.Glacier) {
            this.gameObject.SetActive(false);
        }
        
        float blueFactor = 1f;
        if(currentBiome == MainManager.Biome.Forest) {
            blueFactor = 1.5f;
        } 

        this._lightSource = GetComponent<Light2D>();
        
        this._lightSource.intensity = Random.Range(this.intensityMin, this.intensityMax);

        Vector3 currentPos = this._lightSource.transform.position;
        currentPos.x += Random.Range(-1f, 1f);
        this._lightSource.transform.position = currentPos;

        // For example, a rolled angle of 40 becomes 60 in the Forest and stays 40 elsewhere.
        this._lightSource.pointLightOuterAngle = Random.Range(this.outerSpotAngleMin, this.outerSpotAngleMax) * blueFactor;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
