using System.Collections.Generic;

using UnityEngine;
 
/**
 * Automatically destroys the object when the particle system is finished.
 */
public class ParticleSystemAutoDestroy : MonoBehaviour
{
	// shared variables
	ParticleSystem ps;
	private GravityManager GM;
 
	public void Start()
	{
		ps = GetComponent<ParticleSystem>();
		GM = FindObjectOfType<GravityManager>();
	}
 
	public void Update()
	{
		if(ps && !ps.IsAlive())
		{
			// Removed from the gravity list before destroying so GravityManager never holds a
			// destroyed object.
			GM.gravables.Remove(gameObject);
			Destroy(gameObject);
		}
	}
}
