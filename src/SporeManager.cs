using UnityEngine;

public class SporeManager : MonoBehaviour
{
	public ObjectPooler[] sporePools;
	public Transform sporeParent;

	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
	/// <summary>
	/// The type indexes sporePools, so it must be within the array.
	/// </summary>
	public void GenerateSpore (Vector3 position, int type)
	{
		GameObject spore = sporePools [type].GetPooledObject ();
		spore.SetActive (true);
		// The spore is turned on before it is moved, so for that moment it is at its old position.
		spore.transform.position = position;
	}
}
