/*
 * Watches the car from a child object every frame. While the car's Animation is enabled it counts
 * tail spin time. It also casts a ray straight down to read the height above whatever is below.
 * That height drives the rest: near a Shard the car is parented to it, near CarMode ground the
 * ship controls switch to car controls, and frames spent high with jump set add up as air time. On
 * landing, air time shows in a popup and is added to GameManager.AirTimeScore. Popups go under
 * Canvass and are removed through kill.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class carhelper : MonoBehaviour {
    
    public LayerMask obstacleLayers;   // layer of the collider
    RaycastHit hit;                    // Raycast hit info structure
    public float Jumppoints;   
    public float Spins;

    
    GameObject popup;
    // The car root, kept from Start: riding a Shard makes the Shard's root this object's root.
    GameObject car;
    public GameObject appeartext;
    public GameObject Canvass;
    public GameObject SubmarineControls;
    public GameObject carControls;
    public float offsetDistance;
    public bool jump , isjumping;
    public bool IsRotate;
    public bool rotate;
    // Use this for initialization
    void Start () {
        car = gameObject.transform.root.gameObject;
        
    }
	void Update () {
        
        // Spins grows by 0.05 each frame while the animation runs. After 40 frames it is 2, shown
        // as 02.
        if(car.GetComponent<Animation>().isActiveAndEnabled)
        {
            Spins = Spins + 0.05f;
            IsRotate = true;
        }
       
        // IsRotate makes the spin popup appear once, on the first frame after the animation stops.
        if ( ! car.GetComponent<Animation>().isActiveAndEnabled && IsRotate == true)
        {
            popup = Instantiate(appeartext, Canvass.transform);
            popup.GetComponent<Text>().text = "Tail Spins :" + Spins.ToString("00") + " Secs";
            Spins = 0;
            this.Invoke("kill", 1f);
            IsRotate = false;
        }
        if (Physics.Raycast(gameObject.transform.position, -Vector3.up, out hit))
        {
            offsetDistance = hit.distance;
            Debug.DrawLine(gameObject.transform.position, hit.point, Color.cyan);
                
            
            if (hit.collider.gameObject.tag.Contains("Shard") && offsetDistance < 25)
            {
                // The car snaps to the hit point and turns kinematic so it rides the Shard instead
                // of falling away while parented.
                car.transform.position = hit.point;
                car.GetComponent<Rigidbody>().isKinematic = true;
                car.transform.SetParent(hit.collider.gameObject.transform.root.gameObject.transform);
            }
            if (hit.collider.gameObject.tag.Contains("CarMode") && offsetDistance <5 && rotate == false )
            {



                SubmarineControls.SetActive(false);
                carControls.SetActive(true);
                car.GetComponent<Rigidbody>().freezeRotation = false;
                car.GetComponent<Rigidbody>().mass = 1350;
                car.GetComponent<RCC_CarControllerV3>().enabled = true;
                car.GetComponent<ShipController>().enabled = false;

            }else
                if ( jump == true && offsetDistance < 2)
            {

               
                // These flags are written on the carhelper of the car's second child, which may be
                // this object.
                car.transform.GetChild(1).GetComponent<carhelper>().jump = true;
                car.transform.GetChild(1).GetComponent<carhelper>().rotate = false;
              
                gameObject.transform.parent.gameObject.GetComponent<test>().enabled = false;

            }

            if (rotate == true && offsetDistance < 2)
            {


                car.transform.GetChild(1).GetComponent<carhelper>().jump = true;
                car.transform.GetChild(1).GetComponent<carhelper>().rotate = false;
             
               car.GetComponent<test>().enabled = true;

            }






            // Air time grows by 0.5 per frame above 10 units. Passing the threshold of 15 takes at
            // least 31 such frames.
            if (jump == true && offsetDistance > 10)
            {
                Jumppoints = Jumppoints + 0.5f;
                isjumping = true;
            }
            if (hit.collider.gameObject.tag.Contains("CarMode") && offsetDistance < 2 )
            {


          
                car.GetComponent<Animation>().enabled = false;


            }else
            if (jump == true && offsetDistance < 10 && isjumping == true && Jumppoints >15)
            {
    
               


                
                   popup = Instantiate(appeartext, Canvass.transform);
               GameManager.AirTimeScore += Jumppoints;

 
                popup.GetComponent<Text>().text = "Air Time :" + Jumppoints.ToString();
                Jumppoints = 0;
                this.Invoke("kill", 1f);
                isjumping = false;
            }
            
            if (popup != null && !IsInvoking("kill"))
            {
                // Queues a kill while a text exists and none is pending; kill removes whatever
                // popup refers to when it runs.
                this.Invoke("kill", 3f);
            }
            
                  }
    }
    /// <summary>
    /// Destroys whichever popup the field holds when the call runs.
    /// </summary>
    public void kill()
    {
        Destroy(popup);
    }
}
