/*
 * Clears out objects that have scrolled past the left edge marked by this object's x. Once a
 * second it checks the children of the two scroll parents, skipping any tagged Ball. From
 * fullScroll, shards, spores and asteroids are deactivated. Plants and intro objects are destroyed
 * after their entries are removed from GravityManager's lists, and anything else is destroyed.
 * From paraScroll, every passed child is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class Destroyer : MonoBehaviour
{
    public Transform fullScroll;
    public Transform paraScroll;
    private GravityManager GM;
    // Start is called before the first frame update
    void Start()
    {
        GM = GameObject.FindObjectOfType<GravityManager>();
        // First run after 1 s, then once per second rather than every frame.
        InvokeRepeating("DestroyThings", 1f, 1f);
    }

    private void DestroyThings()
    {
        // Indexing by childCount still works while destroying, because Destroy takes effect at the
        // end of the frame and no child is removed mid-loop.
        for(int i=0; i<fullScroll.childCount; i++)
        {
            Transform curr = fullScroll.GetChild(i);
            if(!curr.CompareTag("Ball"))
            {
                if(curr.position.x<transform.position.x)
                {
                    if(curr.CompareTag("Shard") || curr.CompareTag("Spore"))
                    {
                        curr.gameObject.SetActive(false);
                    }
                    else if(curr.CompareTag("Ast"))
                    {
                        curr.gameObject.SetActive(false);
                        if(curr.GetComponentInChildren<PushUpSegment>())
                        {
                            curr.GetComponentInChildren<PushUpSegment>().gameObject.SetActive(false);
                        }
                    }
                    else if(curr.CompareTag("Plant"))
                    {
                        // Each leaf is removed from GM.gravables before the plant is destroyed, so
                        // the list keeps no entries for destroyed objects.
                        for(int j=0; j<curr.childCount; j++)
                        {
                            Transform leaf = curr.GetChild(j);
                            GM.gravables.Remove(leaf.gameObject);
                        }
                        Destroy(curr.gameObject);
                    }
                    else if(curr.CompareTag("Intro"))
                    {
                        // Intro objects are kept until they are 20 units past the edge.
                        if(curr.position.x<transform.position.x-20)
                        {
                            GM.gravitators.Remove(curr.GetComponentInChildren<GravityWell>());
                            Destroy(curr.gameObject);
                        }
                    }
                    else
                    {
                        Destroy(curr.gameObject);
                    }
                    
                }

            }
        }

        for(int i=0; i<paraScroll.childCount; i++)
        {
            Transform curr = paraScroll.GetChild(i);
            if(!curr.CompareTag("Ball"))
            {
                if(curr.position.x<transform.position.x)
                {
                    Destroy(curr.gameObject);
                }
            }
        }
    }
}
