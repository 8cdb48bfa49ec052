using UnityEngine;

public class FixTip : MonoBehaviour
{
    // Update is called once per frame
    private void Update()
    {
        // Every frame the world rotation is reset to identity, which cancels any rotation
        // inherited from a parent.
        transform.rotation = Quaternion.Euler(Vector2.zero);
    }
}
