/*
 * Spins the object about z by rotSpeed degrees per frame, zeroing rotation on each enable.
 */
using UnityEngine;

public class Darts : MonoBehaviour {
    public Transform parent;
    public float rotSpeed = 10;

    void OnEnable() {
        transform.localRotation = Quaternion.Euler(Vector2.zero);
    }

    void Update() {
        transform.Rotate(Vector3.forward * rotSpeed);
    }
}
