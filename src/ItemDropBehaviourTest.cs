/*
 * Cycles through six rarity particle systems found by name in the scene, one every three seconds,
 * and announces each rarity name through BattleManager as it plays. Each step stops the previous
 * effect, then announces and plays the next. After the last effect it stops that one and halts for
 * good.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemDropBehaviourTest : MonoBehaviour {

    private ParticleSystem _normalPS;
    private ParticleSystem _goodPS;
    private ParticleSystem _rarePS;
    private ParticleSystem _epicPS;
    private ParticleSystem _legendaryPS;
    private ParticleSystem _mythicPS;
    /// <summary>
    /// List order matches the counter values that NumberToAnnouncement maps to names, from normal
    /// (0) to mythic (5).
    /// </summary>
    private List<ParticleSystem> _particleSystems = new List<ParticleSystem>();
    private float _timestamp;
    private int counter = 0;
    private bool _stop;

    private void Awake() {
        _normalPS = GameObject.Find("NormalPS").GetComponent<ParticleSystem>();
        _goodPS = GameObject.Find("GoodPS").GetComponent<ParticleSystem>();
        _rarePS = GameObject.Find("RarePS").GetComponent<ParticleSystem>();
        _epicPS = GameObject.Find("EpicPS").GetComponent<ParticleSystem>();
        _legendaryPS = GameObject.Find("LegendaryPS").GetComponent<ParticleSystem>();
        _mythicPS = GameObject.Find("MythicPS").GetComponent<ParticleSystem>();

        _particleSystems.Add(_normalPS);
        _particleSystems.Add(_goodPS);
        _particleSystems.Add(_rarePS);
        _particleSystems.Add(_epicPS);
        _particleSystems.Add(_legendaryPS);
        _particleSystems.Add(_mythicPS);
    }

    void Start() {
        _timestamp = Time.time;
    }

    private void Update() {
        // Acts only after more than 3 seconds since the last step; _timestamp is first set in
        // Start and reset after each effect.
        if(_stop == false && Time.time > _timestamp + 3) {
            if(counter > 0) {
                _particleSystems[counter - 1].Stop();
            }

            // At counter 6 the mythic effect was just stopped above, so the cycle ends without
            // playing anything.
            if(counter >= _particleSystems.Count) {
                _stop = true;
                return;
            }

            NumberToAnnouncement(counter);
            _particleSystems[counter].Play();
            counter++;
            _timestamp = Time.time;
        }
    }

    /// <summary>
    /// Numbers outside 0..5 announce "default".
    /// </summary>
    private void NumberToAnnouncement(int number) {
        string champString = "";

        switch (number) {
            case 0:
                champString = "normal";
                break;

            case 1:
                champString = "good";
                break;

            case 2:
                champString = "rare";
                break;

            case 3:
                champString = "epic";
                break;

            case 4:
                champString = "legendary";
                break;

            case 5:
                champString = "mythic";
                break;

            default:
                champString = "default";
                break;
        }

        BattleManager.Instance.DisplayAnnouncement(champString, Color.white, 0);
    }
}
