/*
 * Shows the life count and whole seconds to the next life from LifeController.instance each frame,
 * hiding the timer at full lives.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeRefresh : MonoBehaviour {

    Text lifeTxt;
    Text timeTxt;

    private void Awake()
    {
        // Relies on child order: child 1 is the life text, child 2 the timer.
        lifeTxt = transform.GetChild(1).GetComponent<Text>();
        timeTxt = transform.GetChild(2).GetComponent<Text>();
    }

    private void Update()
    {

        timeTxt.text = ((int)LifeController.instance.nextLifeTime).ToString();
        lifeTxt.text = LifeController.instance.lifeNum.ToString();
        if (LifeController.instance.lifeNum == LifeController.lifeMax)
        {
            timeTxt.enabled = false;
        }
        else
        {
            timeTxt.enabled = true;
        }
    }
}
