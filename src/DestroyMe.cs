/*
 * Removes its own GameObject five seconds after the component starts.
 */
using UnityEngine;

public class DestroyMe : MonoBehaviour {
    private void Start() {
        Destroy(gameObject, 5f);
    }

    private void Update() { }
}
