/*
 * When the object starts, plays the child particle system that matches the dropped item's rarity.
 */
using UnityEngine;

public class ItemDropBehaviour : MonoBehaviour
{

    private ParticleSystem _particleSystem;
    /// <summary>
    /// Must be set before Start runs, because its rarity string picks the effect.
    /// </summary>
    public Item item;

    void Awake() {
        
    }

    void Start() {
        switch (this.item.rarity) {
            case "normal":
                _particleSystem = transform.Find("NormalPS").GetComponent<ParticleSystem>();
                break;

            case "good":
                _particleSystem = transform.Find("GoodPS").GetComponent<ParticleSystem>();
                break;

            case "rare":
                _particleSystem = transform.Find("RarePS").GetComponent<ParticleSystem>();
                break;

            case "epic":
                _particleSystem = transform.Find("EpicPS").GetComponent<ParticleSystem>();
                break;

            case "legendary":
                _particleSystem = transform.Find("LegendaryPS").GetComponent<ParticleSystem>();
                break;

            case "mythic":
                _particleSystem = transform.Find("MythicPS").GetComponent<ParticleSystem>();
                break;

            // Any unlisted rarity, including other casing such as "Rare", falls back to the normal
            // effect.
            default:
                _particleSystem = transform.Find("NormalPS").GetComponent<ParticleSystem>();
                break;
        }

        _particleSystem.Play();
    }

    // Update is called once per frame
    void Update() {
        
    }
}
