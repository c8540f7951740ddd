using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the background overlay while locked and hides it while open. The state is applied in Start
/// and through setLockState.
/// </summary>
public class otherGameLock : MonoBehaviour
{
    public bool isOpen = true;
    // Start is called before the first frame update
    void Start()
    {
       
        oCLock();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void oCLock()
    {
       
        if (isOpen==true)
        {
            this.gameObject.transform.Find("background").gameObject.SetActive(false);
          
        }
        else
        {
            this.gameObject.transform.Find("background").gameObject.SetActive(true);
         

        }
       
    }
    /// <summary>
    /// Use this rather than writing isOpen, which on its own changes nothing on screen.
    /// </summary>
    public void setLockState(bool state)
    {
     
        this.isOpen = state;
        oCLock();
    }
}
