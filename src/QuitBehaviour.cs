/*
 * Lets other code run the Quitter button's click handlers without a click.
 */
using UnityEngine;
using UnityEngine.UI;

 public class QuitBehaviour : MonoBehaviour {
     public Button Quitter;     
    
    public void QuitB()
    {
        Quitter.onClick.Invoke();
    }
}
