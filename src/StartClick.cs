/*
 * Loads scene 1 when the left mouse button or a touch goes down.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartClick : MonoBehaviour {

	void Update () {
        if (Input.GetMouseButtonDown(0))
        {
            SceneManager.LoadScene(1);
        }	
	}
}
