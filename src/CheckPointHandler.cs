/*
 * Handles checkpoint triggers. The player reaching a middle checkpoint activates the next one and
 * removes this one, and reaching the last one wins. An AI car reaching the last one loses.
 */
using UnityEngine;
using System;
public class CheckPointHandler : MonoBehaviour {
   public  bool isLast;
   public GameManager Game;
    public GameObject Next;



       // Use this for initialization
       void Start () {
	
	}
    
	public void OnTriggerEnter( Collider col)
    {
        // The match uses Contains on the root object's tag, so any tag containing Player counts.
        if(col.gameObject.transform.root.gameObject.tag.Contains("Player"))
        {
            if(!isLast)
            {
                Next.SetActive(true);
                Destroy(gameObject);
            }else
            if(isLast)
            {
                Game.Win();
                gameObject.transform.root.gameObject.SetActive(false);
            }
        }else 
        if (col.gameObject.transform.root.gameObject.tag.Contains("CarAI"))
            {
            // AI cars that pass checkpoints other than the last are ignored.
            if (isLast)
            {
               
                gameObject.transform.root.gameObject.SetActive(false);
                Game.Lose();
            }
        }
    }
	// Update is called once per frame
	void Update () {
	
	}

}
